/*
 * Built-in row properties usable in filters, each tagged with its exact property name.
 */
namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
   public enum TableProperties
   {
      [QueryFieldName("PartitionKey")]
      PartitionKey,

      [QueryFieldName("RowKey")]
      RowKey,

      [QueryFieldName("Timestamp")]
      Timestamp
   }
}
