/*
 * Contract for reaching the database connector and for checking whether a given configuration can
 * access it.
 */
using CYSAREX.Connector.Helpers.Database;
using CYSAREX.Connector.Providers.CronometrarConfiguration;

namespace CYSAREX.Connector.Wrappers.Cronometrar.Database
{
    public interface IDatabaseHandler
    {
        SqlDatabaseConnector GetDb();
        bool TestDbAccess(CronometrarConfigurationEntity connectionData);
    }
}
