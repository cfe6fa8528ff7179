/*
 * Exposes a read-only table name for implementing types to supply.
 */
namespace CYSAREX.Azure.Storage.TableStorage.Descriptors
{
   public interface ITableDescriptor
   {
      string TableName { get; }
   }
}
