/*
 * Keeps a process-wide in-memory list of discovered devices.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.Discovery
{
    internal class DiscoveryProvider : MemoryProvider<List<DiscoveryEntity>>
    {
    }
}
