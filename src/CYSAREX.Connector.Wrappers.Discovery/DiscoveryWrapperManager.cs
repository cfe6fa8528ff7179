/*
 * Holds one process-wide IDiscoveryWrapper, a DiscoveryWrapper by default, which SetWrapper
 * replaces for every later GetWrapper caller.
 */
namespace CYSAREX.Connector.Wrappers.Discovery
{
    public class DiscoveryWrapperManager
    {
        private static IDiscoveryWrapper _wrapper = new DiscoveryWrapper();
        public static IDiscoveryWrapper GetWrapper()
        {
            return _wrapper;
        }

        public static void SetWrapper(IDiscoveryWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
