/*
 * Contract for the tag-read export queue, filled one read or one list at a time along with the
 * sender's device info, then read through GetMoment or emptied.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.TagReadToExportQueue;

namespace CYSAREX.Connector.Providers.Managers.TagReadToExportQueue
{
    public interface ITagReadToExportQueueManager
    {
        void Add(TagReadTsModel data, DeviceInfoTsModel sender);
        void Add(List<TagReadTsModel> data, DeviceInfoTsModel sender);
        void Clear();
        List<TagReadToExportQueueItemEntity> GetMoment(int max);
    }
}
