/*
 * Creates a namespace manager for administering topics and subscriptions. A null or empty argument
 * falls back to the connection string set through ServiceBusConfiguration.
 */
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;

namespace CYSAREX.Azure.ServiceBus
{
    public static class ServiceBusManager
    {
        public static NamespaceManager GetServiceBusManager(string connectionString = null)
        {
            return NamespaceManager.CreateFromConnectionString(string.IsNullOrEmpty(connectionString) ? ServiceBusConfiguration.ServiceBusConnectionString : connectionString);
        }
    }
}
