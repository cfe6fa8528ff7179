/*
 * Exposes LocalRewindTaskOfDeviceAction through BaseActionWithArgumentManager and defines its
 * argument: the device to replay and the continuation token sent to its local reader.
 */
using System;
using System.Net.Http;
using CYSAREX.Connector.Helpers.ConnectionEntity;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.TsFirmwareClient.v1;
using CYSAREX.Connector.TsRexClient.v1;
using TagRead = CYSAREX.Connector.Models.TagReadTsModel;

namespace CYSAREX.Connector.Actions.Device
{
    public class LocalRewindTaskOfDeviceActionFactory : BaseActionWithArgumentManager<LocalRewindTaskOfDeviceAction, LocalRewindTaskOfDeviceActionArguments>
    {
    }

    public class LocalRewindTaskOfDeviceActionArguments
    {
        public DeviceEntity Device { get; }
        /// <summary>
        /// LocalRewindTaskOfDeviceAction sends this token with the first page request; each later
        /// request carries the token that the previous page returned.
        /// </summary>
        public Guid ContinuationToken { get; }

        public LocalRewindTaskOfDeviceActionArguments(DeviceEntity device, Guid continuationToken)
        {
            Device = device;
            ContinuationToken = continuationToken;
        }
    }
}
