/*
 * Supplies DisplayTask instances through the shared BaseTaskFactory base, adding no members.
 */
using CYSAREX.Connector.Helpers.Json;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Providers.Connection;

namespace CYSAREX.Connector.Tasks.Display
{
    public class DisplayTaskFactory : BaseTaskFactory<DisplayTask>
    {
    }
}
