/*
 * In-memory stand-in for the Service Bus client library, used off Windows in place of the
 * WindowsAzure.ServiceBus package. The descriptions name the queue or topic to create.
 */
namespace Microsoft.ServiceBus.Messaging
{
    public class QueueDescription
    {
        public QueueDescription(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }

    public class TopicDescription
    {
        public TopicDescription(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }
}
