/*
 * Wraps one table, fixed at construction by its descriptor, in a typed facade whose every data
 * method forwards to the handler returned by TableStorageHandlerFactory.GetInstance(). Each call
 * passes that table's name, the payload and an optional shared-access signature. Point reads build
 * a PartitionKey-and-RowKey filter through QueryComposer and then reuse the list query path. Bulk
 * overloads turn the typed list into a list of ITableEntity before handing it over, and each Async
 * method awaits the matching handler call. The only state held is the descriptor, so the methods
 * need no set call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage.Table;
using CYSAREX.Azure.Storage.TableStorage.Descriptors;
using CYSAREX.Azure.Storage.TableStorage.QueryComposer;

namespace CYSAREX.Azure.Storage.TableStorage
{
    /// <summary>
    /// The model type must implement ITableEntity and have a parameterless constructor, while the
    /// three descriptor types only supply the table name and the key strings.
    /// </summary>
    public class TableStorage<TStorageModel, TTableDescriptor, TPartitionKeyDescriptor, TRowKeyDescriptor>
        where TStorageModel : ITableEntity, new()
        where TTableDescriptor : ITableDescriptor
        where TPartitionKeyDescriptor : IPartitionKeyDescriptor
        where TRowKeyDescriptor : IRowKeyDescriptor
    {
        /// <summary>
        /// Names of the two key columns, kept for derived classes; the filter in Get is built from
        /// TableProperties values instead of these strings.
        /// </summary>
        protected const string PartitionKeyLiteral = "PartitionKey";
        protected const string RowKeyLiteral = "RowKey";

        /// <summary>
        /// The descriptor is not checked here, so a null one only fails with NullReferenceException
        /// when a method first reads TableName.
        /// </summary>
        public TableStorage(TTableDescriptor table)
        {
            TableDescriptor = table;
        }

        /// <summary>
        /// The private setter means only the constructor assigns it, so one instance always targets
        /// the same table.
        /// </summary>
        protected TTableDescriptor TableDescriptor { get; private set; }

        public string GetTableName()
        {
            return TableDescriptor.TableName;
        }

        /// <summary>
        /// Plain passthrough to the descriptor; a null argument throws NullReferenceException
        /// rather than returning null.
        /// </summary>
        public string GetPartitionKey(TPartitionKeyDescriptor descriptor)
        {
            return descriptor.PartitionKey;
        }

        public string GetRowKey(TRowKeyDescriptor descriptor)
        {
            return descriptor.RowKey;
        }

        /// <summary>
        /// Token issuing does not read this instance's descriptor: the expiry span and options go
        /// straight to the handler, and the returned object fits the sharedAccessSignature
        /// parameter of the other methods.
        /// </summary>
        public TableStorageSharedAccessSignature GetSharedAccessSignatureToken(TimeSpan expireTime, TableStorageSharedAccessSignatureOptions options)
        {
            return TableStorageHandlerFactory.GetInstance().GetSharedAccessSignatureToken(expireTime, options);
        }

        public TStorageModel Get(TPartitionKeyDescriptor partitionKey, TRowKeyDescriptor rowKey,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            // Builds two equality conditions, PartitionKey equal to the partition descriptor's key
            // and RowKey equal to the row descriptor's key, joins them with And, and hands the
            // composed QueryValue string to Where. For example, descriptors yielding "p1" and "r7"
            // match only the entity stored under that exact pair.
            var tableQuery = new TableQuery<TStorageModel>()
                                        .Where(QueryComposer<QueryComposer.TableQuery, TableProperties>.CombineFilters(
                QueryComposer<QueryComposer.TableQuery, TableProperties>.GenerateFilterCondition(TableProperties.PartitionKey, QueryComparator.Equal, partitionKey.PartitionKey), QueryOperators.And,
                QueryComposer<QueryComposer.TableQuery, TableProperties>.GenerateFilterCondition(TableProperties.RowKey, QueryComparator.Equal, rowKey.RowKey)).QueryValue);

            // Runs the Query overload that takes no take value and keeps the first hit; when
            // nothing matches, FirstOrDefault returns default(TStorageModel) instead of throwing.
            return Query(tableQuery, sharedAccessSignature).FirstOrDefault();
        }

        /// <summary>
        /// Forwards to RetrieveQuery without a take argument; the overload below differs only by
        /// passing take through as the last argument.
        /// </summary>
        public List<TStorageModel> Query(TableQuery<TStorageModel> query,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            return TableStorageHandlerFactory.GetInstance().RetrieveQuery<TStorageModel>(TableDescriptor.TableName, query, sharedAccessSignature);
        }

        public List<TStorageModel> Query(TableQuery<TStorageModel> query, int take,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            return TableStorageHandlerFactory.GetInstance().RetrieveQuery<TStorageModel>(TableDescriptor.TableName, query, sharedAccessSignature, take);
        }

        /// <summary>
        /// Same call as the synchronous take overload but through RetrieveQueryAsync; handler
        /// exceptions surface when the returned task is awaited.
        /// </summary>
        public async Task<List<TStorageModel>> QueryAsync(TableQuery<TStorageModel> query, int take,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            return await TableStorageHandlerFactory.GetInstance().RetrieveQueryAsync<TStorageModel>(TableDescriptor.TableName, query, sharedAccessSignature, take);
        }

        /// <summary>
        /// Uses RetrieveAllQuery, a separate handler entry point from RetrieveQuery, and passes no
        /// take value.
        /// </summary>
        public List<TStorageModel> QueryAll(TableQuery<TStorageModel> query,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            return TableStorageHandlerFactory.GetInstance().RetrieveAllQuery<TStorageModel>(TableDescriptor.TableName, query, sharedAccessSignature);
        }

        public async Task<List<TStorageModel>> QueryAllAsync(TableQuery<TStorageModel> query,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            return await TableStorageHandlerFactory.GetInstance().RetrieveAllQueryAsync<TStorageModel>(TableDescriptor.TableName, query, sharedAccessSignature);
        }

        /// <summary>
        /// Returns the page together with a continuation token in one Tuple; the caller hands that
        /// token back on the next call to read on from where the page ended.
        /// </summary>
        public Tuple<List<TStorageModel>, TableContinuationToken> PaginatedQuery(TableQuery<TStorageModel> query, TableContinuationToken token, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            return TableStorageHandlerFactory.GetInstance().RetrievePaginateQuery<TStorageModel>(TableDescriptor.TableName, query, token, sharedAccessSignature);
        }

        public async Task<Tuple<List<TStorageModel>, TableContinuationToken>> PaginatedQueryAsync(TableQuery<TStorageModel> query, TableContinuationToken token, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            return await TableStorageHandlerFactory.GetInstance().RetrievePaginateQueryAsync<TStorageModel>(TableDescriptor.TableName, query, token, sharedAccessSignature);
        }

        /// <summary>
        /// Single-entity writes pass the entity unchanged, so the keys used are the ones already
        /// set on it.
        /// </summary>
        public void Insert(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().Insert(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        public async Task InsertAsync(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().InsertAsync(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        /// <summary>
        /// List&lt;TStorageModel&gt; cannot be passed where List&lt;ITableEntity&gt; is expected,
        /// so Cast plus ToList builds a new list for BulkInsert; a null list throws
        /// ArgumentNullException from Cast, and an empty list is forwarded as empty.
        /// </summary>
        public void Insert(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().BulkInsert(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        /// <summary>
        /// The list conversion runs synchronously before the first await, so a null list fails as
        /// soon as the method is called rather than inside the handler.
        /// </summary>
        public async Task InsertAsync(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().BulkInsertAsync(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(),
                sharedAccessSignature);
        }

        /// <summary>
        /// InsertOrMerge and InsertOrReplace follow the same single, bulk, sync and async pattern
        /// as Insert, differing only in which handler method they call.
        /// </summary>
        public void InsertOrMerge(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().InsertOrMerge(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        public async Task InsertOrMergeAsync(TStorageModel entity,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().InsertOrMergeAsync(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        /// <summary>
        /// Same list conversion as the bulk Insert, then BulkInsertOrMerge.
        /// </summary>
        public void InsertOrMerge(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().BulkInsertOrMerge(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        public async Task InsertOrMergeAsync(List<TStorageModel> entity,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().BulkInsertOrMergeAsync(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(),
                sharedAccessSignature);
        }

        public void InsertOrReplace(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().InsertOrReplace(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        public async Task InsertOrReplaceAsync(TStorageModel entity,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().InsertOrReplaceAsync(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        /// <summary>
        /// Same list conversion as the bulk Insert, then BulkInsertOrReplace.
        /// </summary>
        public void InsertOrReplace(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().BulkInsertOrReplace(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        public async Task InsertOrReplaceAsync(List<TStorageModel> entity,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().BulkInsertOrReplaceAsync(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(),
                sharedAccessSignature);
        }

        /// <summary>
        /// Delete takes the whole entity rather than key descriptors and hands it to the handler
        /// unchanged.
        /// </summary>
        public void Delete(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().Delete(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        public async Task DeleteAsync(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().DeleteAsync(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        /// <summary>
        /// Same list conversion as the bulk Insert, then BulkDelete.
        /// </summary>
        public void Delete(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().BulkDelete(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        public async Task DeleteAsync(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().BulkDeleteAsync(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        /// <summary>
        /// Merge and Replace mirror the insert-or variants but call the handler's plain Merge and
        /// Replace entry points.
        /// </summary>
        public void Merge(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().Merge(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        public async Task MergeAsync(TStorageModel entity,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().MergeAsync(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        /// <summary>
        /// Same list conversion as the bulk Insert, then BulkMerge.
        /// </summary>
        public void Merge(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().BulkMerge(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        public async Task MergeAsync(List<TStorageModel> entity,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().BulkMergeAsync(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        public void Replace(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().Replace(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        public async Task ReplaceAsync(TStorageModel entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().ReplaceAsync(TableDescriptor.TableName, entity, sharedAccessSignature);
        }

        /// <summary>
        /// Same list conversion as the bulk Insert, then BulkReplace.
        /// </summary>
        public void Replace(List<TStorageModel> entity, TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            TableStorageHandlerFactory.GetInstance().BulkReplace(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(), sharedAccessSignature);
        }

        public async Task ReplaceAsync(List<TStorageModel> entity,
            TableStorageSharedAccessSignature sharedAccessSignature = null)
        {
            await TableStorageHandlerFactory.GetInstance().BulkReplaceAsync(TableDescriptor.TableName, entity.Cast<ITableEntity>().ToList(),
                sharedAccessSignature);
        }
    }
}
