/*
 * Tears down everything tied to the remote connection. It removes cloud-controller timing points
 * that no local device uses, resets the banned manager's cloud-removal state, then removes every
 * remote device and finally every remote connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Actions.TimingPoint;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.Managers.TimingPointBanned;

namespace CYSAREX.Connector.Actions.Connection
{
    public class RemoveRemoteConnectionAction : IAction
    {
        public void Execute()
        {
            var deviceProvider = DeviceManagerFactory.GetManager();
            var timingpointProvider = TimingPointManagerFactory.GetManager();
            var connectionProvider = ConnectionManagerFactory.GetManager();

            var removables = new List<Guid>();

            // A Zenvovik timing point is kept while any local device is on it. For
            // example, with two such points and a local device on one, only the other is removed.
            timingpointProvider.GetTimingPointsByFilter(x => x.Type == Providers.TimingPoint.TimingPointEntity.TimingPointType.Zenvovik).ToList().ForEach((timingpoint) =>
            {
                if (deviceProvider.GetDeviceByFilter(device => device.CurrentTimingPointId == timingpoint.Id && device.IsLocal).Any())
                {
                    return;
                }

                removables.Add(timingpoint.Id);
            });

            // The ids are collected first and removed afterwards, each through
            // RemoveTimingPointAction.
            removables.ForEach(BaseActionWithArgumentManager<RemoveTimingPointAction, Guid>.GetAction().Execute);

            TimingPointBannedManagerFactory.GetManager().ResetRemoveCloud();

            // ToList takes a snapshot before any removal, so removing devices does not change the
            // sequence being walked.
            deviceProvider.GetDeviceByFilter(x => x.IsRemote).ToList().ForEach(x =>
            {
                deviceProvider.RemoveDevice(x.Id);
            });

            // Distinct makes sure each remote connection id is removed only once.
            connectionProvider.GetConnectionsByFilter(x => x.IsRemote).Select(x => x.Id).Distinct().ToList().ForEach(x =>
            {
                connectionProvider.RemoveConnection(x);
            });
        }
    }
}
