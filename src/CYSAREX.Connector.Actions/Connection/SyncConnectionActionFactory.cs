/*
 * Exposes SyncConnectionAction and defines its argument, which pairs a connection with the device
 * it serves.
 */
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;

namespace CYSAREX.Connector.Actions.Connection
{
    public class SyncConnectionActionFactory : BaseActionWithArgumentManager<SyncConnectionAction, SyncConnectionActionArguments>
    {
    }

    public class SyncConnectionActionArguments
    {
        public ConnectionEntity Connection { get; }
        /// <summary>
        /// This may be null for remote connections, which then skip the sync. The local path reads
        /// it without a check.
        /// </summary>
        public DeviceEntity Device { get; }

        public SyncConnectionActionArguments(ConnectionEntity connection, DeviceEntity device)
        {
            Connection = connection;
            Device = device;
        }
    }
}
