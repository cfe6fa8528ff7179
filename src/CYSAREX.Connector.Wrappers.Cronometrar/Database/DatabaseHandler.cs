/*
 * Provides the SQL connector for the Cronometrar database, built from the configured connection
 * string as it stands. GetDb creates the connector from the current configuration on its first
 * call and returns that same connector afterwards, so a later configuration change never reaches
 * it.
 */
using CYSAREX.Connector.Helpers.Database;
using CYSAREX.Connector.Providers.CronometrarConfiguration;
using CYSAREX.Connector.Providers.Managers.CronometrarConfiguration;

namespace CYSAREX.Connector.Wrappers.Cronometrar.Database
{
    public class DatabaseHandler : IDatabaseHandler
    {
        private SqlDatabaseConnector _db;

        private static void SetConnectionString(SqlDatabaseConnector connector, CronometrarConfigurationEntity data)
        {
            connector.SetConnectionString(data.CronometrarConnectionString);
        }

        public SqlDatabaseConnector GetDb()
        {
            if (_db != null) return _db;

            _db = new SqlDatabaseConnector();
            SetConnectionString(_db, CronometrarConfigurationManagerFactory.GetManager().GetConfiguration());

            return _db;
        }

        public bool TestDbAccess(CronometrarConfigurationEntity connectionData)
        {
            // TestDbAccess uses a connector of its own, so testing candidate settings leaves the
            // connector cached by GetDb untouched.
            var testDbConnection = new SqlDatabaseConnector();
            SetConnectionString(testDbConnection, connectionData);

            return testDbConnection.Test();
        }
    }
}
