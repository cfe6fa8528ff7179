/*
 * Asks a connection to sync. A local connection whose device is TsFirmware calls DoSync(false). A
 * remote connection sends a sync request for the device. Every other combination does nothing.
 */
using CYSAREX.Connector.Helpers.ConnectionEntity;

namespace CYSAREX.Connector.Actions.Connection
{
    public class SyncConnectionAction : IActionWithArgument<SyncConnectionActionArguments>
    {
        public void Execute(SyncConnectionActionArguments syncData)
        {
            // The connection is tested before the device, so a local connection reads
            // Device.IsTsFirmware without a null check.
            if (syncData.Connection.IsLocal && syncData.Device.IsTsFirmware)
            {
                ConnectionGetterHelper.GetLocalTsFirmwareHandler(syncData.Connection).DoSync(false);
            }
            else if (syncData.Connection.IsRemote && syncData.Device != null)
            {
                ConnectionGetterHelper.GetRemoteHandler(syncData.Connection).DoSyncRequest(syncData.Device);
            }
        }
    }
}
