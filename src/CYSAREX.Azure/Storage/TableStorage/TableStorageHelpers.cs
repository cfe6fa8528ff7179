/*
 * Lists and deletes tables. Each overload without an account fetches one from
 * AzureStorageManagerFactory and calls the matching CloudStorageAccount extension, which creates a
 * new table client on every call.
 */
using Microsoft.WindowsAzure.Storage;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYSAREX.Azure.Storage.TableStorage
{
    public static class TableStorageHelpers
    {
        public static List<string> GetTableList()
        {
            return AzureStorageManagerFactory.GetInstance().GetStorageManager().GetTableList();
        }
        /// <summary>
        /// Returns the names of all tables in the account; ToList enumerates every page before
        /// returning.
        /// </summary>
        public static List<string> GetTableList(this CloudStorageAccount storageManager)
        {
            return storageManager.CreateCloudTableClient().ListTables().Select(x => x.Name).ToList();
        }

        public static bool RemoveTable(string tableName)
        {
            return AzureStorageManagerFactory.GetInstance().GetStorageManager().RemoveTable(tableName);
        }

        /// <summary>
        /// DeleteIfExists returns false when the table is absent instead of throwing, so a repeated
        /// call returns false.
        /// </summary>
        public static bool RemoveTable(this CloudStorageAccount storageManager, string tableName)
        {
            return storageManager.CreateCloudTableClient().GetTableReference(tableName).DeleteIfExists();
        }

        public static async Task<bool> RemoveTableAsync(string tableName)
        {
            return await AzureStorageManagerFactory.GetInstance().GetStorageManager().RemoveTableAsync(tableName);
        }

        public static async Task<bool> RemoveTableAsync(this CloudStorageAccount storageManager, string tableName)
        {
            return await storageManager.CreateCloudTableClient().GetTableReference(tableName).DeleteIfExistsAsync();
        }
    }
}
