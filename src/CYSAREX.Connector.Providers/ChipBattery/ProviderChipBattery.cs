/*
 * Keeps a process-wide in-memory map of chip battery readings keyed by string.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.ChipBattery
{
    internal class ChipBatteryProvider : MemoryProvider<Dictionary<string, ChipBatteryEntity>>
    {
    }
}
