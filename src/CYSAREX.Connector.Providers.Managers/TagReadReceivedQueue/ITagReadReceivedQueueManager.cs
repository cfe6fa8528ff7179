/*
 * Contract for the queue of received tag reads: each Add records the read with its source device,
 * a TagReadReceivedMode and an optional pointer, and GetMoment takes a max count.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.TagReadReceivedQueue;

namespace CYSAREX.Connector.Providers.Managers.TagReadReceivedQueue
{
    public interface ITagReadReceivedQueueManager
    {
        void Add(TagReadTsModel tagRead, DeviceEntity device, TagReadReceivedMode mode, long? pointer = null);
        void Clear();
        List<TagReadReceivedQueueItemEntity> GetMoment(int max);
    }
}
