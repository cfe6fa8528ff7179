/*
 * The update engine as the program's start sets it, against the deploy server stand-in
 * (stubs/deploy, offering version 1.18.11 at connector.deployserver.url): an update is offered
 * only for a newer version, and update/confirm downloads the package with progress and unpacks it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Wrappers.UpdateEngine;
using Xunit;

namespace CYSAREX.Connector.Tests.Connector
{
    /// <summary>
    /// Tests sharing the Connector collection run one at a time against one started connector, so
    /// the static version and the event subscriptions here are not raced by those tests.
    /// </summary>
    [Collection("Connector")]
    public class UpdateTests : IDisposable
    {
        private readonly HttpClient _http;
        /// <summary>
        /// Collects every script raised through the display event; xUnit builds a new instance per
        /// test, so each test starts with an empty queue.
        /// </summary>
        private readonly ConcurrentQueue<string> _display = new ConcurrentQueue<string>();
        /// <summary>
        /// Captured at construction so Dispose can put the version back after a test overwrites it.
        /// </summary>
        private readonly string _version = TsConnectorParameters.Version;

        public UpdateTests(ConnectorFixture connector)
        {
            _http = connector.Http;
            // A new update engine wrapper is installed for each test, and the later GetWrapper
            // calls use it.
            UpdateEngineWrapperFactory.SetWrapper(new UpdateEngineWrapper());
            AppEvents.OnDisplayUpdate += OnDisplayUpdate;
        }

        public void Dispose()
        {
            AppEvents.OnDisplayUpdate -= OnDisplayUpdate;
            TsConnectorParameters.Version = _version;
        }

        [Fact]
        public void UpdateIsOfferedOnlyWhenTheServerHasANewerVersion()
        {
            TsConnectorParameters.Version = "1.18.10";
            UpdateEngineWrapperFactory.GetWrapper().CheckForUpdateAvailable();
            Assert.Single(_display, x => x.Contains("\"ContentType\":31"));

            TsConnectorParameters.Version = "1.18.11";
            UpdateEngineWrapperFactory.GetWrapper().CheckForUpdateAvailable();
            // The same filter must still match exactly one script, so the check at the server's
            // own version raised none of that content type.
            Assert.Single(_display, x => x.Contains("\"ContentType\":31"));
        }

        [Fact]
        public void ConfirmDownloadsThePackageWithProgressAndUnpacksItBesideTheProgram()
        {
            var package = Path.Combine(TsConnectorParameters.BaseFolder, "TSConnector.zip");
            var unpacked = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "README.txt");
            File.Delete(package);
            File.Delete(unpacked);

            Assert.Equal(HttpStatusCode.OK, _http.PostAsync("api/internalsv1/update/confirm", null).Result.StatusCode);

            Assert.Equal(File.ReadAllBytes("../../../../../stubs/deploy/release/TSConnector.zip"), File.ReadAllBytes(package));
            Assert.Contains("version 1.18.11", File.ReadAllText(unpacked));
            // The substring also matches longer numbers that begin with 3, such as 31, 32 and 33,
            // so this keeps every such script in arrival order.
            var messages = _display.Where(x => x.Contains("\"ContentType\":3")).ToList();
            // This needs at least two matching scripts, and the one before the last must carry
            // content 100.
            Assert.Contains("\"ContentType\":32,\"Content\":100", messages[messages.Count - 2]);
            Assert.Contains("\"ContentType\":33", messages.Last());
        }

        private void OnDisplayUpdate(object sender, string script) => _display.Enqueue(script);
    }
}
