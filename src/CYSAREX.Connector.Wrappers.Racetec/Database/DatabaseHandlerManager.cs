/*
 * Holds one process-wide database handler, created eagerly; SetHandler replaces it, and GetHandler
 * returns whatever was last set.
 */
namespace CYSAREX.Connector.Wrappers.Racetec.Database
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
