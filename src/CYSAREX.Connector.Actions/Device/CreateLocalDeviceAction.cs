/*
 * Registers a device reached through a local connection. The device is built from the connection
 * id, the IP list and the timing point, then handed to the connection's handler and added to the
 * device manager. There is no duplicate check, so every call adds a new device.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Connector.Models;

namespace CYSAREX.Connector.Actions.Device
{
    public class CreateLocalDeviceActionFactory : BaseActionWithArgumentAndResponseManager<CreateLocalDeviceAction, CreateLocalDeviceActionArguments, DeviceEntity>
    {
    }

    public class CreateLocalDeviceActionArguments
    {
        public ConnectionEntity ConnectionEntity { get; }
        /// <summary>
        /// The list is passed into the device as it is, without copying or checking.
        /// </summary>
        public List<string> IpAddress { get; }
        public Guid TimingPointId { get; }

        public CreateLocalDeviceActionArguments(ConnectionEntity connectionEntity, List<string> ipAddress, Guid timingPointId)
        {
            ConnectionEntity = connectionEntity;
            IpAddress = ipAddress;
            TimingPointId = timingPointId;
        }
    }

    public class CreateLocalDeviceAction : IActionWithArgumentAndResponse<CreateLocalDeviceActionArguments, DeviceEntity>
    {
        public DeviceEntity Execute(CreateLocalDeviceActionArguments deviceData)
        {
            var deviceManager = DeviceManagerFactory.GetManager();

            var newDevice = new DeviceEntity(deviceData.ConnectionEntity.Id, deviceData.TimingPointId, deviceData.IpAddress);
            // The handler is given the device before the manager stores it, so the connection is
            // already tied to the device when it becomes findable.
            deviceData.ConnectionEntity.Handler.SetDevice(newDevice);       
            deviceManager.AddDevice(newDevice);

            return newDevice;
        }
    }
}
