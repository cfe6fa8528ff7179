/*
 * Contract for collected DiscoveryInfo entries: add them, list them, and run CheckExpires with an
 * offset given in milliseconds.
 */
using System.Collections.Generic;
using CYSAREX.DiscoveryEngine;

namespace CYSAREX.Connector.Providers.Managers.Discovery
{
    public interface IDiscoveryManager
    {
        void Add(DiscoveryInfo discoveryInfo);
        void CheckExpires(int millisecondsOffset);
        List<DiscoveryInfo> GetDiscoveries();
    }
}
