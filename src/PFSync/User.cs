/*
 * Maps one row of the [user] table, which links a person id and a record id to a patient id. It
 * follows the same pattern as Sync: constructors fill fields from a reader row, a dictionary, or a
 * lookup by id. save inserts or updates depending on whether IdUser is positive, and delete
 * removes the row and resets fields to their defaults. Every database call opens the
 * "pfsync_Connection" database, runs one parameterised statement, and closes the reader and
 * connection.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections;
using System.Data.OleDb;

namespace PFSync{
    public class User{
      /// <summary>
      /// Int32.MinValue marks a user that has no database row yet.
      /// </summary>
      private System.Int32 id_user= System.Int32.MinValue ;
      private System.String person_id_h_v= System.String.Empty ;
      private System.String record_id_h_v= System.String.Empty ;
      private System.String patient_id_p_f= System.String.Empty ;

      public User(){}

      /// <summary>
      /// When no row matches, the fields keep their defaults, and IdUser stays Int32.MinValue.
      /// </summary>
      public User(System.Int32 id){  //Requires Primary Key(s)
        RestoreById(id);
      }

      public User(System.Data.IDataReader reader){
        ProcessRecord(reader);
      }

      public User(System.Collections.IDictionary dict){
        ProcessDictionary(dict);
      }
      /// <summary>
      ///var:System.Int32|idUser
      /// idUser
      /// </summary>
      public System.Int32 IdUser{
        get{
          return id_user;
        }
        set{
          id_user=value;
        }
      }
      /// <summary>
      ///var:string|personIdHV
      /// Person ID (H+V preferred; Can Include unit/file number(s)).
      /// </summary>
      public string PersonIdHV{
        get{
          return person_id_h_v;
        }
        set{
          person_id_h_v=value;
        }
      }
      /// <summary>
      ///var:string|recordIdHV
      /// </summary>
      public string RecordIdHV{
        get{
          return record_id_h_v;
        }
        set{
          record_id_h_v=value;
        }
      }
      /// <summary>
      ///var:string|patientIdPF
      /// </summary>
      public string PatientIdPF{
        get{
          return patient_id_p_f;
        }
        set{
          patient_id_p_f=value;
        }
      }

      /// <summary>
      /// Keys that are absent leave the current values alone. idUser must parse as an int, and the
      /// other values must be strings or null.
      /// </summary>
      private void ProcessDictionary(System.Collections.IDictionary dict){
        if(dict.Contains("idUser"))
          id_user=int.Parse(dict["idUser"].ToString());
        if(dict.Contains("personIdHV"))
          person_id_h_v= (string)dict["personIdHV"];
        if(dict.Contains("recordIdHV"))
          record_id_h_v= (string)dict["recordIdHV"];
        if(dict.Contains("patientIdPF"))
          patient_id_p_f= (string)dict["patientIdPF"];
      }

      /// <summary>
      /// A DBNull in any of these columns makes its cast throw InvalidCastException, so all four
      /// must hold values.
      /// </summary>
      private void ProcessRecord(System.Data.IDataReader reader){
        id_user=(System.Int32)reader["id_user"];
        person_id_h_v= (string)reader["person_id_h_v"];
        record_id_h_v= (string)reader["record_id_h_v"];
        patient_id_p_f= (string)reader["patient_id_p_f"];
      }

      public void RestoreById(System.Int32 id){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        // The table name is bracketed because USER is a reserved word in T-SQL.
        string sCommand= "SELECT * from [user] WHERE id_user=@id_user";

        DbCommand command = dbWorkingDatabase.GetSqlStringCommand(sCommand); 
        dbWorkingDatabase.AddInParameter(command, "@id_user", System.Data.DbType.Int32, id);

        System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
        if (reader.Read()){
          ProcessRecord(reader);
        }
        reader.Close();  
        command.Connection.Close();
      }

      /// <summary>
      /// Returns an empty list when the table has no rows.
      /// </summary>
      public static List<User> RestoreAll(){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        string sCommand= "SELECT * from [user]";

        DbCommand command = dbWorkingDatabase.GetSqlStringCommand(sCommand); 

        System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
        List<User> aList = new System.Collections.Generic.List<User>();
        while (reader.Read()){
          aList.Add(new User(reader));
        }
        reader.Close();  
        command.Connection.Close();

        return aList;
      }
        


      public void delete(){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        // A user that was never saved skips the DELETE, but its fields are still cleared.
        if(id_user != System.Int32.MinValue){
          
          string sCommand= "DELETE from [user] WHERE id_user=@id_user";

          DbCommand command = dbWorkingDatabase.GetSqlStringCommand(sCommand); 
          dbWorkingDatabase.AddInParameter(command, "@id_user", System.Data.DbType.Int32, id_user);

          System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
          reader.Close();  
          command.Connection.Close();
        }
        id_user=System.Int32.MinValue ;
        person_id_h_v= System.String.Empty ;
        record_id_h_v= System.String.Empty ;
        patient_id_p_f= System.String.Empty ;
      }

      public void save(){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        // The insert leaves out id_user so the database assigns it. The trailing SELECT returns
        // that identity as ReturnInt for the reader below.
        string insertSQL= "set nocount on; INSERT INTO [user] (person_id_h_v, record_id_h_v, patient_id_p_f) VALUES (@person_id_h_v, @record_id_h_v, @patient_id_p_f); select @@IDENTITY as ReturnInt";
        string updateSQL= "UPDATE [user] SET person_id_h_v=@person_id_h_v, record_id_h_v=@record_id_h_v, patient_id_p_f=@patient_id_p_f WHERE id_user=@id_user";

        DbCommand command;
        string xSQL =string.Empty;
        // A default User inserts. After its key (say 7) is read back, later saves on the same
        // object update the row WHERE id_user=7.
        if(IdUser > 0)
            xSQL = updateSQL;
        else
            xSQL = insertSQL;
        
        command = dbWorkingDatabase.GetSqlStringCommand(xSQL); 
        // @id_user is bound for both statements, but only the UPDATE uses it.
        dbWorkingDatabase.AddInParameter(command, "@id_user", System.Data.DbType.Int32, IdUser);
        dbWorkingDatabase.AddInParameter(command, "@person_id_h_v", System.Data.DbType.AnsiString, PersonIdHV);
        dbWorkingDatabase.AddInParameter(command, "@record_id_h_v", System.Data.DbType.AnsiString, RecordIdHV);
        dbWorkingDatabase.AddInParameter(command, "@patient_id_p_f", System.Data.DbType.AnsiString, PatientIdPF);
        // The key is read from the ReturnInt result column, not from this output parameter.
        dbWorkingDatabase.AddOutParameter(command, "ReturnInt", System.Data.DbType.Int32, 50);

        System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
        // For updates, IdUser is positive, so any returned row leaves id_user unchanged.
        if(reader.Read() && IdUser <= 0)
          id_user = int.Parse(reader["ReturnInt"].ToString());
       
        reader.Close();
        command.Connection.Close();
      }     
      
    }
}
