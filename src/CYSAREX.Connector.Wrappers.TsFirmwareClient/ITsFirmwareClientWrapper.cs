/*
 * Declares the firmware operations (rewind requests, clock sync, status and tag-read fetching)
 * that both the client wrapper and its handler facade expose on top of
 * IClientHandler<DeviceEntity>.
 */
namespace CYSAREX.Connector.Wrappers.TsFirmwareClient
{
    using System;
    using Connector.ClientContract;
    using Connector.Providers.Device;
    using Connector.TsFirmwareClient.v1;

    public interface ITsFirmwareClientWrapper : IClientHandler<DeviceEntity>, IDisposable
    {
        void DoRewindRequest(DateTime? from, DateTime? to);

        void DoSync(bool forceHttp = false);

        RewindGetOutput GetRewindRequest(Guid continuationToken);
        
        void GetStatus();

        void GetTagreads(int skip, int take);
    }
}
