/*
 * Exposes TagReadRewindedOfDeviceAction and defines its argument, which pairs one replayed tag
 * read with its device; both rewind tasks build one of these for every read.
 */
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class TagReadRewindedOfDeviceActionFactory : BaseActionWithArgumentManager<TagReadRewindedOfDeviceAction, TagReadRewindedOfDeviceActionArgument>
    {
    }

    public class TagReadRewindedOfDeviceActionArgument
    {
        public TagReadTsModel TagRead { get; }
        /// <summary>
        /// When this is null the action drops the read without counting it.
        /// </summary>
        public DeviceEntity Device { get; }

        public TagReadRewindedOfDeviceActionArgument(TagReadTsModel tagRead, DeviceEntity device)
        {
            TagRead = tagRead;
            Device = device;
        }

    }
}
