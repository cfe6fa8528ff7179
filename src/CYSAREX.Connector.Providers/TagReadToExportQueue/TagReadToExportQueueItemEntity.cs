/*
 * One export queue item, pairing a tag read with the device info that goes out with it.
 */
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Providers.TagReadToExportQueue
{
    public class TagReadToExportQueueItemEntity
    {
        public TagReadTsModel TagRead { get; set; }
        public DeviceInfoTsModel DeviceInfo { get; set; }
    }
}
