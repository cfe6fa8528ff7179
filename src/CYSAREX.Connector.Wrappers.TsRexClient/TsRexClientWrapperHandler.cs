/*
 * Gives each timing point a handle onto the shared registry: the constructor creates a reader
 * wrapper for the host and registers it under the host and timing point id. Each member then looks
 * the wrapper up again by that key and forwards the call. Dispose removes and disposes the
 * registered wrapper. After that, ConnectionStartUtcTime returns DateTime.MaxValue, ClientType
 * returns TsRex and IsAuthenticated and IsConnected return false, while every other member throws a
 * NullReferenceException. A second handler with the same host and id replaces the first handler's
 * registry entry.
 */
using System;

using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsRexClient.v1;

namespace CYSAREX.Connector.Wrappers.TsRexClient
{
    /// <summary>
    /// TsRexClientWrapper Handler
    /// </summary>
    public class TsRexClientWrapperHandler : ITsRexClientWrapper
    {
        /// <summary>
        /// Agent host
        /// </summary>
        public string Host { get; }

        /// <summary>
        /// Wrapper Identifier
        /// </summary>
        public string TimingPointId { get; set; }

        /// <summary>
        /// The lookup runs again on every access, so setting TimingPointId points later calls at a
        /// different key.
        /// </summary>
        private ITsRexClientWrapper Wrapper => TsRexClientWrapperFactory.GetWrapper(Host, TimingPointId);

        /// <param name="host">Target host</param>
        /// <param name="timingPointId">Timingpoint Id</param>
        public TsRexClientWrapperHandler(string host, Guid timingPointId)
        {
            Host = host;
            TimingPointId = timingPointId.ToString();
            // The new wrapper's constructor starts its login retries straight away.
            TsRexClientWrapperFactory.AddWrapper(host, TimingPointId, new TsRexClientWrapper(host));
        }

        /// <inheritdoc />
        public DateTime ConnectionStartUtcTime => Wrapper?.ConnectionStartUtcTime ?? DateTime.MaxValue;

        /// <inheritdoc />
        public ClientHandlerType ClientType => Wrapper?.ClientType ?? ClientHandlerType.TsRex;

        /// <inheritdoc />
        public bool IsAuthenticated => Wrapper?.IsAuthenticated ?? false;

        /// <inheritdoc />
        public bool IsConnected => Wrapper?.IsConnected ?? false;

        /// <inheritdoc />
        public void SetDevice(DeviceEntity device)
        {
            Wrapper.SetDevice(device);
        }

        /// <inheritdoc />
        public void SetConnectionId(Guid connectionId)
        {
            Wrapper.SetConnectionId(connectionId);
        }

        /// <inheritdoc />
        public void Start()
        {
            Wrapper.Start();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            TsRexClientWrapperFactory.RemoveWrapper(Host, TimingPointId);
        }

        /// <inheritdoc />
        public void DoRewindRequest(DateTime? from, DateTime? to)
        {
            Wrapper.DoRewindRequest(from, to);
        }

        /// <inheritdoc />
        public RewindGetOutput GetRewindRequest(Guid continuationToken)
        {
            return Wrapper.GetRewindRequest(continuationToken);
        }

        /// <inheritdoc />
        public void GetStatus()
        {
            Wrapper.GetStatus();
        }

        /// <inheritdoc />
        public void GetTagreads(int skip, int take)
        {
            Wrapper.GetTagreads(skip, take);
        }
    }
}
