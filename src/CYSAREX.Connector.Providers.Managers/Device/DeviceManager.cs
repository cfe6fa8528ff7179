/*
 * Keeps the connected devices in a static MemoryProvider list, so all instances see the same
 * devices. Lookups, removal and disposal all work on that one shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Providers.Managers.Device
{
    public class DeviceManager : IDeviceManager
    {
        private static List<DeviceEntity> Values { get => MemoryProvider<List<DeviceEntity>>.GetValue(); set => MemoryProvider<List<DeviceEntity>>.SetValue(value); }

        private static object ThisLock { get; } = new object();

        public DeviceManager()
        {
        }

        public void AddDevice(DeviceEntity device)
        {
            lock (ThisLock)
            {
                Values.Add(device);
            }
        }

        public bool RemoveDevice(Guid deviceId)
        {
            // The lookup runs before the lock is taken. An unknown id gives null, and removing
            // null from the list returns false.
            var device = GetDevice(deviceId);

            lock (ThisLock)
            {
                return Values.Remove(device);
            }
        }

        public IEnumerable<DeviceEntity> GetDeviceByFilter(Func<DeviceEntity, bool> filter)
        {
            lock (ThisLock)
            {
                // A null filter returns the whole list. The result is copied here, under the lock,
                // so callers never enumerate the shared list itself.
                return (filter != null ? Values.Where(filter) : Values).ToList();
            }
        }

        public DeviceEntity GetDevice(Guid deviceId)
        {
            return GetDeviceByFilter(x => x.Id == deviceId).FirstOrDefault();
        }
        /// <summary>
        /// Clears the shared list, so devices vanish for every instance, not just this one.
        /// </summary>
        public void Dispose()
        {
            lock (ThisLock)
            {
                Values.Clear();
            }
            GC.Collect();
        }
    }
}
