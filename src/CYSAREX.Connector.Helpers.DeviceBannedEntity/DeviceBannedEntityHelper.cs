/*
 * Provides extension methods that ask the banned-device manager whether a device is ignored, for a
 * locally known device and for a cloud status item, each passing its name, timing point name and
 * identifier.
 */
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.TsCloudClient.v1;

namespace CYSAREX.Connector.Helpers.DeviceBannedEntity
{
    public static class DeviceBannedEntityHelper
    {

        public static bool IsIgnored(this DeviceEntity entity)
        {
            var bannedDevicesManager = DeviceBannedManagerFactory.GetManager();
            // A null entity or timing point info throws here, after the manager has already been
            // fetched.
            return bannedDevicesManager.IsIgnored(entity.Name, entity.OriginalTimingPointInfo.Name, entity.DeviceInfo.UniqueId.Value);
        }

        public static bool IsDeviceIgnored(this DeviceStatusItem entity)
        {
            var bannedDevicesManager = DeviceBannedManagerFactory.GetManager();
            return bannedDevicesManager.IsIgnored(entity.DeviceInfo.Name, entity.TimingPoint, entity.DeviceInfo.UniqueId.Value);
        }
    }
}
