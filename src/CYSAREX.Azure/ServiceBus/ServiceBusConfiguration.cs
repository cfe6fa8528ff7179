/*
 * Holds one process-wide Service Bus connection string. Configure must run before any topic is
 * created, since topic clients and the default namespace manager read this value.
 */
namespace CYSAREX.Azure.ServiceBus
{
    public class ServiceBusConfiguration
    {
        public static string ServiceBusConnectionString { get; private set; }

        public static void Configure(string serviceBusConnectionString)
        {
            ServiceBusConnectionString = serviceBusConnectionString;
        }
    }
}
