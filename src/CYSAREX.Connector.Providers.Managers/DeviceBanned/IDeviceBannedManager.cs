/*
 * Contract for ignored devices: mark a device as ignored, list the entries, test by name, timing
 * point name and unique Guid, undo one entry, and call CureIgnored.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.DeviceBanned;

namespace CYSAREX.Connector.Providers.Managers.DeviceBanned
{
    public interface IDeviceBannedManager
    {
        void DeviceIgnore(DeviceEntity device);
        List<DeviceBannedEntity> GetIgnored();
        bool IsIgnored(string name, string timingPointName, System.Guid uniqueId);
        void UndoIgnored(DeviceBannedEntity banned);
        void CureIgnored();
    }
}
