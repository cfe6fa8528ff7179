/*
 * Registers a device reported from a remote timing point, or returns the one already registered. A
 * device matches when its unique id and name are equal, it is remote, and its original timing
 * point is the given one. A new device is attached to the first remote connection found, gets an
 * empty IP list, receives the reported device info, and is added to the device manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Connector.Models;

namespace CYSAREX.Connector.Actions.Device
{
    public class CreateRemoteDeviceActionFactory : BaseActionWithArgumentAndResponseManager<CreateRemoteDeviceAction, CreateRemoteDeviceActionArguments, DeviceEntity>
    {
    }

    public class CreateRemoteDeviceActionArguments
    {
        /// <summary>
        /// Both references are stored as given; the action reads Id from the timing point and the
        /// id and name from the device info.
        /// </summary>
        public TimingPointEntity TimingPoint { get; }
        public DeviceInfoTsModel DeviceInfo { get; }

        public CreateRemoteDeviceActionArguments(TimingPointEntity timingPoint, DeviceInfoTsModel deviceInfo)
        {
            TimingPoint = timingPoint;
            DeviceInfo = deviceInfo;
        }
    }

    public class CreateRemoteDeviceAction : IActionWithArgumentAndResponse<CreateRemoteDeviceActionArguments, DeviceEntity>
    {
        public DeviceEntity Execute(CreateRemoteDeviceActionArguments deviceData)
        {
            var deviceManager = DeviceManagerFactory.GetManager();
            // All four conditions must hold. The same unique id under another name or timing point
            // counts as a different device.
            var existingDevice = deviceManager.GetDeviceByFilter(
                x => x.DeviceInfo.UniqueId == deviceData.DeviceInfo.UniqueId &&
                    x.DeviceInfo.Name == deviceData.DeviceInfo.Name &&
                    x.IsRemote &&
                    x.OriginalTimingPointId == deviceData.TimingPoint.Id)
                    .FirstOrDefault();

            // Repeated reports for the same device return the stored entity and create no second
            // one.
            if (existingDevice != null)
            {
                return existingDevice;
            }

            // When there are several remote connections, the first one listed is used.
            var connection = ConnectionManagerFactory
                .GetManager()
                .GetConnectionsByFilter(x => x.IsRemote)
                .FirstOrDefault();

            // A plain Exception, not an ActionException, so callers that catch only
            // ActionException will not handle it.
            if (connection == null)
                throw new Exception("connection is null");

            // Remote devices have no local IP addresses, so the list starts empty.
            var newDevice = new DeviceEntity(connection.Id, deviceData.TimingPoint.Id, new List<string>());
            // The info is attached before the device is stored, so the match above can find it on
            // later calls.
            newDevice.AddDeviceInfo(deviceData.DeviceInfo);
            deviceManager.AddDevice(newDevice);

            return newDevice;
        }
    }
}
