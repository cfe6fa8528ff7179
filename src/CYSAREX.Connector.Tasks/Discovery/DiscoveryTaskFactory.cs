/*
 * Supplies DiscoveryTask instances through the shared BaseTaskFactory base.
 */
using CYSAREX.Connector.Parameters;

namespace CYSAREX.Connector.Tasks.Discovery
{
    public class DiscoveryTaskFactory : BaseTaskFactory<DiscoveryTask>
    {
    }
}
