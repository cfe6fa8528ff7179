/*
 * Deletes a timing point together with everything attached to it. It first finds the entity by id
 * and returns quietly if it is unknown. For cloud points it also calls the banned-point manager.
 * It then removes every device currently at the point through the shared device-removal action,
 * and only after that deletes the timing point itself.
 */
using System;
using System.Linq;
using CYSAREX.Connector.Actions.Device;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.Managers.TimingPointBanned;
using CYSAREX.Connector.Providers.TimingPoint;

namespace CYSAREX.Connector.Actions.TimingPoint
{
    public class RemoveTimingPointActionFactory : BaseActionWithArgumentManager<RemoveTimingPointAction, Guid>
    {
    }

    public class RemoveTimingPointAction : IActionWithArgument<Guid>
    {
        public void Execute(Guid timingPointId)
        {
            var timingPointManager = TimingPointManagerFactory.GetManager();
            var deviceManager = DeviceManagerFactory.GetManager();

            var timingPointEntity = timingPointManager
                .GetTimingPointsByFilter(x => x.Id == timingPointId)
                .FirstOrDefault();

            // An unknown id is not an error; nothing is removed.
            if (timingPointEntity == null)
                return;

            if (timingPointEntity.Type == TimingPointEntity.TimingPointType.Zenvovik)
                TimingPointBannedManagerFactory
                    .GetManager()
                    .RemoveCloudTimingPoint(timingPointEntity);

            // Devices are removed before their timing point. Distinct runs each removal once, and
            // ToList takes a snapshot of the ids before any removal begins.
            deviceManager
                .GetDeviceByFilter(x => x.CurrentTimingPointId == timingPointId)
                .Select(x => x.Id)
                .Distinct()
                .ToList()
                .ForEach(x => BaseActionWithArgumentManager<RemoveDeviceAction, Guid>.GetAction().Execute(x));


            // Last step, so the point still exists while its devices are being removed.
            timingPointManager.RemoveTimingPoint(timingPointId);
        }
    }
}
