/*
 * One received tag read, with its source device, an optional pointer and the mode it arrived in.
 */
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Providers.TagReadReceivedQueue
{
    public class TagReadReceivedQueueItemEntity
    {
        public TagReadTsModel TagRead { get; set; }
        public DeviceEntity Device { get; set; }
        public long? Pointer { get; set; }
        public TagReadReceivedMode Mode { get; set; }
    }
}
