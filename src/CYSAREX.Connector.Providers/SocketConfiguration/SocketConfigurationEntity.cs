/*
 * Socket settings: a port number and two boolean options, saved as XML.
 */
namespace CYSAREX.Connector.Providers.SocketConfiguration
{
    public class SocketConfigurationEntity
    {
        public int SocketPort { get; set; }
        public bool SocketFilterTypeTwo { get; set; }
        public bool SocketExportAlphanumericChips { get; set; }
    }
}
