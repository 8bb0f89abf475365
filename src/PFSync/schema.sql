-- The tables that User.cs and Sync.cs read and write.
CREATE TABLE [user] (
  id_user INT AUTO_INCREMENT PRIMARY KEY,
  person_id_h_v VARCHAR(255) NOT NULL,
  record_id_h_v VARCHAR(255) NOT NULL,
  patient_id_p_f VARCHAR(255) NOT NULL
);

CREATE TABLE sync (
  id_sync INT AUTO_INCREMENT PRIMARY KEY,
  id_user INT NOT NULL,
  sync_time DATETIME NOT NULL,
  sync_items_h_v TEXT NOT NULL,
  sync_items_p_f TEXT NOT NULL
);
