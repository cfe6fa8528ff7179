/*
 * Keeps a process-wide in-memory map from a string key to lists of timing points.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Providers.TimingPoint;

namespace CYSAREX.Connector.Providers.TimingPointBanned
{
    internal class TimingPointBannedProvider : MemoryProvider<Dictionary<string, List<TimingPointEntity>>>
    {
    }
}
