/*
 * Exposes a read-only row key for implementing types to supply.
 */
namespace CYSAREX.Azure.Storage.TableStorage.Descriptors
{
   public interface IRowKeyDescriptor
  {
     string RowKey { get; }
  }
}
