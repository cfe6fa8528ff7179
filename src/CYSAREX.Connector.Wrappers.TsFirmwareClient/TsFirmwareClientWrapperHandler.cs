/*
 * Acts as a facade that forwards every call to the client wrapper registered in
 * TsFirmwareClientWrapperFactory under this handler's host and timing point. The constructor
 * creates and registers that wrapper, and Dispose removes and disposes it. Every call looks the
 * wrapper up again rather than holding a reference.
 */
namespace CYSAREX.Connector.Wrappers.TsFirmwareClient
{
    using System;
    using Connector.ClientContract;
    using Connector.Providers.Device;
    using Connector.TsFirmwareClient.v1;

    public class TsFirmwareClientWrapperHandler : ITsFirmwareClientWrapper
    {
        public string Host { get; }

        public string? TimingPointId { get; set; }

        /// <summary>
        /// Reports DateTime.MaxValue when no wrapper is registered for this key, for example after
        /// Dispose.
        /// </summary>
        public DateTime ConnectionStartUtcTime => Wrapper?.ConnectionStartUtcTime ?? DateTime.MaxValue;

        /// <summary>
        /// Looked up on each access, so it returns null once the factory entry has been removed.
        /// </summary>
        private ITsFirmwareClientWrapper? Wrapper => TsFirmwareClientWrapperFactory.GetWrapper(Host, TimingPointId);

        public ClientHandlerType ClientType => Wrapper?.ClientType ?? ClientHandlerType.TsFirmware;

        public bool IsAuthenticated => Wrapper?.IsAuthenticated ?? false;

        public bool IsConnected => Wrapper?.IsConnected ?? false;

        public TsFirmwareClientWrapperHandler(string host, Guid timingPointId)
        {
            Host = host;
            // The Guid's string form becomes part of the factory key, so later lookups must use
            // the same TimingPointId string.
            TimingPointId = timingPointId.ToString();
            TsFirmwareClientWrapperFactory.AddWrapper(host, TimingPointId, new TsFirmwareClientWrapper(host));
        }

        public void SetDevice(DeviceEntity device)
        {
            Wrapper.SetDevice(device);
        }

        public void SetConnectionId(Guid connectionId)
        {
            Wrapper.SetConnectionId(connectionId);
        }

        public void Start()
        {
            Wrapper.Start();
        }

        public void Dispose()
        {
            TsFirmwareClientWrapperFactory.RemoveWrapper(Host, TimingPointId);
        }

        public void DoRewindRequest(DateTime? from, DateTime? to)
        {
            Wrapper.DoRewindRequest(from, to);
        }

        public void DoSync(bool forceHttp = false)
        {
            Wrapper.DoSync(forceHttp);
        }

        public RewindGetOutput GetRewindRequest(Guid continuationToken)
        {
            return Wrapper.GetRewindRequest(continuationToken);
        }

        public void GetStatus()
        {
            Wrapper.GetStatus();
        }

        public void GetTagreads(int skip, int take)
        {
            Wrapper.GetTagreads(skip, take);
        }
    }
}
