/*
 * Topic variant for publishing within this assembly. The new modifier hides the protected Publish
 * of BaseTopic behind an internal method that forwards to it, so assembly code can send messages.
 */
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;

namespace CYSAREX.Azure.ServiceBus.Topics
{
    class BaseTopicPublisher : BaseTopic
    {
        internal BaseTopicPublisher(TopicDescription topicDescription, TopicFilter filter = null)
            : base(topicDescription, filter)
        {
        }

        internal new Task<BrokeredMessage> Publish(BrokeredMessage message)
        {
            return base.Publish(message);
        }
    }
}
