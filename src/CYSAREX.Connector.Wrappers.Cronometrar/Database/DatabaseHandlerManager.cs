/*
 * Static holder for the process-wide database handler; SetHandler swaps the instance that every
 * wrapper gets through GetHandler.
 */
namespace CYSAREX.Connector.Wrappers.Cronometrar.Database
{
    public class DatabaseHandlerManager
    {
        private static IDatabaseHandler _handler = new DatabaseHandler();

        public static IDatabaseHandler GetHandler()
        {
            return _handler;
        }

        public static void SetHandler(IDatabaseHandler newHandler)
        {
            _handler = newHandler;
        }
    }
}
