/*
 * Takes one replayed read, adds it to the device's rewind counter and puts it on the received-read
 * queue in Rewinded mode. Reads whose device is null are dropped.
 */
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Managers.TagReadReceivedQueue;
using CYSAREX.Connector.Providers.TagReadReceivedQueue;

namespace CYSAREX.Connector.Actions.Device
{
    public class TagReadRewindedOfDeviceAction : IActionWithArgument<TagReadRewindedOfDeviceActionArgument>
    {
        public void Execute(TagReadRewindedOfDeviceActionArgument tagReadRewinded)
        {
            if (tagReadRewinded.Device == null) return;

            // The counter goes up before the read is queued, and paused devices are not checked,
            // so rewound reads still flow while live reads are held back.
            tagReadRewinded.Device.RewindInfo.IncrementTotalCounter();

            TagReadReceivedQueueManagerFactory.GetManager().Add(tagReadRewinded.TagRead, tagReadRewinded.Device, TagReadReceivedMode.Rewinded);
        }
    }
}
