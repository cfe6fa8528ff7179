using System;

using CYSAREX.Connector.ClientContract;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsRexClient.v1;

// ReSharper disable once CheckNamespace
namespace CYSAREX.Connector.Wrappers.TsRexClient
{
    /// <summary>
    /// TsRexClientWrapper Interface
    /// </summary>
    public interface ITsRexClientWrapper: IClientHandler<DeviceEntity>
    {
        /// <summary>
        /// Send RewindRequest (POST)
        /// </summary>
        void DoRewindRequest(DateTime? @from, DateTime? to);

        /// <summary>
        /// Get RewindRequest (GET)
        /// </summary>
        RewindGetOutput GetRewindRequest(Guid continuationToken);

        /// <summary>
        /// Get System Status
        /// </summary>
        void GetStatus();

        /// <summary>
        /// Get Tagreads
        /// </summary>
        void GetTagreads(int skip, int take);
    }
}
