/*
 * Supplies the shared TsCloudTask instance through the generic task factory.
 */
namespace CYSAREX.Connector.Tasks.TsCloud
{
    public class TsCloudTaskFactory : BaseTaskFactory<TsCloudTask>
    {
    }
}
