/*
 * Wraps table-store operations behind one handler. Each public insert, merge, replace, delete and
 * retrieve method builds a library operation or query and hands it to a private executor. The
 * executor resolves a table reference through GetTable and runs the call inside a trace labelled
 * with the operation and table name. Bulk methods go through ExecuteBatch, which splits the entity
 * list into consecutive pages of at most MaxPerPetition entries and sends one batch request per
 * page, in order. Reads either drain every segment, stop after a requested count, or return one
 * segment plus its continuation token so the caller drives paging. GetSharedAccessSignatureToken
 * issues a token that can be passed back as the sas argument, so GetTable connects with that token
 * instead of the account key.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CYSAREX.Azure.Storage.TableStorage
{
    /// <summary>
    /// The class keeps no fields, so an instance carries nothing between calls; every call rebuilds
    /// its client from the configured account or from the given token.
    /// </summary>
    public class TableStorageHandler : ITableStorageHandler
    {
        #region Atributes
        // Maximun contents for a single petition to the table storage
        private static int MaxPerPetition
        {
            // Read from configuration on every access rather than cached, so each loop test and
            // each Skip/Take in the batch helpers uses whatever value the configuration reports at
            // that moment; the paging math divides by it, so it has to be positive.
            get { return AzureStorageConfiguration.MaxItemPerBatchRequest; }
        }
        #endregion

        #region Insert Methods

        /// <summary>
        /// Inserts a new item in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new item will insert</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void Insert(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            // Runs on the calling thread and discards the returned TableResult; a service refusal,
            // such as inserting a key that already exists, surfaces as the library's exception
            // thrown out of Execute.
            Execute(TableOperation.Insert(entity), tableName, sas);
        }

        /// <summary>
        /// Inserts a new item in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new item will insert</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task InsertAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            // Same path as Insert, but the library call and the trace are awaited instead of
            // blocking.
            await ExecuteAsync(TableOperation.Insert(entity), tableName, sas);
        }

        /// <summary>
        /// Inserts multiple items in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new items will insert</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void BulkInsert(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            // The List is accepted where ExecuteBatch expects an IReadOnlyCollection; the
            // per-entity results it collects are dropped here, so a caller only sees success or an
            // exception.
            ExecuteBatch(tableName, entities, TableStorageOperation.Insert, sas);
        }

        /// <summary>
        /// Inserts multiple items in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new items will insert</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task BulkInsertAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            await ExecuteBatchAsync(tableName, entities, TableStorageOperation.Insert, sas);
        }

        /// <summary>
        /// Inserts a new item in the requested table or merges the item if it already exists (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new item will insert/merge</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void InsertOrMerge(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            // InsertOrMerge keeps stored properties that the entity does not carry, whereas
            // InsertOrReplace overwrites the whole row.
            Execute(TableOperation.InsertOrMerge(entity), tableName, sas);
        }

        /// <summary>
        /// Inserts a new item in the requested table or merges the item if it already exists (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new item will insert/merge</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task InsertOrMergeAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            await ExecuteAsync(TableOperation.InsertOrMerge(entity), tableName, sas);
        }

        /// <summary>
        /// Inserts multiple items in the requested table or merges the item if it already exists (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new items will be inserted/merged</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void BulkInsertOrMerge(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            // Pages of mixed partition keys are sent as given, because ExecuteBatch slices the
            // list in caller order without regrouping it.
            ExecuteBatch(tableName, entities, TableStorageOperation.InsertOrMerge, sas);
        }

        /// <summary>
        /// Inserts multiple items in the requested table or merges the item if it already exists (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new items will be inserted/merged</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task BulkInsertOrMergeAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            await ExecuteBatchAsync(tableName, entities, TableStorageOperation.InsertOrMerge, sas);
        }

        /// <summary>
        /// Inserts a new item in the requested table or replaces the item if it already exists (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new item will insert/replace</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void InsertOrReplace(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            // InsertOrReplace stores the entity as the full row, so properties present only in the
            // stored row are removed.
            Execute(TableOperation.InsertOrReplace(entity), tableName, sas);
        }

        /// <summary>
        /// Inserts a new item in the requested table or replaces the item if it already exists (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new item will insert/replace</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task InsertOrReplaceAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            await ExecuteAsync(TableOperation.InsertOrReplace(entity), tableName, sas);
        }

        /// <summary>
        /// Inserts multiple items in the requested table or replaces the item if it already exists (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new items will be inserted/replaced</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void BulkInsertOrReplace(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            ExecuteBatch(tableName, entities, TableStorageOperation.InsertOrReplace, sas);
        }

        /// <summary>
        /// Inserts multiple items in the requested table or replaces the item if it already exists (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the new items will be inserted/replaced</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task BulkInsertOrReplaceAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            await ExecuteBatchAsync(tableName, entities, TableStorageOperation.InsertOrReplace, sas);
        }
        #endregion

        #region Delete Methods

        /// <summary>
        /// Deletes an item in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the item will be deleted</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void Delete(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            // Delete targets an existing row and uses the entity's ETag as the match condition, so
            // a stale ETag makes the service reject the call while "*" matches any version.
            Execute(TableOperation.Delete(entity), tableName, sas);
        }

        /// <summary>
        /// Deletes an item in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the item will be deleted</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task DeleteAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            await ExecuteAsync(TableOperation.Delete(entity), tableName, sas);
        }

        /// <summary>
        /// Deletes multiple items in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the the items will be deleted</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void BulkDelete(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            // Every page is a separate batch, so when a later page fails the rows deleted by
            // earlier pages stay deleted.
            ExecuteBatch(tableName, entities, TableStorageOperation.Delete, sas);
        }

        /// <summary>
        /// Deletes multiple items in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the the items will be deleted</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task BulkDeleteAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            await ExecuteBatchAsync(tableName, entities, TableStorageOperation.Delete, sas);
        }
        #endregion

        #region Merge Methods
        /// <summary>
        /// Merges an item in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the item will be merged</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void Merge(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            // Merge updates only the properties the entity carries and, like Delete, needs the row
            // to exist and the ETag to match.
            Execute(TableOperation.Merge(entity), tableName, sas);
        }

        /// <summary>
        /// Merges an item in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the item will be merged</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task MergeAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            await ExecuteAsync(TableOperation.Merge(entity), tableName, sas);
        }

        /// <summary>
        /// Merges multiple items in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the items will be merged</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void BulkMerge(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            ExecuteBatch(tableName, entities, TableStorageOperation.Merge, sas);
        }

        /// <summary>
        /// Merges multiple items in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the items will be merged</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task BulkMergeAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            await ExecuteBatchAsync(tableName, entities, TableStorageOperation.Merge, sas);
        }
        #endregion

        #region Replace Methods
        /// <summary>
        /// Replace an item in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the item will be replaced</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void Replace(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            // Replace overwrites an existing row completely and also needs the row to exist and
            // the ETag to match.
            Execute(TableOperation.Replace(entity), tableName, sas);
        }

        /// <summary>
        /// Replace an item in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the item will be replaced</param>
        /// <param name="entity">Object needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task ReplaceAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas)
        {
            await ExecuteAsync(TableOperation.Replace(entity), tableName, sas);
        }

        /// <summary>
        /// Replaces multiple items in the requested table (synchronouos)
        /// </summary>
        /// <param name="tableName">Table were the items will be replaced</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public void BulkReplace(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            ExecuteBatch(tableName, entities, TableStorageOperation.Replace, sas);
        }

        /// <summary>
        /// Replaces multiple items in the requested table (asynchronouos)
        /// </summary>
        /// <param name="tableName">Table were the items will be replaced</param>
        /// <param name="entities">List of objects needs to be implement <see cref="ITableEntity"/> interface </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        public async Task BulkReplaceAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas)
        {
            await ExecuteBatchAsync(tableName, entities, TableStorageOperation.Replace, sas);
        }
        #endregion

        #region Retrieve Methods
        /// <summary>
        /// Retrieves a single element of the given type (synchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="partitionKey">Partition Key of the item</param>
        /// <param name="rowKey">Row Key of the item</param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <returns>Retrieved object</returns>
        public T Retrieve<T>(string tableName, string partitionKey, string rowKey, TableStorageSharedAccessSignature sas)
        {
            // The untyped Retrieve makes the library produce a DynamicTableEntity, so T must be a
            // type that object casts to, such as DynamicTableEntity or ITableEntity; when no row
            // matches, Result is null and a reference-type T comes back as null.
            return (T)Execute(TableOperation.Retrieve(partitionKey, rowKey), tableName, sas).Result;
        }

        /// <summary>
        /// Retrieves a single element of the given type (asynchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="partitionKey">Partition Key of the item</param>
        /// <param name="rowKey">Row Key of the item</param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <returns>Retrieved object</returns>
        public async Task<T> RetrieveAsync<T>(string tableName, string partitionKey, string rowKey, TableStorageSharedAccessSignature sas)
        {
            // The parentheses make the cast apply to Result of the awaited TableResult, not to the
            // task itself.
            return (T)(await ExecuteAsync(TableOperation.Retrieve(partitionKey, rowKey), tableName, sas)).Result;
        }

        /// <summary>
        /// Retrieves a list of the elements returned on the given query (synchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="query">Query filters <see cref="TableQuery{T}"/> </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <returns>Retrieved objects list</returns>
        public List<T> RetrieveQuery<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            // Reads every segment through the library's lazy enumerator and materialises it, so a
            // broad filter pulls the whole matching set into memory.
            return ExecuteQuery(query, tableName, sas);
        }

        /// <summary>
        /// Retrieves a list of the elements returned on the given query, with a limit > 1000 (synchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="query">Query filters <see cref="TableQuery{T}"/> </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <param name="take">Number of items to be retrieved</param>
        /// <returns>Retrieved objects list</returns>
        public List<T> RetrieveQuery<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas, int take) where T : ITableEntity, new()
        {
            // take caps the count: segments keep being requested until take rows are gathered or
            // the service returns no continuation token, e.g. take 1500 with 1000-row segments
            // gives 1000 + 500.
            return ExecuteAutoPaginateQuery(query, tableName, sas, take);
        }

        /// <summary>
        /// Retrieves a list of the elements returned on the given query, with a limit > 1000 (asynchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="query">Query filters <see cref="TableQuery{T}"/> </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <param name="take">Number of items to be retrieved</param>
        /// <returns>Retrieved objects list</returns>
        public async Task<List<T>> RetrieveQueryAsync<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas, int take) where T : ITableEntity, new()
        {
            // Async counterpart of the capped query; segments are fetched one after another, each
            // awaited before the next is requested.
            return await ExecuteAutoPaginateQueryAsync(query, tableName, sas, take);
        }

        /// <summary>
        /// Retrieves a list of all the elements returned on the given query, without limit (synchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="query">Query filters <see cref="TableQuery{T}"/> </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <returns>Retrieved objects list</returns>
        public List<T> RetrieveAllQuery<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            // No take is passed, so the helper treats the cap as long.MaxValue and only the end of
            // the results stops the loop.
            return ExecuteAutoPaginateQuery(query, tableName, sas);
        }

        /// <summary>
        /// Retrieves a list of all the elements returned on the given query, without limit (asynchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="query">Query filters <see cref="TableQuery{T}"/> </param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <returns>Retrieved objects list</returns>
        public async Task<List<T>> RetrieveAllQueryAsync<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            return await ExecuteAutoPaginateQueryAsync<T>(query, tableName, sas);
        }

        /// <summary>
        /// Retrieves a list of the elements returned only on the first query segment (synchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="query">Query filters <see cref="TableQuery{T}"/> </param>
        /// <param name="token">Token to get the next segment of the query</param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <returns>Retrieved objects list</returns>
        public Tuple<List<T>, TableContinuationToken> RetrievePaginateQuery<T>(string tableName, TableQuery<T> query, TableContinuationToken token, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            // Pass null to start from the first segment, then feed the returned token back in for
            // the next one; a null token in the returned tuple means there are no further
            // segments.
            return ExecutePaginateQuery(query, tableName, token, sas);
        }

        /// <summary>
        /// Retrieves a list of the elements returned only on the first query segment (asynchronouos)
        /// </summary>
        /// <typeparam name="T">Retrieved Type</typeparam>
        /// <param name="tableName">Table from which the query will be made</param>
        /// <param name="query">Query filters <see cref="TableQuery{T}"/> </param>
        /// <param name="token">Token to get the next segment of the query</param>
        /// <param name="sas">Optional - If null it will use the key for the instance's table storage</param>
        /// <returns>Retrieved objects list</returns>
        public async Task<Tuple<List<T>, TableContinuationToken>> RetrievePaginateQueryAsync<T>(string tableName, TableQuery<T> query, TableContinuationToken token, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            // The returned list is the segment's own Results list, handed back without copying.
            return await ExecutePaginateQueryAsync(query, tableName, token, sas);
        }
        #endregion

        #region SAS Methods
        /// <summary>
        /// Returns a SAS Account Token based in the info provided by the cloud
        /// </summary>
        /// <param name="expireTime">Timespan object with the time before the token's expired</param>
        /// <param name="options">Permissions</param>
        public TableStorageSharedAccessSignature GetSharedAccessSignatureToken(TimeSpan expireTime, TableStorageSharedAccessSignatureOptions options)
        {
            // A freshly constructed flags enum is zero, which grants nothing; each enabled option
            // below ORs in one flag.
            SharedAccessAccountPermissions permissions = new SharedAccessAccountPermissions();

            if (options.AddPermission)
            {
                permissions |= SharedAccessAccountPermissions.Add;
            }
            if (options.UpdatePermission)
            {
                permissions |= SharedAccessAccountPermissions.Update;
            }
            if (options.DeletePermission)
            {
                permissions |= SharedAccessAccountPermissions.Delete;
            }
            // QueryPermission maps to Read, so with all four options false the token is issued
            // with no permissions at all.
            if (options.QueryPermission)
            {
                permissions |= SharedAccessAccountPermissions.Read;
            }

            // Same account source GetTable uses when no token is given; the signature is computed
            // with that account's key, so the token works against that account only.
            CloudStorageAccount account = AzureStorageManagerFactory.GetInstance().GetStorageManager(null, null, false);

            // The window runs from now to now plus expireTime, e.g. a 30-minute TimeSpan gives a
            // token valid for half an hour; it covers object-level access on the table service
            // only, not table creation or service settings.
            string token = account.GetSharedAccessSignature(new SharedAccessAccountPolicy
            {
                Permissions = permissions,
                SharedAccessStartTime = DateTimeOffset.Now,
                SharedAccessExpiryTime = DateTimeOffset.Now.Add(expireTime),
                ResourceTypes = SharedAccessAccountResourceTypes.Object,
                Services = SharedAccessAccountServices.Table
            });

            // Pairs the token with the account's table endpoint, so GetTable can build a client
            // from this object alone.
            return new TableStorageSharedAccessSignature
            {
                Token = token,
                StorageUri = account.TableStorageUri
            };
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Returns a reference only: nothing is sent to the service and the table is not created
        /// here, so operations on a table that does not exist fail when they are executed.
        /// </summary>
        private static CloudTable GetTable(string tableName, TableStorageSharedAccessSignature sas = null)
        {
            CloudTableClient cloudTableClient;

            // A null sas selects the account-key client; any non-null sas is used as given, with
            // no check of its expiry or permissions.
            if (sas == null)
            {
                CloudStorageAccount storageAccount = AzureStorageManagerFactory.GetInstance().GetStorageManager(null, null, false);
                cloudTableClient = storageAccount.CreateCloudTableClient();
            }
            else
            {
                // Authenticates with the token against the endpoint stored with it, so the calls
                // made through this client are limited to the permissions and window the token was
                // issued with.
                cloudTableClient = new CloudTableClient(sas.StorageUri, new Microsoft.WindowsAzure.Storage.Auth.StorageCredentials(sas.Token));
            }

            return cloudTableClient.GetTableReference(tableName);
        }
        #endregion

        #region Helper Execution Methods
        /// <summary>
        /// Builds the trace label from the operation type name, the entity's runtime type (blank for
        /// a retrieve, which carries no entity) and the table name, then resolves the table inside
        /// the traced delegate so client creation is part of the traced call.
        /// </summary>
        private static TableResult Execute(TableOperation operation, string tableName, TableStorageSharedAccessSignature sas)
        {
            return TraceHelper.TraceExecution($"Execute '{Enum.GetName(typeof(TableOperationType), operation.OperationType)}' of '{operation.Entity?.GetType()}' data on '{tableName}'", () =>
            {
                CloudTable table = GetTable(tableName, sas);
                // Returns the service's TableResult; callers that read only Result rely on the
                // library having filled it for retrieve operations.
                TableResult result = table.Execute(operation);

                return result;
            });
        }

        /// <summary>
        /// Mirrors Execute, but both the trace and the table call are awaited, so the label covers
        /// the whole asynchronous request.
        /// </summary>
        private static async Task<TableResult> ExecuteAsync(TableOperation operation, string tableName, TableStorageSharedAccessSignature sas)
        {
            return await TraceHelper.TraceExecutionAsync($"Execute '{Enum.GetName(typeof(TableOperationType), operation.OperationType)}' of '{operation.Entity?.GetType()}' data on '{tableName}'", async () =>
            {
                CloudTable table = GetTable(tableName, sas);
                TableResult result = await table.ExecuteAsync(operation);

                return result;
            });
        }

        /// <summary>
        /// Returns an ActionDelegate based on the parameter
        /// </summary>
        /// <param name="oper">Enum <see cref="TableStorageOperation"/></param>
        /// <param name="batchObject">Object <see cref="TableBatchOperation"/></param>
        /// <returns>Delegated action for the Storage Operation</returns>
        private static Action<ITableEntity> GetBatchAction(TableStorageOperation oper, TableBatchOperation batchObject)
        {
            // Each case returns a method group bound to batchObject, so every call of the returned
            // delegate appends one operation of that kind to that particular batch.
            switch (oper)
            {
                case TableStorageOperation.Insert:
                    return batchObject.Insert;
                case TableStorageOperation.InsertOrMerge:
                    return batchObject.InsertOrMerge;
                case TableStorageOperation.InsertOrReplace:
                    return batchObject.InsertOrReplace;
                case TableStorageOperation.Delete:
                    return batchObject.Delete;
                case TableStorageOperation.Merge:
                    return batchObject.Merge;
                case TableStorageOperation.Replace:
                    return batchObject.Replace;
                default:
                    // An unmapped value yields null, which List.ForEach rejects with
                    // ArgumentNullException before the first page is sent.
                    return null;
            }
        }

        /// <summary>
        /// Splits the entities into pages of MaxPerPetition and runs one batch request per page,
        /// collecting every page's results in the same order as the input list.
        /// </summary>
        private static List<TableResult> ExecuteBatch(string tableName, IReadOnlyCollection<ITableEntity> entities, TableStorageOperation tableStorageOperation, TableStorageSharedAccessSignature sas)
        {
            // Stays empty when the input is empty, because the loop then runs zero times and no
            // request is made.
            List<TableResult> results = new List<TableResult>();

            int page = 0;
            // One table reference is resolved up front and shared by every page of this call.
            CloudTable table = GetTable(tableName, sas);

            // Page count is the ceiling of count over page size, e.g. 250 entities with a size of
            // 100 give ceil(2.5) = 3 pages holding 100, 100 and 50 entries.
            while (page < Math.Ceiling((double)entities.Count / MaxPerPetition))
            {
                // A new batch object per page keeps operations from earlier pages from being sent
                // again.
                TableBatchOperation batchObject = new TableBatchOperation();

                // Skip and Take slice the page in list order, e.g. page 2 with size 100 takes
                // entries 200 to 249 of 250; ToList materialises the slice before ForEach adds
                // each entity to the batch.
                entities.Skip(MaxPerPetition * page).Take(MaxPerPetition).ToList().ForEach(
                        GetBatchAction(tableStorageOperation, batchObject)
                    );

                // The label records the page size, operation name and one-based page number; the
                // batch runs inside the trace and its per-entity results are appended, while an
                // exception stops the loop and leaves earlier pages applied.
                TraceHelper.TraceExecution($"Execute batch '{batchObject.Count} {Enum.GetName(typeof(TableStorageOperation), tableStorageOperation)}'(page {page + 1}) of '{batchObject.GetType()}' data on '{tableName}'",
                        () => table.ExecuteBatch(batchObject).ToList()
                    ).ForEach(results.Add);
                // Advancing only after a page has succeeded means the loop never skips a page.
                page++;
            }

            return results;
        }

        /// <summary>
        /// Same paging as ExecuteBatch, with each page's batch awaited before the next page is
        /// built, so requests go out one at a time and in order.
        /// </summary>
        private static async Task<List<TableResult>> ExecuteBatchAsync(string tableName, IReadOnlyCollection<ITableEntity> entities, TableStorageOperation tableStorageOperation, TableStorageSharedAccessSignature sas)
        {
            List<TableResult> results = new List<TableResult>();

            int page = 0;
            CloudTable table = GetTable(tableName, sas);

            while (page < Math.Ceiling((double)entities.Count / MaxPerPetition))
            {
                TableBatchOperation batchObject = new TableBatchOperation();

                // Slicing is identical to the synchronous version, so both variants split a given
                // list into the same pages.
                entities.Skip(MaxPerPetition * page).Take(MaxPerPetition).ToList().ForEach(
                        GetBatchAction(tableStorageOperation, batchObject)
                    );

                (await TraceHelper.TraceExecutionAsync($"Execute batch '{batchObject.Count} {Enum.GetName(typeof(TableStorageOperation), tableStorageOperation)}'(page {page + 1}) of '{batchObject.GetType()}' data on '{tableName}'",
                        async () => await table.ExecuteBatchAsync(batchObject)
                    )).ToList().ForEach(results.Add);

                // Incremented only after the awaited batch has completed and its results have been
                // copied.
                page++;
            }

            return results;
        }

        /// <summary>
        /// Runs the query through the library's enumerator, which fetches every segment, and wraps
        /// the whole read in a single trace labelled with the filter string.
        /// </summary>
        private static List<T> ExecuteQuery<T>(TableQuery<T> query, string tableName, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            return TraceHelper.TraceExecution($"Execute query '{query.FilterString}' on '{tableName}'", () =>
            {
                // ToList forces all segments to be downloaded inside the traced delegate rather
                // than later, when the caller enumerates.
                List<T> items = GetTable(tableName, sas).ExecuteQuery(query).ToList();
                // Either branch gives a non-null list, so callers never receive null, only an
                // empty list when nothing matches.
                return items.Any() ? items : new List<T>();
            });
        }

        /// <summary>
        /// Reads segment by segment, stopping when the service returns no continuation token or
        /// when take rows have been gathered; a null take means no cap.
        /// </summary>
        private static List<T> ExecuteAutoPaginateQuery<T>(TableQuery<T> query, string tableName, TableStorageSharedAccessSignature sas, int? take = null) where T : ITableEntity, new()
        {
            return TraceHelper.TraceExecution($"Execute autopaginated query '{query.FilterString}' on '{tableName}'", () =>
            {
                // The first request uses a newly constructed token; after that the token is always
                // the one the service returned.
                TableContinuationToken continuationToken = new TableContinuationToken();
                List<T> items = new List<T>();
                // Held as long so the no-limit case can use long.MaxValue, and so the remaining
                // count below cannot overflow.
                long maxItems = take ?? long.MaxValue;

                do
                {
                    // A new client and table reference are created for each segment request.
                    TableQuerySegment<T> result = GetTable(tableName, sas).ExecuteQuerySegmented(query, continuationToken);
                    continuationToken = result.ContinuationToken;
                    // Adds at most the remaining quota, e.g. take 1500 with 1000 already held and
                    // a 1000-row segment adds 500; with no take the remainder is huge and the
                    // whole segment is added; take 0 or less adds nothing and stops after one
                    // request.
                    items.AddRange(result.Results.Take((int)Math.Min(result.Results.Count, maxItems - items.Count)));

                } while (continuationToken != null && items.Count < maxItems);

                // The list is never null and holds rows in the order the service returned them.
                return items;
            });
        }

        /// <summary>
        /// Awaiting counterpart of ExecuteAutoPaginateQuery with the same stopping rules and
        /// trimming.
        /// </summary>
        private static async Task<List<T>> ExecuteAutoPaginateQueryAsync<T>(TableQuery<T> query, string tableName, TableStorageSharedAccessSignature sas, int? take = null) where T : ITableEntity, new()
        {
            return await TraceHelper.TraceExecutionAsync($"Execute autopaginated query '{query.FilterString}' on '{tableName}'", async () =>
            {
                TableContinuationToken continuationToken = new TableContinuationToken();
                List<T> result = new List<T>();
                // Same long-based cap as the synchronous version, so the remainder computed below
                // stays in range when take is null.
                long max = take ?? long.MaxValue;

                do
                {
                    // Each segment is awaited before the next is requested, so segments arrive
                    // strictly in order.
                    TableQuerySegment<T> queryResults = await GetTable(tableName, sas).ExecuteQuerySegmentedAsync(query, continuationToken);
                    continuationToken = queryResults.ContinuationToken;
                    // Trims the last segment to the remaining quota exactly as in the synchronous
                    // version.
                    result.AddRange(queryResults.Results.Take((int)Math.Min(queryResults.Results.Count, max - result.Count)));

                } while (continuationToken != null && result.Count < max);

                // Returned from inside the traced delegate, so the trace spans every segment
                // request.
                return result;
            });
        }

        /// <summary>
        /// Fetches exactly one segment starting at the caller's token and returns it together with
        /// the next token, leaving the caller to decide whether to continue.
        /// </summary>
        private static Tuple<List<T>, TableContinuationToken> ExecutePaginateQuery<T>(TableQuery<T> query, string tableName, TableContinuationToken token, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            return TraceHelper.TraceExecution($"Execute paginated query '{query.FilterString}' on '{tableName}'", () =>
            {
                // A null token starts from the beginning of the results; the service may return
                // fewer rows than the query's take, or none, even when more follow.
                TableQuerySegment<T> results = GetTable(tableName, sas).ExecuteQuerySegmented(query, token);
                // Overwrites only the captured parameter inside the lambda; the caller receives
                // the new token through the tuple, not through its own variable.
                token = results.ContinuationToken;

                // A null second item means the service reported no further segments.
                return new Tuple<List<T>, TableContinuationToken>(results.Results, token);
            });
        }
        /// <summary>
        /// Awaiting counterpart of ExecutePaginateQuery: one segment and its continuation token,
        /// fetched asynchronously inside a trace.
        /// </summary>
        private static async Task<Tuple<List<T>, TableContinuationToken>> ExecutePaginateQueryAsync<T>(TableQuery<T> query, string tableName, TableContinuationToken token, TableStorageSharedAccessSignature sas) where T : ITableEntity, new()
        {
            return await TraceHelper.TraceExecutionAsync($"Execute paginated query '{query.FilterString}' on '{tableName}'", async () =>
            {
                // Starts at the caller's token, with null meaning the first segment, exactly as in
                // the synchronous version.
                TableQuerySegment<T> result = await GetTable(tableName, sas).ExecuteQuerySegmentedAsync(query, token);

                // As in the synchronous version, this assignment affects only the captured copy;
                // the tuple is how the next token reaches the caller.
                token = result.ContinuationToken;

                // The segment's Results list is passed through as is, so the caller owns the list
                // the library built.
                return new Tuple<List<T>, TableContinuationToken>(result.Results, token);
            });
        }
        #endregion
    }
}
