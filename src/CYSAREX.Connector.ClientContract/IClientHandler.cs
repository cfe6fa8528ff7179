/*
 * Contract for a disposable client tied to a device type, reporting connection start time,
 * authentication, connection state, kind and host, with setters for device and connection id.
 */
using System;

namespace CYSAREX.Connector.ClientContract
{
    public interface IClientHandler<TDevice> : IDisposable
    {
        DateTime ConnectionStartUtcTime { get; }
        bool IsAuthenticated { get; }
        bool IsConnected { get; }
        ClientHandlerType ClientType { get; }
        string Host { get; }

        void SetDevice(TDevice device);

        void SetConnectionId(Guid connectionId);

        void Start();
    }
}
