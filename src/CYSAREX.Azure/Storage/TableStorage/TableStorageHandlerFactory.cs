/*
 * Holds an optional replacement handler. Without one, each GetInstance call returns a new,
 * unstored TableStorageHandler, and SetInstance(null) restores that behaviour.
 */
namespace CYSAREX.Azure.Storage.TableStorage
{
    public class TableStorageHandlerFactory
    {
        private static ITableStorageHandler _instance;

        public static ITableStorageHandler SetInstance(ITableStorageHandler newInstance)
        {
            _instance = newInstance;
            return _instance;
        }

        public static ITableStorageHandler GetInstance()
        {
            return _instance ?? new TableStorageHandler();
        }
    }
}
