/*
 * Holds one load snapshot from Check; Proccessors is a whole-number count held as float.
 */
namespace CYSAREX.Connector.Wrappers.Performance
{
    public class PerformanceInfo
    {
        public float RamAvailable { get; set; }
        public float CpuInUse { get; set; }
        public float Proccessors { get; set; }
    }
}
