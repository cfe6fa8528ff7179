/*
 * Stores the socket settings as Socket-config.xml in the config folder, loaded on first GetValue.
 */
namespace CYSAREX.Connector.Providers.SocketConfiguration
{
    internal class SocketConfigurationProvider : XmlProvider<SocketConfigurationProvider, SocketConfigurationEntity>
    {
        public SocketConfigurationProvider()
        {
            FileName = "Socket-config.xml";
        }
    }
}
