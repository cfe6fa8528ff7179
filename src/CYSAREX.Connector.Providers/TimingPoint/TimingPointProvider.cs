/*
 * Keeps a process-wide in-memory list of timing points.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.TimingPoint
{
    internal class TimingPointProvider : MemoryProvider<List<TimingPointEntity>>
    {
    }
}
