/*
 * Holds one process-wide ICopernicoSessionManager, starting as CopernicoSessionManager. SetManager
 * replaces it for every later GetManager call.
 */
namespace CYSAREX.Connector.Providers.Managers.CopernicoSession
{
    public static class CopernicoSessionManagerFactory
    {
        private static ICopernicoSessionManager _manager = new CopernicoSessionManager();

        public static ICopernicoSessionManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(ICopernicoSessionManager newManager)
        {
            _manager = newManager;
        }
    }
}
