/*
 * Holds one process-wide IAppliedFixesManager, starting as AppliedFixesManager. SetManager
 * replaces it for every later GetManager call.
 */
namespace CYSAREX.Connector.Providers.Managers.AppliedFixes
{
    public static class AppliedFixesManagerFactory
    {
        private static IAppliedFixesManager _manager = new AppliedFixesManager();

        public static IAppliedFixesManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(IAppliedFixesManager newManager)
        {
            _manager = newManager;
        }
    }
}
