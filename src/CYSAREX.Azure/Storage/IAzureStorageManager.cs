/*
 * Contract returning a storage account, with an optional account name, key and HTTPS flag.
 */
using Microsoft.WindowsAzure.Storage;

namespace CYSAREX.Azure.Storage
{
    public interface IAzureStorageManager
    {
        CloudStorageAccount GetStorageManager(string account = null, string key = null, bool useHttps = false);
    }
}
