/*
 * A TableEntity whose keys are filled in from typed descriptors and whose ToString renders the
 * whole entity as JSON through Newtonsoft.Json.
 */
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using CYSAREX.Azure.Storage.TableStorage.Descriptors;

namespace CYSAREX.Azure.Storage.TableStorage
{
    public class TableStorageEntity<TPartitionKeyDescriptor, TRowKeyDescriptor> : TableEntity
        where TPartitionKeyDescriptor : IPartitionKeyDescriptor
        where TRowKeyDescriptor : IRowKeyDescriptor
    {
        /// <summary>
        /// Copies the two key strings into the base TableEntity once; later changes to the
        /// descriptors do not affect the entity.
        /// </summary>
        public TableStorageEntity(TPartitionKeyDescriptor partitionKey, TRowKeyDescriptor rowKey)
         : base(partitionKey.PartitionKey, rowKey.RowKey)
        {
        }

        /// <summary>
        /// The parameterless form satisfies the new() constraint that TableStorage puts on its
        /// model type.
        /// </summary>
        public TableStorageEntity() { }

        public override string ToString()
     {
         return JsonConvert.SerializeObject(this);
     }
    }
}
