/*
 * Contract for devices keyed by Guid: add one, get one, query by predicate, remove one with a bool
 * result, and Dispose the set.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Providers.Managers.Device
{
    public interface IDeviceManager
    {
        DeviceEntity GetDevice(Guid deviceId);
        IEnumerable<DeviceEntity> GetDeviceByFilter(Func<DeviceEntity, bool> filter);
        bool RemoveDevice(Guid deviceId);
        void AddDevice(DeviceEntity device);

        void Dispose();
    }
}
