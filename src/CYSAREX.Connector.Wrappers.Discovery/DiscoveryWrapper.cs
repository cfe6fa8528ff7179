/*
 * Builds a DiscoveryReceiver on port 8888 whose callbacks pass each non-null announcement to the
 * manager returned by DiscoveryManagerFactory and route receiver errors, with their message, to
 * this class's logger.
 */
using CYSAREX.Connector.Providers.Managers.Discovery;
using CYSAREX.DiscoveryEngine;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Wrappers.Discovery
{
    public class DiscoveryWrapper : IDiscoveryWrapper
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(DiscoveryWrapper));
        private DiscoveryReceiver _discovery;

        public void Start()
        {
            _discovery = new DiscoveryReceiver(
                8888,
                info =>
                {
                    // Null announcements are skipped rather than added to the manager.
                    if (info != null)
                    {
                        DiscoveryManagerFactory.GetManager().Add(info);
                    }
                },
                (rawString, exception) =>
                {
                    Logger.Error(rawString, exception);
                });
        }
    }
}
