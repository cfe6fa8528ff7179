/*
 * Pairs a device with a rewind result for the remote rewind action. The factory hands out the
 * shared action instance that takes these arguments.
 */
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsCloudClient.v1;

namespace CYSAREX.Connector.Actions.Device
{
    public class RemoteRewindTaskOfDeviceActionFactory : BaseActionWithArgumentManager<RemoteRewindTaskOfDeviceAction, RemoteRewindTaskOfDeviceActionArguments>
    {
    }

    public class RemoteRewindTaskOfDeviceActionArguments
    {
        public DeviceEntity Device { get; }
        /// <summary>
        /// Stored as given, next to the device it belongs to.
        /// </summary>
        public RewindOutput Result { get; }

        public RemoteRewindTaskOfDeviceActionArguments(DeviceEntity device, RewindOutput result)
        {
            Device = device;
            Result = result;
        }
    }
}
