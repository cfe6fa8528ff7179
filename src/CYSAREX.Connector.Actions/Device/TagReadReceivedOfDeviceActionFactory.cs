/*
 * Exposes TagReadReceivedOfDeviceAction and defines its argument for a live read: the read, its
 * device and a pointer value that is passed on to the received-read queue.
 */
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class TagReadReceivedOfDeviceActionFactory : BaseActionWithArgumentManager<TagReadReceivedOfDeviceAction, TagReadReceivedOfDeviceActionArgument>
    {
    }

    public class TagReadReceivedOfDeviceActionArgument
    {
        public TagReadTsModel TagRead { get; }
        public DeviceEntity Device { get; }
        /// <summary>
        /// Only live reads carry this value; the rewind path queues reads without one.
        /// </summary>
        public long Pointer { get; }

        public TagReadReceivedOfDeviceActionArgument(TagReadTsModel tagRead, DeviceEntity device, long pointer)
        {
            TagRead = tagRead;
            Device = device;
            Pointer = pointer;
        }

    }
}
