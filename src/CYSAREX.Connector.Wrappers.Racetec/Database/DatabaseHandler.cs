/*
 * Builds SQL connectors for two databases on one server: the configured Racetec database and the
 * fixed RtSys database. Each getter creates its connector from the current configuration on the
 * first call and reuses it afterwards. A configuration change therefore never reaches a connector
 * that already exists. TestDbAccess checks candidate settings against both databases with a
 * separate connector.
 */
using CYSAREX.Connector.Helpers.Database;
using CYSAREX.Connector.Providers.Managers.RacetecConfiguration;
using CYSAREX.Connector.Providers.RacetecConfiguration;

namespace CYSAREX.Connector.Wrappers.Racetec.Database
{
    public class DatabaseHandler : IDatabaseHandler
    {
        private SqlDatabaseConnector _dbRacetec;
        private SqlDatabaseConnector _dbRtSys;

        private static void SetConnectionString(SqlDatabaseConnector connector, string dataBaseName, RacetecConfigurationEntity data)
        {
            // A trusted connection uses Windows integrated security and no credentials; otherwise
            // the configured user id and password are sent as a SQL login.
            var connectionString = data.TrustedConnection ? $"server={data.Server};Integrated Security=true;Database={dataBaseName}" : $"server={data.Server};Integrated Security=false;Database={dataBaseName};user id={data.UserId};password={data.Password}";
            connector.SetConnectionString(connectionString);
        }

        public SqlDatabaseConnector GetRacetecDb()
        {
            if (_dbRacetec != null)
            {
                return _dbRacetec;
            }

            _dbRacetec = new SqlDatabaseConnector();
            var data = RacetecConfigurationManagerFactory.GetManager().GetConfiguration();
            SetConnectionString(_dbRacetec, data.Database, data);
            return _dbRacetec;
        }

        public SqlDatabaseConnector GetRtsysDb()
        {
            if (_dbRtSys != null)
            {
                return _dbRtSys;
            }

            _dbRtSys = new SqlDatabaseConnector();
            SetConnectionString(_dbRtSys, "RtSys", RacetecConfigurationManagerFactory.GetManager().GetConfiguration());
            return _dbRtSys;
        }

        public bool TestDbAccess(RacetecConfigurationEntity connectionData)
        {
            var db = new SqlDatabaseConnector();
            SetConnectionString(db, connectionData.Database, connectionData);
            // Stops at the first failure, so RtSys is tried only after the main database passes;
            // the same connector is reused by resetting its connection string.
            if (!db.Test())
            {
                return false;
            }

            SetConnectionString(db, "RtSys", connectionData);
            if (!db.Test())
            {
                return false;
            }

            return true;
        }
    }
}
