/*
 * Queues one live tag read in OnLive mode together with its pointer. Reads are dropped when the
 * device is null or paused.
 */
using CYSAREX.Connector.Providers.Managers.TagReadReceivedQueue;
using CYSAREX.Connector.Providers.TagReadReceivedQueue;

namespace CYSAREX.Connector.Actions.Device
{
    public class TagReadReceivedOfDeviceAction : IActionWithArgument<TagReadReceivedOfDeviceActionArgument>
    {
        public void Execute(TagReadReceivedOfDeviceActionArgument tagReadReceived)
        {
            if (tagReadReceived.Device == null) return;
            // While paused, live reads are discarded here rather than kept for later.
            if (tagReadReceived.Device.IsPaused) return;

            TagReadReceivedQueueManagerFactory.GetManager().Add(tagReadReceived.TagRead, tagReadReceived.Device, TagReadReceivedMode.OnLive, tagReadReceived.Pointer);
        }
    }
}
