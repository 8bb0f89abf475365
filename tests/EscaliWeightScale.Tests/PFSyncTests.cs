/*
 * Checks PFSync's User and Sync classes against a live database. Each object is saved, read back
 * by id, listed, changed, saved again and deleted, and the Hashtable constructors are checked on
 * their own. Rows made here are deleted only at the end of each test, so a failing assertion can
 * leave them behind.
 */
using System;
using System.Collections;
using PFSync;
using Xunit;

namespace EscaliWeightScale.Tests
{
    // Against the MariaDB stand-in that stubs/start-db.sh starts.
    public class PFSyncTests
    {
        [Fact]
        public void UserIsSavedRestoredListedUpdatedAndDeleted()
        {
            User user = new User { PersonIdHV = "person", RecordIdHV = "record", PatientIdPF = "patient" };
            user.save();
            // Saving a new User takes its id from the database.
            Assert.True(user.IdUser > 0);
            int id = user.IdUser;
            User restored = new User(id);
            Assert.Equal(new object[] { id, "person", "record", "patient" }, new object[] { restored.IdUser, restored.PersonIdHV, restored.RecordIdHV, restored.PatientIdPF });
            Assert.Contains(User.RestoreAll(), u => u.IdUser == id);

            user.PatientIdPF = "changed";
            // A second save with the same id updates the row rather than inserting one, so IdUser
            // stays the same.
            user.save();
            Assert.Equal(id, user.IdUser);
            Assert.Equal("changed", new User(id).PatientIdPF);

            user.delete();
            // delete resets the object to int.MinValue and empty strings. Restoring the deleted id
            // gives IdUser int.MinValue, the same mark as a row that was never found.
            Assert.Equal(new object[] { int.MinValue, "", "", "" }, new object[] { user.IdUser, user.PersonIdHV, user.RecordIdHV, user.PatientIdPF });
            Assert.Equal(int.MinValue, new User(id).IdUser);
        }

        [Fact]
        public void SyncIsSavedRestoredListedByUserUpdatedAndDeleted()
        {
            // Whole seconds, so the restored time can compare equal without relying on fractional
            // seconds.
            DateTime time = new DateTime(2026, 12, 18, 9, 30, 0);
            Sync mine = new Sync { IdUser = 1001, SyncTime = time, SyncItemsHV = "[{\"weight\":180}]", SyncItemsPF = "[]" };
            Sync other = new Sync { IdUser = 1002, SyncTime = time, SyncItemsHV = "[]", SyncItemsPF = "[]" };
            mine.save();
            other.save();
            // other is saved after mine, so its new id is expected to be the larger one.
            Assert.True(mine.IdSync > 0 && other.IdSync > mine.IdSync);
            Sync restored = new Sync(mine.IdSync);
            Assert.Equal(new object[] { mine.IdSync, 1001, time, "[{\"weight\":180}]", "[]" }, new object[] { restored.IdSync, restored.IdUser, restored.SyncTime, restored.SyncItemsHV, restored.SyncItemsPF });
            Assert.Contains(Sync.RestoreAll(), s => s.IdSync == other.IdSync);
            // Ids 1001 and 1002 keep the two rows apart, and the list for 1001 must hold only rows
            // of that user.
            Assert.All(Sync.RestoreSyncListByIdUser(1001), s => Assert.Equal(1001, s.IdUser));
            Assert.Contains(Sync.RestoreSyncListByIdUser(1001), s => s.IdSync == mine.IdSync);

            mine.SyncItemsPF = "[{\"weight\":181}]";
            mine.save();
            Assert.Equal("[{\"weight\":181}]", new Sync(mine.IdSync).SyncItemsPF);

            int id = mine.IdSync;
            mine.delete();
            other.delete();
            Assert.Equal(new object[] { int.MinValue, int.MinValue, DateTime.MinValue, "", "" }, new object[] { mine.IdSync, mine.IdUser, mine.SyncTime, mine.SyncItemsHV, mine.SyncItemsPF });
            Assert.Equal(int.MinValue, new Sync(id).IdSync);
        }

        [Fact]
        public void DictionaryConstructorsReadEachKey()
        {
            // String and boxed int values are both accepted, such as "7" for idUser and 8 for
            // idSync, and syncTime is parsed from text into 9:30 on that date.
            User user = new User(new Hashtable { { "idUser", "7" }, { "personIdHV", "p" }, { "recordIdHV", "r" }, { "patientIdPF", "f" } });
            Assert.Equal(new object[] { 7, "p", "r", "f" }, new object[] { user.IdUser, user.PersonIdHV, user.RecordIdHV, user.PatientIdPF });
            Sync sync = new Sync(new Hashtable { { "idSync", 8 }, { "idUser", "7" }, { "syncTime", "2026-12-18 09:30:00" }, { "syncItemsHV", "h" }, { "syncItemsPF", "f" } });
            Assert.Equal(new object[] { 8, 7, new DateTime(2026, 12, 18, 9, 30, 0), "h", "f" }, new object[] { sync.IdSync, sync.IdUser, sync.SyncTime, sync.SyncItemsHV, sync.SyncItemsPF });
        }
    }
}
