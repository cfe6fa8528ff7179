/*
 * Runs table-level operations against the table whose name a descriptor type supplies. Each method
 * gets the shared manager, builds an account from the configured credentials over HTTP, creates a
 * table client, and instantiates TTableDescriptor by reflection to read TableName. The CORS
 * methods read or replace the service-wide CORS rules, which apply to the whole table service
 * rather than to one table. These calls go straight to the client, without TraceHelper's retry or
 * logging.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Azure.Storage.TableStorage.Descriptors;

namespace CYSAREX.Azure.Storage.TableStorage
{
    public class TableHandler<TTableDescriptor> where TTableDescriptor : ITableDescriptor
    {
        #region Public methods

        public static void CreateIfNotExists()
        {
            var manager = AzureStorageManagerFactory.GetInstance().GetStorageManager();

            var tableClient = manager.CreateCloudTableClient();

            // Requires a public parameterless constructor on TTableDescriptor. The generic
            // constraint does not enforce this, so a missing one only fails at run time.
            var descriptor = (TTableDescriptor) Activator.CreateInstance(typeof (TTableDescriptor));

            // Returns quietly when the table already exists.
            tableClient.GetTableReference(descriptor.TableName).CreateIfNotExists();
        }

        public static bool Exists()
        {
            var manager = AzureStorageManagerFactory.GetInstance().GetStorageManager();

            var tableClient = manager.CreateCloudTableClient();

            var descriptor = (TTableDescriptor)Activator.CreateInstance(typeof(TTableDescriptor));

            return tableClient.GetTableReference(descriptor.TableName).Exists();
        }

        public static void Create()
        {
            var manager = AzureStorageManagerFactory.GetInstance().GetStorageManager();

            var tableClient = manager.CreateCloudTableClient();

            var descriptor = (TTableDescriptor)Activator.CreateInstance(typeof(TTableDescriptor));

            // Unlike CreateIfNotExists, this throws a StorageException when the table already
            // exists.
            tableClient.GetTableReference(descriptor.TableName).Create();
        }

        public static void RemoveIfExists()
        {
            var manager = AzureStorageManagerFactory.GetInstance().GetStorageManager();

            var tableClient = manager.CreateCloudTableClient();

            var descriptor = (TTableDescriptor)Activator.CreateInstance(typeof(TTableDescriptor));

            tableClient.GetTableReference(descriptor.TableName).DeleteIfExists();
        }

        public static void Remove()
        {
            var manager = AzureStorageManagerFactory.GetInstance().GetStorageManager();

            var tableClient = manager.CreateCloudTableClient();

            var descriptor = (TTableDescriptor)Activator.CreateInstance(typeof(TTableDescriptor));

            // Throws a StorageException when the table does not exist; RemoveIfExists does not.
            tableClient.GetTableReference(descriptor.TableName).Delete();
        }

        public static void SetCorsConfiguration(List<CorsConfiguration> corsConfiguration)
        {
            var cloudTable = AzureStorageManagerFactory.GetInstance().GetStorageManager().CreateCloudTableClient();

            // Reads the current service properties first, so settings other than CORS are sent
            // back unchanged.
            var tableProperties = cloudTable.GetServiceProperties();

            // A fresh CorsProperties drops every existing rule, so the given list replaces them
            // all. An empty list clears CORS, and a null list throws at ForEach.
            tableProperties.Cors = new Microsoft.WindowsAzure.Storage.Shared.Protocol.CorsProperties();

            // The header and origin lists are handed over as they are, while method names are
            // turned into flags. Unrecognised method names are silently dropped.
            corsConfiguration.ForEach(x => tableProperties.Cors.CorsRules.Add(new Microsoft.WindowsAzure.Storage.Shared.Protocol.CorsRule()
            {
                AllowedHeaders = x.AllowedHeaders,
                AllowedOrigins = x.AllowedOrigins,
                ExposedHeaders = x.ExposedHeaders,
                MaxAgeInSeconds = x.MaxAgeInSeconds,
                AllowedMethods = x.GetAllowedMethods()
            }));

            cloudTable.SetServiceProperties(tableProperties);
        }

        public static List<CorsConfiguration> GetCorsConfiguration()
        {
            var cloudTable = AzureStorageManagerFactory.GetInstance().GetStorageManager().CreateCloudTableClient();

            var serviceProperties = cloudTable.GetServiceProperties();

            // Converts the service's rules back into CorsConfiguration objects, with methods as
            // upper-case names.
            return CorsConfiguration.FromCorsProperties(serviceProperties.Cors);
        }

        #endregion
    }
}
