/*
 * Starts the self-hosted OWIN server with Startup on the configured port for any host name,
 * reserving the URL with HTTP.sys first. The handle returned by WebApp.Start is kept in Server,
 * and disposing it would stop the host.
 */
using System;
using System.Collections.Generic;
using Microsoft.Owin.Hosting;

using CYSAREX.Connector.Parameters;
using CYSAREX.Logger.Core.Log4netWrapper;
using CYSAREX.Utils.Command;

namespace CYSAREX.Connector.WebServer
{
    public class WebServerLauncher
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(WebServerLauncher));

        private IDisposable Server { get; set; }

        public void Start()
        {
            Logger.Debug("OwinServer Run");
            StartOptions options = new StartOptions();

            List<string> urls = new List<string>
            {
                string.Format("http://+:{0}/", TsConnectorParameters.Port),
            };

            urls.ForEach((host) =>
            {
                Logger.DebugFormat("\t Options.Url.Add -> {0}", host);
                AddUrlAcl(host);
                options.Urls.Add(host);
            });

            try
            {
                // A failed start is logged and rethrown, so the caller sees the original
                // exception.
                Server = WebApp.Start<Startup>(options);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                GC.Collect();
                throw;
            }
        }

        private static void AddUrlAcl(string url)
        {
            // Any existing reservation is deleted first because netsh will not add a URL that is
            // already reserved; the add is then tried under two account names.
            CommandHelper.Exec("netsh http delete urlacl url=" + url, 0);
            CommandHelper.Exec("netsh http add urlacl url=" + url + " listen=yes user=Todos", 0);
            CommandHelper.Exec("netsh http add urlacl url=" + url + " listen=yes user=Everyone", 0);
        }
    }
}
