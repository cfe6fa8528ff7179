/*
 * Checks that the host is reachable, then picks a device client by probing TCP port 81 and then
 * port 80. If the host or both ports fail, it throws the same localized host error. The chosen
 * handler goes into a connection that is registered with the shared connection manager, along with
 * a callback that creates the device for the same host and timing point.
 */
#region using

using System.Collections.Generic;
using CYSAREX.Connector.Actions.Device;
using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Helpers.Connectivity;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Wrappers.TsFirmwareClient;
using CYSAREX.Connector.Wrappers.TsRexClient;
using CYSAREX.Utils.Multilang;

#endregion

namespace CYSAREX.Connector.Actions.Connection
{
    public class CreateLocalConnectionAction : IActionWithArgument<CreateLocalConnectionActionArguments>
    {
        #region Implementation of IActionWithArgument<in CreateLocalConnectionActionArguments>

        public void Execute(CreateLocalConnectionActionArguments arguments)
        {
            // Reachability is checked first, so an unreachable host fails here before any port is
            // probed.
            if (!ConnectivityHelper.CheckAccess(arguments.Host, 10, 3))
                throw new ActionException(MultilangHelper.GetValue("tsconnector.error.host"));

            IClientHandler<DeviceEntity> wrapper;

            // Port 81 is tried first, so a host that answers on both ports always gets the Rex
            // handler.
            if (TestEndPoint(arguments.Host, 81))
            {
                wrapper = new TsRexClientWrapperHandler(arguments.Host, arguments.TimingPointId);
            }
            else if (TestEndPoint(arguments.Host, 80))
            {
                wrapper = new TsFirmwareClientWrapperHandler(arguments.Host, arguments.TimingPointId);
            }
            else
            {
                throw new ActionException(MultilangHelper.GetValue("tsconnector.error.host"));
            }

            ConnectionManagerFactory.GetManager().AddConnection(new ConnectionEntity(wrapper, delegate (ConnectionEntity connection)
            {
                // The callback receives the registered connection and passes the host as a
                // one-element list, together with the original timing point id.
                BaseActionWithArgumentAndResponseManager<CreateLocalDeviceAction, CreateLocalDeviceActionArguments, DeviceEntity>.GetAction().Execute(new CreateLocalDeviceActionArguments(connection, new List<string>() { arguments.Host }, arguments.TimingPointId));
            }));
        }

        #endregion

        #region Private methods

        private bool TestEndPoint(string host, int port)
        {
            try
            {
                // The constructor connects synchronously, and disposing the client closes the
                // probe at once. Only a SocketException becomes false; other exceptions propagate
                // to Execute.
                using (var client = new System.Net.Sockets.TcpClient(host, port))
                {                 
                    return true;
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        #endregion
    }
}
