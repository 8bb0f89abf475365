// Stand-in for the Enterprise Library data block (Microsoft.Practices.EnterpriseLibrary.Data), which
// NuGet does not serve here: only the members that PFSync calls, handing on to the ADO.NET provider
// that the config file names for the connection string.
namespace Microsoft.Practices.EnterpriseLibrary.Data{
  public static class DatabaseFactory{
    public static Database CreateDatabase(System.String name){
      System.Configuration.ConnectionStringSettings settings = System.Configuration.ConfigurationManager.ConnectionStrings[name];
      return new Database(System.Data.Common.DbProviderFactories.GetFactory(settings.ProviderName), settings.ConnectionString);
    }
  }

  public class Database{
    private System.Data.Common.DbProviderFactory factory;
    private System.String connectionString;

    public Database(System.Data.Common.DbProviderFactory factory, System.String connectionString){
      this.factory=factory;
      this.connectionString=connectionString;
    }

    public System.Data.Common.DbCommand GetSqlStringCommand(System.String query){
      System.Data.Common.DbCommand command = factory.CreateCommand();
      // SQL Server's "set nocount on;" has no counterpart in the MariaDB server that stands in for
      // SQL Server and changes no result, so it is dropped here.
      command.CommandText = query.Replace("set nocount on;", "");
      return command;
    }

    public void AddInParameter(System.Data.Common.DbCommand command, System.String name, System.Data.DbType dbType, System.Object value){
      AddParameter(command, name, dbType, System.Data.ParameterDirection.Input).Value = value;
    }

    public void AddOutParameter(System.Data.Common.DbCommand command, System.String name, System.Data.DbType dbType, System.Int32 size){
      AddParameter(command, name, dbType, System.Data.ParameterDirection.Output).Size = size;
    }

    private System.Data.Common.DbParameter AddParameter(System.Data.Common.DbCommand command, System.String name, System.Data.DbType dbType, System.Data.ParameterDirection direction){
      System.Data.Common.DbParameter parameter = command.CreateParameter();
      parameter.ParameterName = name;
      parameter.DbType = dbType;
      parameter.Direction = direction;
      command.Parameters.Add(parameter);
      return parameter;
    }

    // Opens a connection and hands it to the command; the caller closes it through command.Connection.
    public System.Data.IDataReader ExecuteReader(System.Data.Common.DbCommand command){
      command.Connection = factory.CreateConnection();
      command.Connection.ConnectionString = connectionString;
      command.Connection.Open();
      return command.ExecuteReader();
    }
  }
}
