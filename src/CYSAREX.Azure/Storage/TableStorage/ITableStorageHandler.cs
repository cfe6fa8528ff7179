/*
 * Declares the contract for a table storage handler and the kinds of row write it can make. Every
 * write, read and query takes a table name and a shared access signature, and
 * `GetSharedAccessSignatureToken` is the one member that produces such a signature. Each operation
 * has a blocking form and a Task-returning form with the same arguments. Single-row writes take
 * one `ITableEntity`; bulk writes take a list. Reads return one row by partition and row key, all
 * matches, a capped number of matches, or one page plus a continuation token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.Blob;

namespace CYSAREX.Azure.Storage.TableStorage
{
    /// <summary>
    /// Row write kinds numbered 0 to 5. In Azure Table semantics, `Insert` fails on an existing
    /// row, the `InsertOr` forms create or update, and `Merge` and `Replace` need the row to exist
    /// already.
    /// </summary>
    public enum TableStorageOperation
    {
        Insert = 0,
        InsertOrMerge = 1,
        InsertOrReplace = 2,
        Delete = 3,

        Merge = 4,
        Replace = 5,
    }

    /// <summary>
    /// Each write operation from `TableStorageOperation` appears here as a single-row pair and a
    /// bulk pair, plus `Delete`.
    /// </summary>
    public interface ITableStorageHandler
   {
       /// <summary>
       /// Bulk forms apply one operation kind to every entity in the list against the named table.
       /// </summary>
       void BulkDelete(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);
       Task BulkDeleteAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);

       void BulkInsert(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);
       Task BulkInsertAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);

       void BulkInsertOrMerge(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);
       Task BulkInsertOrMergeAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);

       void BulkInsertOrReplace(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);
       Task BulkInsertOrReplaceAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);

       void BulkMerge(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);
       Task BulkMergeAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);

       void BulkReplace(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);
       Task BulkReplaceAsync(string tableName, List<ITableEntity> entities, TableStorageSharedAccessSignature sas);

       void Delete(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);
       Task DeleteAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);

      /// <summary>
      /// `expireTime` is a span from issue time rather than a fixed instant, and `options` selects
      /// what the token grants. The returned signature is what the other members take as `sas`.
      /// </summary>
      TableStorageSharedAccessSignature GetSharedAccessSignatureToken(TimeSpan expireTime, TableStorageSharedAccessSignatureOptions options);

       void Insert(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);
       Task InsertAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);

       void InsertOrMerge(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);
       Task InsertOrMergeAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);

       void InsertOrReplace(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);
       Task InsertOrReplaceAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);

       void Merge(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);
       Task MergeAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);

       void Replace(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);
       Task ReplaceAsync(string tableName, ITableEntity entity, TableStorageSharedAccessSignature sas);

       /// <summary>
       /// Looks up exactly one row by its partition and row key and returns it as `T`.
       /// </summary>
       T Retrieve<T>(string tableName, string partitionKey, string rowKey, TableStorageSharedAccessSignature sas);
      Task<T> RetrieveAsync<T>(string tableName, string partitionKey, string rowKey, TableStorageSharedAccessSignature sas);

       List<T> RetrieveAllQuery<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas) where T : ITableEntity, new();
      Task<List<T>> RetrieveAllQueryAsync<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas) where T : ITableEntity, new();

      /// <summary>
      /// Returns one page of results with the token for the next page. Feed that token back as
      /// `token` to continue; in the Azure SDK a null token means no further segments.
      /// </summary>
      Tuple<List<T>, TableContinuationToken> RetrievePaginateQuery<T>(string tableName, TableQuery<T> query, TableContinuationToken token, TableStorageSharedAccessSignature sas) where T : ITableEntity, new();
      Task<Tuple<List<T>, TableContinuationToken>> RetrievePaginateQueryAsync<T>(string tableName, TableQuery<T> query, TableContinuationToken token, TableStorageSharedAccessSignature sas) where T : ITableEntity, new();

       List<T> RetrieveQuery<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas) where T : ITableEntity, new();

       /// <summary>
       /// `take` caps how many rows come back, unlike the overload above, which returns every
       /// match.
       /// </summary>
       List<T> RetrieveQuery<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas, int take) where T : ITableEntity, new();
      Task<List<T>> RetrieveQueryAsync<T>(string tableName, TableQuery<T> query, TableStorageSharedAccessSignature sas, int take) where T : ITableEntity, new();
      
   }
}
