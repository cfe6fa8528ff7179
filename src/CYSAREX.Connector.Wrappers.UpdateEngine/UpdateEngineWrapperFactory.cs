/*
 * Keeps one process-wide update engine wrapper in a static field that callers replace and read.
 */
namespace CYSAREX.Connector.Wrappers.UpdateEngine
{
    public class UpdateEngineWrapperFactory
    {
        /// <summary>
        /// Stays null until SetWrapper is first called.
        /// </summary>
        private static IUpdateEngineWrapper _instance;

        public static void SetWrapper(IUpdateEngineWrapper updateEngineWrapper)
        {
            _instance = updateEngineWrapper;
        }

        public static IUpdateEngineWrapper GetWrapper()
        {
            return _instance;
        }
    }
}
