/*
 * Reports machine load from two static counters, available memory in megabytes and total processor
 * time, plus the processor count read once at first use.
 */
using System.Diagnostics;

namespace CYSAREX.Connector.Wrappers.Performance
{
    public class PerformanceCounters
    {
        private static readonly PerformanceCounter CpuCounter;
        private static readonly PerformanceCounter RamCounter;
        private static readonly int Proccessors;


        static PerformanceCounters()
        {
            RamCounter = new PerformanceCounter("Memory", "Available MBytes");
            CpuCounter = new PerformanceCounter
            {
                CategoryName = "Processor",
                CounterName = "% Processor Time",
                InstanceName = "_Total"
            };

            Proccessors = System.Environment.ProcessorCount;
        }

        public static PerformanceInfo Check()
        {
            // Processor time is sampled as a rate between consecutive NextValue calls on the
            // shared counter, so the first Check reports 0 for CpuInUse.
            return new PerformanceInfo
            {
                Proccessors = Proccessors,
                RamAvailable = RamCounter.NextValue(),
                CpuInUse = CpuCounter.NextValue()
            };
        }
    }
}
