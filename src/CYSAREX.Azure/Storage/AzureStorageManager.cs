/*
 * Builds a CloudStorageAccount from explicit credentials or from the configured defaults.
 * TableHandler obtains one through the factory for every call.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;

namespace CYSAREX.Azure.Storage
{
    public class AzureStorageManager : IAzureStorageManager
    {
        #region Methods

        public CloudStorageAccount GetStorageManager(string account = null, string key = null, bool useHttps = false)
        {
            // If either account or key is null or empty, both values come from configuration, so a
            // supplied account is never paired with the configured key.
            var credentials = string.IsNullOrEmpty(account) || string.IsNullOrEmpty(key)
                ? new StorageCredentials(AzureStorageConfiguration.AzureStorageAccount, AzureStorageConfiguration.AzureStorageKey)
                : new StorageCredentials(account, key);

            // useHttps defaults to false, so endpoints use HTTP unless the caller asks otherwise.
            return new CloudStorageAccount(credentials, useHttps);
        }

        #endregion
        
    }
}
