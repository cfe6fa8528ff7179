/*
 * Holds one lazily created wrapper shared by all callers. SetWrapper replaces it, and null makes
 * the next GetWrapper build a new one.
 */
namespace CYSAREX.Connector.Wrappers.TsCloudClient
{
    public class TsCloudClientWrapperFactory
    {
        private static ITsCloudClientWrapper _instance;
        private static readonly object ThisLock = new object();

        public static ITsCloudClientWrapper GetWrapper()
        {
            lock (ThisLock) return _instance ?? (_instance = new TsCloudClientWrapper());
        }

        public static void SetWrapper(ITsCloudClientWrapper newWrapper)
        {
            _instance = newWrapper;
        }
    }
}
