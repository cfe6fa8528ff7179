/*
 * Holds one process-wide configuration manager for RacetecConfigurationEntity, starting as
 * RacetecConfigurationManager. SetManager swaps in another implementation, and every later
 * GetManager call returns it, so all callers share whichever manager was set last.
 */
using CYSAREX.Connector.Providers.Managers;
using CYSAREX.Connector.Providers.Managers.RacetecConfiguration;

namespace CYSAREX.Connector.Providers.Managers.RacetecConfiguration
{
    public static class RacetecConfigurationManagerFactory
    {
        private static IConfigurationManager<Providers.RacetecConfiguration.RacetecConfigurationEntity> _manager = new RacetecConfigurationManager();

        public static IConfigurationManager<Providers.RacetecConfiguration.RacetecConfigurationEntity> GetManager()
        {
            return _manager;
        }

        public static void SetManager(IConfigurationManager<Providers.RacetecConfiguration.RacetecConfigurationEntity> newManager)
        {
            _manager = newManager;
        }
    }
}
