/*
 * Adds login, race listing and device, status and tag-read requests to the client handler
 * contract. In TsCloudClientWrapper the void requests report their results through TsCloudEvents,
 * not through return values.
 */
using System;
using System.Collections.Generic;

using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsCloudClient.v1;

namespace CYSAREX.Connector.Wrappers.TsCloudClient
{
    public interface ITsCloudClientWrapper : IClientHandler<DeviceEntity>, IDisposable
    {
        LoginOutput DoLogin(LoginEntry login);
        List<RaceOutput> GetRaces(string enterprise);

        void DoSyncRequest(DeviceEntity device);
        void GetRewindRequest(DeviceEntity device, DateTime? fromFilter, DateTime? toFilter);
        void GetStatus();
        void GetTagreads(long skip, long take);
    }
}
