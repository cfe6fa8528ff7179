/*
 * Exposes RemoveRemoteConnectionAction through BaseActionManager, the variant for actions whose
 * Execute takes no argument.
 */
using CYSAREX.Connector.Actions.Device;
using CYSAREX.Connector.Actions.TimingPoint;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.Managers.TimingPointBanned;

namespace CYSAREX.Connector.Actions.Connection
{
    public class RemoveRemoteConnectionActionFactory : BaseActionManager<RemoveRemoteConnectionAction>
    {
    }
}
