/*
 * Supplies PerformanceTask instances through the shared BaseTaskFactory base.
 */
namespace CYSAREX.Connector.Tasks.Performance
{
    public class PerformanceTaskFactory : BaseTaskFactory<PerformanceTask>
    {
    }
}
