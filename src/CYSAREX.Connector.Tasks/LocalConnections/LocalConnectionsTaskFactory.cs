/*
 * Supplies the shared LocalConnectionsTask instance through the generic task factory.
 */
namespace CYSAREX.Connector.Tasks.LocalConnections
{
    public class LocalConnectionsTaskFactory : BaseTaskFactory<LocalConnectionsTask>
    {
    }
}
