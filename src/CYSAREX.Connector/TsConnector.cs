/*
 * Brings the connector service up and down. The constructor sets process-wide values (version, TLS
 * protocols, languages) and writes the language settings back. Start opens the firewall for this
 * executable, resets Windows time and resyncs it, picks the first free TCP port above 15356 for
 * the web server, applies fixes, loads the settings managers and starts every background task.
 * Stop disposes the connection, timing point and device managers, then stops the same tasks.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Fixes;
using CYSAREX.Connector.Langs;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.CsvConfiguration;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.LangConfiguration;
using CYSAREX.Connector.Providers.Managers.RacetecConfiguration;
using CYSAREX.Connector.Providers.Managers.SocketConfiguration;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration;
using CYSAREX.Connector.Tasks;
using CYSAREX.Connector.Tasks.Connectivity;
using CYSAREX.Connector.Tasks.Discovery;
using CYSAREX.Connector.Tasks.Display;
using CYSAREX.Connector.Tasks.Exporter;
using CYSAREX.Connector.Tasks.LocalConnections;
using CYSAREX.Connector.Tasks.Performance;
using CYSAREX.Connector.Tasks.Receivers;
using CYSAREX.Connector.Tasks.TsCloud;
using CYSAREX.Connector.WebServer;
using CYSAREX.Logger.Core.Log4netWrapper;
using CYSAREX.Utils.Command;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector
{
    public class TsConnector : ITsConnector
    {
        public TsConnector()
        {
            TsConnectorParameters.Version = TsConnectorVersion.Version;

            // SecurityProtocol is process-wide, so every later HTTPS request in this process is
            // limited to TLS 1.1 and 1.2.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Multilang
            MultilangHelper.AddSupportedLanguage(new Spanish());
            MultilangHelper.AddSupportedLanguage(new English());
            MultilangHelper.AddSupportedLanguage(new French());
            MultilangHelper.AddSupportedLanguage(new Portuguese());
            MultilangHelper.AddSupportedLanguage(new Polish());
            MultilangHelper.AddSupportedLanguage(new Russian());

            // Init Configuration Values
            var langConfiguration = LangConfigurationManagerFactory
                .GetManager().GetConfiguration();
            // Writes back, unchanged, the language configuration just read through the same
            // manager.
            LangConfigurationManagerFactory.GetManager().SetConfiguration(langConfiguration);
            DeviceBannedManagerFactory.GetManager().CureIgnored();
        }

        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(TsConnector));

        /// <summary>
        /// A port counts as taken only if some active TCP listener on any local address uses it;
        /// established connections and UDP are not checked.
        /// </summary>
        private static bool CheckAvailableServerPort(int port)
        {
            Logger.InfoFormat("Checking Port {0}", port);
            // Evaluate the current system tcp listeners. This is the same information provided
            // by the netstat command line application, just in .Net strongly-typed object
            // form.  We will look through the list, and if the port we would like to use
            // is occupied, isAvailable will be false.
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpListeners();
            // All returns true for an empty listener list, so with no listeners every port is
            // reported available.
            bool isAvailable =
                tcpConnInfoArray.All(endpoint => endpoint.Port != port);
            Logger.InfoFormat("Port {0} available = {1}", port, isAvailable);
            return isAvailable;
        }

        /// <summary>
        /// Increments before the first check, so the first port tried is 15357; if 15357 and 15358
        /// have listeners, 15359 is returned. There is no upper limit, and the search climbs until
        /// a port passes.
        /// </summary>
        private static int TestPort()
        {
            var port = 15356;
            do
            {
                port++;
            } while (!CheckAvailableServerPort(port));
            return port;
        }

        #region Start/Stop

        /// <summary>
        /// Every step runs in sequence on the caller's thread: the port is chosen before the web
        /// server launches, fixes and settings load before any task starts, and the prepare-confirm
        /// event is raised only after every task's Start has returned.
        /// </summary>
        public void Start()
        {
            Logger.Debug("========================================");
            Logger.DebugFormat("\t TSConnector {0}", TsConnectorVersion.Version);
            Logger.Debug("========================================");

            // Adds this executable's full path as an allowed program through the legacy netsh
            // firewall command, under a name that includes the version.
            CommandHelper.ExecWithOutput("netsh firewall add allowedprogram \"" + Process.GetCurrentProcess().MainModule.FileName + "\" \"TSConnector " + TsConnectorVersion.Version + "\" ENABLE");

            // Date and time sync
            CommandHelper.ExecWithOutput("net stop w32time");
            // With the time service stopped, these steps turn off its debug log, unregister and
            // re-register it, and make it run in its own process before the peers are set.
            CommandHelper.ExecWithOutput("w32tm /debug /disable");
            CommandHelper.ExecWithOutput("w32tm /unregister");
            CommandHelper.ExecWithOutput("w32tm /register");
            CommandHelper.ExecWithOutput("sc config w32time type= own");
            // Uses the four listed peers as a manual source, marks this machine as reliable and
            // applies the change. The service is then started and forced to resync.
            CommandHelper.ExecWithOutput("w32tm /config /syncfromflags:manual /manualpeerlist:\"0.pool.ntp.org,1.pool.ntp.org,2.pool.ntp.org,3.pool.ntp.org\" /reliable:yes /update");
            CommandHelper.ExecWithOutput("net start w32time");
            CommandHelper.ExecWithOutput("w32tm /resync");

            // Search and asign available WebServer Port
            TsConnectorParameters.Port = TestPort();

            // Web server
            new WebServerLauncher().Start();

            // Fixes
            AppliedFixesHandler.ApplyFixes();

            // Init Configuration Values
            RacetecConfigurationManagerFactory
                .GetManager().GetConfiguration();
            // As with the call above, each result is discarded. These loads run after ApplyFixes
            // and before any task starts.
            CsvConfigurationManagerFactory
                .GetManager().GetConfiguration();
            ZenvovikConfigurationManagerFactory
                .GetManager().GetConfiguration();
            LangConfigurationManagerFactory
                .GetManager().GetConfiguration();
            SocketConfigurationManagerFactory
                .GetManager().GetConfiguration();

            // Init tasks
            BaseTaskFactory<ConnectivityTask>.GetTask().Start();
            BaseTaskFactory<ExporterTask>.GetTask().Start();
            BaseTaskFactory<ReceiversTask>.GetTask().Start();
            BaseTaskFactory<DisplayTask>.GetTask().Start();
            BaseTaskFactory<DiscoveryTask>.GetTask().Start();
            BaseTaskFactory<TsCloudTask>.GetTask().Start();
            BaseTaskFactory<LocalConnectionsTask>.GetTask().Start();

            // Only started when metrics are enabled, but Stop stops it either way.
            if (TsConnectorParameters.PerformanceMetricsEnabled) BaseTaskFactory<PerformanceTask>.GetTask().Start();

            AppEvents.RaisePrepareConfirm();
        }

        /// <summary>
        /// The managers are disposed first, while the tasks are still running, and the tasks are
        /// stopped afterwards.
        /// </summary>
        public void Stop()
        {
            ConnectionManagerFactory.GetManager().Dispose();
            TimingPointManagerFactory.GetManager().Dispose();
            DeviceManagerFactory.GetManager().Dispose();

            BaseTaskFactory<ConnectivityTask>.GetTask().Stop();
            BaseTaskFactory<ExporterTask>.GetTask().Stop();
            BaseTaskFactory<ReceiversTask>.GetTask().Stop();
            BaseTaskFactory<DisplayTask>.GetTask().Stop();
            BaseTaskFactory<DiscoveryTask>.GetTask().Stop();
            BaseTaskFactory<TsCloudTask>.GetTask().Stop();
            BaseTaskFactory<LocalConnectionsTask>.GetTask().Stop();
            // Stopped unconditionally, even when Start skipped it because metrics were disabled.
            BaseTaskFactory<PerformanceTask>.GetTask().Stop();
        }

        #endregion
    }
}
