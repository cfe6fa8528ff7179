/*
 * Records which outputs this session uses and their names. Every setter is internal except
 * CronometrarUse, which any caller can set. SocketPort is a string here, not an int as in the
 * socket settings.
 */
namespace CYSAREX.Connector.Providers.UserSession
{
    public class UserSessionEntity
    {
        public bool RacetecUse { get; internal set; }
        public string RacetecName { get; internal set; }

        public bool CsvUse { get; internal set; }
        public string CsvFileName { get; internal set; }
            
        public bool SocketUse { get; internal set; }
        public string SocketPort { get; internal set; }

        public bool CronometrarUse { get; set; }
        public string CronometrarName { get; internal set; }
    }
}
