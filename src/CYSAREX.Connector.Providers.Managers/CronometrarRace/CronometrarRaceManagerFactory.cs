/*
 * Holds one process-wide ICronometrarRaceManager, starting as CronometrarRaceManager. SetManager
 * replaces it, and every later GetManager call returns the replacement.
 */
namespace CYSAREX.Connector.Providers.Managers.CronometrarRace
{
    public static class CronometrarRaceManagerFactory
    {
        private static ICronometrarRaceManager _manager = new CronometrarRaceManager();

        public static ICronometrarRaceManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(ICronometrarRaceManager newManager)
        {
            _manager = newManager;
        }
    }
}
