/*
 * Keeps a process-wide in-memory map of waves keyed by an int.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.Wave
{
    internal class WaveProvider : MemoryProvider<Dictionary<int, WaveEntity>>
    {
    }
}
