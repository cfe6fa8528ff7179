/*
 * Defines the version string used in startup logs, parameters and the firewall rule.
 */
namespace CYSAREX.Connector
{
    public class TsConnectorVersion
    {
        public const string Version = "1.18.10";
    }
}
