/*
 * Exposes CreateRemoteConnectionAction through BaseActionManager, which takes no argument.
 */
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Wrappers.TsCloudClient;

namespace CYSAREX.Connector.Actions.Connection
{
    public class CreateRemoteConnectionActionFactory : BaseActionManager<CreateRemoteConnectionAction>
    {
    }
}
