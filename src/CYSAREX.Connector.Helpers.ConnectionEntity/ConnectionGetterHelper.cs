/*
 * Each getter checks the connection entity's locality flag and, for local getters, the handler's
 * ClientType, then casts Handler to the matching client interface. Any mismatch throws a plain
 * Exception.
 */
using System;
using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Wrappers.TsCloudClient;
using CYSAREX.Connector.Wrappers.TsFirmwareClient;
using CYSAREX.Connector.Wrappers.TsRexClient;


namespace CYSAREX.Connector.Helpers.ConnectionEntity
{
    public static class ConnectionGetterHelper
    {
        public static ITsFirmwareClientWrapper GetLocalTsFirmwareHandler(this Providers.Connection.ConnectionEntity entity)
        {
            if (entity.IsRemote) throw new Exception("Handler is remote");
            // A null Handler makes the null-conditional yield null, which never equals TsFirmware,
            // so a missing handler throws here instead of returning null.
            if (entity.Handler?.ClientType != ClientHandlerType.TsFirmware) throw new Exception("Handler is not TsFirmware");
            return (ITsFirmwareClientWrapper)entity.Handler;
        }

        public static ITsRexClientWrapper GetLocalTsRexHandler(this Providers.Connection.ConnectionEntity entity)
        {
            if (entity.IsRemote) throw new Exception("Handler is remote");
            if (entity.Handler?.ClientType != ClientHandlerType.TsRex) throw new Exception("Handler is not TsRex");
            return (ITsRexClientWrapper)entity.Handler;
        }

        public static ITsCloudClientWrapper GetRemoteHandler(this Providers.Connection.ConnectionEntity entity)
        {
            if (entity.IsLocal) throw new Exception("Handler is local");

            // ClientType is not checked here. A non-null handler that does not implement
            // ITsCloudClientWrapper throws InvalidCastException at this cast, and a null Handler
            // is returned as null.
            return (ITsCloudClientWrapper)entity.Handler;
        }
    }
}
