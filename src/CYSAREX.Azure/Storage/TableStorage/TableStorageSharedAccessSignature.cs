/*
 * Carries a table access token and the storage URI that token applies to.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage.Table;

namespace CYSAREX.Azure.Storage.TableStorage
{
    public class TableStorageSharedAccessSignature
    {
        public string Token { get; set; }
        public StorageUri StorageUri { get; set; }
    }
}
