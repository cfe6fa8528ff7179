/*
 * Supplies ReceiversTask instances through the shared BaseTaskFactory base.
 */
namespace CYSAREX.Connector.Tasks.Receivers
{
    public class ReceiversTaskFactory : BaseTaskFactory<ReceiversTask>
    {
    }
}
