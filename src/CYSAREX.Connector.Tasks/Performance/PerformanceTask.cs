/*
 * Logs a JSON snapshot of PerformanceCounters.Check() at info level every 10000 interval units,
 * and catches and logs any failure so that no exception leaves the periodic callback.
 */
using System;
using Newtonsoft.Json;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Wrappers.Performance;

namespace CYSAREX.Connector.Tasks.Performance
{
    public class PerformanceTask : BaseIntervaledTask<PerformanceTask>, ITask
    {
        public void Start()
        {
            StartIntervals(10000, () =>
            {
                try
                {
                    Logger.Info($"Perfomance Metrics: [{JsonConvert.SerializeObject(PerformanceCounters.Check())}]");
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            });
        }
    }
}
