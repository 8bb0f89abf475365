/*
 * Maps one row of the sync table to an object. The object can be filled from a data reader row,
 * from a dictionary with camelCase keys, or by querying by id, and it is written back with save or
 * delete. Each database method builds a Database from the "pfsync_Connection" configuration
 * through Enterprise Library, runs a parameterised SQL string, then closes the reader and
 * connection. Int32.MinValue in id_sync marks a row that has not been stored. save inserts when
 * IdSync is not positive and reads the new identity back; otherwise it updates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections;
using System.Data.OleDb;

namespace PFSync{
    public class Sync{
      /// <summary>
      /// Int32.MinValue means no database row; both save and delete test for it.
      /// </summary>
      private System.Int32 id_sync= System.Int32.MinValue ;
      private System.Int32 id_user= System.Int32.MinValue ;
      private System.DateTime sync_time= System.DateTime.MinValue ;
      private System.String sync_items_h_v= System.String.Empty ;
      private System.String sync_items_p_f= System.String.Empty ;

      public Sync(){}

      /// <summary>
      /// If no row has this id, reader.Read returns false and every field keeps its default.
      /// </summary>
      public Sync(System.Int32 id){  //Requires Primary Key(s)
        RestoreById(id);
      }

      public Sync(System.Data.IDataReader reader){
        ProcessRecord(reader);
      }

      public Sync(System.Collections.IDictionary dict){
        ProcessDictionary(dict);
      }
      /// <summary>
      ///var:System.Int32|idSync
      /// idSync
      /// </summary>
      public System.Int32 IdSync{
        get{
          return id_sync;
        }
        set{
          id_sync=value;
        }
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
      ///var:System.DateTime|syncTime
      /// when was this event
      /// </summary>
      public System.DateTime SyncTime{
        get{
          return sync_time;
        }
        set{
          sync_time=value;
        }
      }
      /// <summary>
      ///var:string|syncItemsHV
      /// json of items for H+V
      /// </summary>
      public string SyncItemsHV{
        get{
          return sync_items_h_v;
        }
        set{
          sync_items_h_v=value;
        }
      }
      /// <summary>
      ///var:string|syncItemsPF
      /// json of items for PF
      /// </summary>
      public string SyncItemsPF{
        get{
          return sync_items_p_f;
        }
        set{
          sync_items_p_f=value;
        }
      }

      /// <summary>
      /// Only keys that are present are applied, and the rest keep their current values. int.Parse
      /// and DateTime.Parse throw FormatException on text they cannot read. The item values must be
      /// strings or null for the casts to succeed.
      /// </summary>
      private void ProcessDictionary(System.Collections.IDictionary dict){
        if(dict.Contains("idSync"))
          id_sync=int.Parse(dict["idSync"].ToString());
        if(dict.Contains("idUser"))
          id_user=int.Parse(dict["idUser"].ToString());
        if(dict.Contains("syncTime"))
          sync_time= DateTime.Parse(dict["syncTime"].ToString());
        if(dict.Contains("syncItemsHV"))
          sync_items_h_v= (string)dict["syncItemsHV"];
        if(dict.Contains("syncItemsPF"))
          sync_items_p_f= (string)dict["syncItemsPF"];
      }

      /// <summary>
      /// These direct casts need non-null columns of matching types. A DBNull in any column makes
      /// the cast throw InvalidCastException.
      /// </summary>
      private void ProcessRecord(System.Data.IDataReader reader){
        id_sync=(System.Int32)reader["id_sync"];
        id_user=(System.Int32)reader["id_user"];
        sync_time=(System.DateTime)reader["sync_time"];
        sync_items_h_v= (string)reader["sync_items_h_v"];
        sync_items_p_f= (string)reader["sync_items_p_f"];
      }

      public void RestoreById(System.Int32 id){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        string sCommand= "SELECT * from sync WHERE id_sync=@id_sync";

        DbCommand command = dbWorkingDatabase.GetSqlStringCommand(sCommand); 
        dbWorkingDatabase.AddInParameter(command, "@id_sync", System.Data.DbType.Int32, id);

        System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
        if (reader.Read()){
          ProcessRecord(reader);
        }
        reader.Close();  
        command.Connection.Close();
      }

      /// <summary>
      /// Returns an empty list when the table has no rows. Each row is built through the
      /// IDataReader constructor.
      /// </summary>
      public static List<Sync> RestoreAll(){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        string sCommand= "SELECT * from sync";

        DbCommand command = dbWorkingDatabase.GetSqlStringCommand(sCommand); 

        System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
        List<Sync> aList = new System.Collections.Generic.List<Sync>();
        while (reader.Read()){
          aList.Add(new Sync(reader));
        }
        reader.Close();  
        command.Connection.Close();

        return aList;
      }
      /// <summary>
      /// Returns every sync row for the user, or an empty list if the user has none.
      /// </summary>
      public static List<Sync> RestoreSyncListByIdUser(int id_user){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        string sCommand= "SELECT * from sync where id_user = @id_user";

        DbCommand command = dbWorkingDatabase.GetSqlStringCommand(sCommand); 
        dbWorkingDatabase.AddInParameter(command, "@id_user", System.Data.DbType.Int32, id_user);

        System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
        List<Sync> aList = new System.Collections.Generic.List<Sync>();
        while (reader.Read()){
          aList.Add(new Sync(reader));
        }
        reader.Close();  
        command.Connection.Close();

        return aList;
      }    


      public void delete(){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        // A never-saved object skips the DELETE, but all fields are still reset below, so the
        // object reads as unsaved afterwards.
        if(id_sync != System.Int32.MinValue){
          
          string sCommand= "DELETE from sync WHERE id_sync=@id_sync";

          DbCommand command = dbWorkingDatabase.GetSqlStringCommand(sCommand); 
          dbWorkingDatabase.AddInParameter(command, "@id_sync", System.Data.DbType.Int32, id_sync);

          System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
          reader.Close();  
          command.Connection.Close();
        }
        id_sync=System.Int32.MinValue ;
        id_user=System.Int32.MinValue ;
        sync_time= System.DateTime.MinValue ;
        sync_items_h_v= System.String.Empty ;
        sync_items_p_f= System.String.Empty ;
      }

      public void save(){
        Database dbWorkingDatabase = DatabaseFactory.CreateDatabase("pfsync_Connection");
        // nocount suppresses the row-count message, so the SELECT of @@IDENTITY is the result set
        // that the reader sees, returning the new key in column ReturnInt.
        string insertSQL= "set nocount on; INSERT INTO sync(id_user, sync_time, sync_items_h_v, sync_items_p_f) VALUES (@id_user, @sync_time, @sync_items_h_v, @sync_items_p_f); select @@IDENTITY as ReturnInt";
        string updateSQL= "UPDATE sync SET id_user=@id_user, sync_time=@sync_time, sync_items_h_v=@sync_items_h_v, sync_items_p_f=@sync_items_p_f WHERE id_sync=@id_sync";

        DbCommand command;
        string xSQL =string.Empty;
        // A new Sync holds Int32.MinValue, so it inserts. Once the returned key (say 42) is
        // stored, a second save on the same object takes the update path.
        if(IdSync > 0)
            xSQL = updateSQL;
        else
            xSQL = insertSQL;
        
        command = dbWorkingDatabase.GetSqlStringCommand(xSQL); 
        // @id_sync is added for both statements, although only the UPDATE refers to it.
        dbWorkingDatabase.AddInParameter(command, "@id_sync", System.Data.DbType.Int32, IdSync);
        dbWorkingDatabase.AddInParameter(command, "@id_user", System.Data.DbType.Int32, IdUser);
        dbWorkingDatabase.AddInParameter(command, "@sync_time", System.Data.DbType.DateTime, SyncTime);
        dbWorkingDatabase.AddInParameter(command, "@sync_items_h_v", System.Data.DbType.AnsiString, SyncItemsHV);
        dbWorkingDatabase.AddInParameter(command, "@sync_items_p_f", System.Data.DbType.AnsiString, SyncItemsPF);
        // The new id is taken from the ReturnInt column of the result set below, not from this
        // output parameter.
        dbWorkingDatabase.AddOutParameter(command, "ReturnInt", System.Data.DbType.Int32, 50);

        System.Data.IDataReader reader = dbWorkingDatabase.ExecuteReader(command);
        // On the update path, IdSync is positive, so no key is read even if a row comes back.
        if(reader.Read() && IdSync <= 0)
          id_sync = int.Parse(reader["ReturnInt"].ToString());
       
        reader.Close();
        command.Connection.Close();
      }     
      
    }
}
