/*
 * Holds one process-wide IRacetecRaceManager, starting as RacetecRaceManager. SetManager swaps it
 * for all later GetManager callers.
 */
namespace CYSAREX.Connector.Providers.Managers.RacetecRace
{
    public static class RacetecRaceManagerFactory
    {
        private static IRacetecRaceManager _manager = new RacetecRaceManager();

        public static IRacetecRaceManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(IRacetecRaceManager newManager)
        {
            _manager = newManager;
        }
    }
}
