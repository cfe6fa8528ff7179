/*
 * Wraps a client handler with a fresh Guid, its own SequenceManager and an optional handshake
 * callback. The constructor pushes the id into the handler, so the handler and this entity share
 * one identity. Local, remote and connected state are all read live from the handler's client type
 * and status.
 */
using System;
using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Utils.Sequencer;


namespace CYSAREX.Connector.Providers.Connection
{
    public class ConnectionEntity
    {
        public Guid Id { get; }
        public IClientHandler<DeviceEntity> Handler { get; }
        public SequenceManager SequenceManager { get; }
        private Action<ConnectionEntity> OnHandShakeComplete { get; }

        public ConnectionEntity(IClientHandler<DeviceEntity> handler, Action<ConnectionEntity> onHandShakeComplete = null)
        {
            Id = Guid.NewGuid();
            Handler = handler;
            SequenceManager = new SequenceManager();
            OnHandShakeComplete = onHandShakeComplete;
            // Calls the handler immediately, so a null handler throws here.
            handler.SetConnectionId(Id);
        }

        /// <summary>
        /// Only the firmware and TsRex handler types count as local, and only the cloud handler
        /// counts as remote; any other type is neither.
        /// </summary>
        public bool IsLocal => Handler?.ClientType == ClientHandlerType.TsFirmware || Handler?.ClientType == ClientHandlerType.TsRex;
        public bool IsRemote => Handler?.ClientType == ClientHandlerType.TsCloud;

        public bool IsConnected => Handler?.IsConnected ?? false;
        public string Host => Handler?.Host;

        /// <summary>
        /// Passes this entity to the callback; without a callback, the call does nothing.
        /// </summary>
        public void HandShakeComplete()
        {
            OnHandShakeComplete?.Invoke(this);
        }
    }
}
