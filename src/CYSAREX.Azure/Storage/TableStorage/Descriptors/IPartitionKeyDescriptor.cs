/*
 * Exposes a read-only partition key for implementing types to supply.
 */
namespace CYSAREX.Azure.Storage.TableStorage.Descriptors
{
   public interface IPartitionKeyDescriptor
  {
     string PartitionKey { get; }
  }
}
