/*
 * Contract for getting connectors to the Racetec and RtSys databases and for testing both with
 * candidate settings.
 */
using CYSAREX.Connector.Helpers.Database;
using CYSAREX.Connector.Providers.RacetecConfiguration;

namespace CYSAREX.Connector.Wrappers.Racetec.Database
{
    public interface IDatabaseHandler
    {
        SqlDatabaseConnector GetRacetecDb();

        SqlDatabaseConnector GetRtsysDb();

        bool TestDbAccess(RacetecConfigurationEntity connectionData);
    }
}
