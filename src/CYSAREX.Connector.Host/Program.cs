/*
 * The program's start: configures log4net to the console, sets the update engine, subscribes this
 * host to the app events (prepare confirm prints the dashboard URL, display updates print the
 * pushed script as this host's display, quit confirm stops the connector and exits), then starts
 * the connector, checks once for an update and waits. Ctrl+C is this host's quit request: the
 * display is told, then the same quit path runs.
 */
using System;
using System.Threading;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Wrappers.UpdateEngine;
using CYSAREX.Logger.Core.Log4netWrapper;
using log4net.Config;

namespace CYSAREX.Connector.Host
{
    public static class Program
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(Program));
        private static readonly ManualResetEvent QuitConfirmed = new ManualResetEvent(false);

        public static int Main(string[] args)
        {
            BasicConfigurator.Configure();
            UpdateEngineWrapperFactory.SetWrapper(new UpdateEngineWrapper());

            AppEvents.OnPrepareConfirm += (sender, e) =>
                Console.WriteLine($"Dashboard: http://localhost:{TsConnectorParameters.Port}/");
            AppEvents.OnDisplayUpdate += (sender, script) => Console.WriteLine("Display: " + script);
            AppEvents.OnQuitConfirm += (sender, e) => QuitConfirmed.Set();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                AppEvents.RaiseQuitRequest();
                AppEvents.RaiseQuitConfirm();
            };

            TsConnectorFactory.GetInstance().Start();
            try
            {
                UpdateEngineWrapperFactory.GetWrapper().CheckForUpdateAvailable();
            }
            catch (Exception e)
            {
                Logger.Error("Update check failed", e);
            }

            QuitConfirmed.WaitOne();
            TsConnectorFactory.GetInstance().Stop();
            Environment.Exit(0);
            return 0;
        }
    }
}
