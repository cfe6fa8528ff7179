/*
 * A set instance is shared by every GetInstance call; otherwise each call creates a new, unstored
 * BlobStorageHandler.
 */
namespace CYSAREX.Azure.Storage.BlobStorage
{
    public class BlobStorageHandlerFactory
    {
        private static IBlobStorageHandler _instance;

        public static IBlobStorageHandler SetInstance(IBlobStorageHandler newInstance)
        {
            _instance = newInstance;
            return _instance;
        }

        public static IBlobStorageHandler GetInstance()
        {
            return _instance ?? new BlobStorageHandler();
        }
    }
}
