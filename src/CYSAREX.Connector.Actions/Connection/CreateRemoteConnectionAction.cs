/*
 * Adds one remote connection that wraps a new TsCloudClientWrapperHandler. It passes a callback
 * that starts the entity's handler.
 */
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Wrappers.TsCloudClient;

namespace CYSAREX.Connector.Actions.Connection
{
    public class CreateRemoteConnectionAction : IAction
    {
        public void Execute()
        {
            ConnectionManagerFactory.GetManager().AddConnection(new ConnectionEntity(new TsCloudClientWrapperHandler(), (entity) => { entity.Handler.Start(); }));
        }
    }
}
