/*
 * Contract for a message topic subscription: subscribe an async handler, optionally in
 * receive-and-delete mode, unsubscribe, and clear, measure or remove the topic.
 */
using Microsoft.ServiceBus.Messaging;
using System;
using System.Threading.Tasks;

namespace CYSAREX.Azure.ServiceBus.Topics
{
    public interface ITopic
    {
        Task Clear();
        Task<int> CurrentLength();
        string GetSubscriptionName();
        Task Remove();
        Task Subscribe(Func<BrokeredMessage, Task> onMessageAction, bool receiveAndDelete = false);
        Task UnSubscribe();
    }
}
