/*
 * Points the Azure library's storage part at Azurite on this machine with the well-known
 * development account. Tables go path style to 127.0.0.1:10002. Blobs go virtual-host style to
 * devstoreaccount1.blob.localhost:10010, which /etc/hosts maps to 127.0.0.1: the library reads
 * container and folders from the URI path, so the account must come from the host name, and the
 * storage client reads URIs on Azurite's usual ports (10000-10004) as path style, so the blob
 * service listens on 10010. Batches and listing pages hold two items, so paging is exercised.
 */
using System;
using CYSAREX.Azure.Storage;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;

namespace CYSAREX.Connector.Tests.Azure
{
    internal class AzuriteStorage : IAzureStorageManager
    {
        private const string Account = "devstoreaccount1";
        private const string Key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        public static void Configure()
        {
            AzureStorageConfiguration.Configure(Account, Key, maxItemPerBatchRequest: 2);
            AzureStorageManagerFactory.SetInstance(new AzuriteStorage());
        }

        public CloudStorageAccount GetStorageManager(string account = null, string key = null, bool useHttps = false)
        {
            return new CloudStorageAccount(new StorageCredentials(Account, Key),
                new Uri($"http://{Account}.blob.localhost:10010"), null, new Uri($"http://127.0.0.1:10002/{Account}"), null);
        }
    }
}
