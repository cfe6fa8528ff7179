/*
 * Lifts a device ban that is found by its ban id, then undoes the cloud removal of the ban's
 * timing point. An unknown ban id raises ActionException, and neither manager is changed.
 */
using System;
using System.Linq;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.TimingPointBanned;

namespace CYSAREX.Connector.Actions.Device
{
    public class UndoIgnoreDeviceAction : IActionWithArgument<Guid>
    {
        public void Execute(Guid banId)
        {
            // Only the first ban with a matching id is used.
            var ignored = DeviceBannedManagerFactory.GetManager().GetIgnored().FirstOrDefault(x => x.BanId == banId);
            if (ignored == null) throw new ActionException($"No ignored for {banId}");
            DeviceBannedManagerFactory.GetManager().UndoIgnored(ignored);
            // This runs after the ban is lifted, using the timing point stored on the ban.
            TimingPointBannedManagerFactory.GetManager().UndoRemoveCloud(ignored.TimingPoint);
        }
    }
}
