/*
 * Holds one process-wide wrapper, created when the class is first used, which GetWrapper hands out
 * and SetWrapper replaces for all later callers.
 */
namespace CYSAREX.Connector.Wrappers.Socket
{
    public class SocketChipsTimeWrapperManager
    {
        private static ISocketChipsTimeWrapper _wrapper = new SocketChipsTimeWrapper();

        public static ISocketChipsTimeWrapper GetWrapper()
        {
            return _wrapper;
        }

        public static void SetWrapper(ISocketChipsTimeWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
