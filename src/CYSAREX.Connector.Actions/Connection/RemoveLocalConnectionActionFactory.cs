/*
 * Exposes RemoveLocalConnectionAction, which takes a connection id.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Connection;

namespace CYSAREX.Connector.Actions.Connection
{
    public class RemoveLocalConnectionActionFactory : BaseActionWithArgumentManager<RemoveLocalConnectionAction, Guid>
    {
    }
}
