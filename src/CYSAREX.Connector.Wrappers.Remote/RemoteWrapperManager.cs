/*
 * Holds one process-wide IRemoteWrapper, a RemoteWrapper created when the class is first used.
 * SetWrapper replaces it for all later GetWrapper callers.
 */
namespace CYSAREX.Connector.Wrappers.Remote
{
    public class RemoteWrapperManager
    {
        private static IRemoteWrapper _wrapper = new RemoteWrapper();

        public static IRemoteWrapper GetWrapper()
        {
            return _wrapper;
        }

        public static void SetWrapper(IRemoteWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
