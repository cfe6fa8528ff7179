/*
 * Removes a connection by id, but only if the connection manager lists it as local. Any other id,
 * including a remote connection's id, is ignored without error.
 */
using System;
using System.Linq;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.TimingPoint;

namespace CYSAREX.Connector.Actions.Connection
{
    public class RemoveLocalConnectionAction: IActionWithArgument<Guid>
    {
        public void Execute(Guid connectionId)
        {
            var connectionProvider = ConnectionManagerFactory.GetManager();

            // The filter needs both the id and IsLocal, so this action can never remove a remote
            // connection.
            if (!connectionProvider.GetConnectionsByFilter(x => x.Id == connectionId && x.IsLocal).Any())
            {
                return;
            }

            connectionProvider.RemoveConnection(connectionId);
        }
    }
}
