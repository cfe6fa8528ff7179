/*
 * The started connector's background tasks: discovery (UDP 8888), which goes on after an empty
 * datagram, display updates held back while unchanged and the reset on a quit request, and
 * connectivity from a ping to ping.servers.
 * .ci/run gives this machine the address 198.51.100.7 on lo: discovery accepts only an address
 * that answers a ping and is not loopback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Providers.Managers.Connectivity;
using CYSAREX.Connector.Providers.Managers.Discovery;
using CYSAREX.DiscoveryEngine;
using Xunit;

namespace CYSAREX.Connector.Tests.Connector
{
    /// <summary>
    /// Shares ConnectorFixture with the other classes in this collection: one started connector,
    /// used by one test at a time.
    /// </summary>
    [Collection("Connector")]
    public class BackgroundTasksTests
    {
        private const string LocalAddress = "198.51.100.7";
        private readonly HttpClient _http;

        public BackgroundTasksTests(ConnectorFixture connector)
        {
            _http = connector.Http;
        }

        [Fact]
        public void DiscoveryDatagramIsAddedShownAndExpired()
        {
            var id = Guid.NewGuid().ToString();
            var display = Listen(() =>
            {
                // Sends the discovery info to the given address. The AddressList names that same
                // address, so discovery can accept it.
                new DiscoverySender().SendInfo(new DiscoveryInfo { TsName = "Reader", TsUniqueId = id, TimingPoint = "Start", AddressList = { LocalAddress } },
                    new List<IPAddress> { IPAddress.Parse(LocalAddress) });
                // The wait runs inside the action, so updates are collected from before the send
                // until 2 s after the entry appears.
                ConnectorFixture.WaitUntil(() => DiscoveryManagerFactory.GetManager().GetDiscoveries().Any(x => x.TsUniqueId == id), "not discovered");
            }, 2);

            var discovery = DiscoveryManagerFactory.GetManager().GetDiscoveries().Single(x => x.TsUniqueId == id);
            Assert.Equal(new[] { LocalAddress }, discovery.AddressList);
            // At least one display update collected must have content type 61 and name the new
            // entry's id.
            Assert.Contains(display, x => x.Contains("\"ContentType\":61") && x.Contains(id));

            // A fresh entry survives a check with a 30000 limit and is dropped by one with 0.
            DiscoveryManagerFactory.GetManager().CheckExpires(30000);
            Assert.Contains(DiscoveryManagerFactory.GetManager().GetDiscoveries(), x => x.TsUniqueId == id);
            DiscoveryManagerFactory.GetManager().CheckExpires(0);
            Assert.DoesNotContain(DiscoveryManagerFactory.GetManager().GetDiscoveries(), x => x.TsUniqueId == id);
        }

        [Fact]
        public void DiscoveryGoesOnListeningAfterAnEmptyDatagram()
        {
            // An empty datagram goes to the discovery port first. A normal one sent after it must
            // still be discovered, or the wait below times out.
            using (var udp = new UdpClient())
                udp.Send(new byte[0], 0, new IPEndPoint(IPAddress.Parse(LocalAddress), 8888));
            var id = Guid.NewGuid().ToString();
            new DiscoverySender().SendInfo(new DiscoveryInfo { TsName = "Reader", TsUniqueId = id, TimingPoint = "Start", AddressList = { LocalAddress } },
                new List<IPAddress> { IPAddress.Parse(LocalAddress) });
            ConnectorFixture.WaitUntil(() => DiscoveryManagerFactory.GetManager().GetDiscoveries().Any(x => x.TsUniqueId == id), "not discovered");
        }

        [Fact]
        public void DisplayHoldsBackUnchangedContentAndSendsChanges()
        {
            // The first 6 hex digits keep the name unique, so the update naming it can only come
            // from this test.
            var name = "Display " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var display = Listen(() =>
                _http.PostAsync("api/internalsv1/timingpoint/create", new FormUrlEncodedContent(new Dictionary<string, string> { ["name"] = name })).Wait(), 3);

            // Over 3 s of listening, updates of content type 76 may appear at most once.
            Assert.True(display.Count(x => x.Contains("\"ContentType\":76")) <= 1, "unchanged waves sent again");
            Assert.Contains(display, x => x.Contains("\"ContentType\":11") && x.Contains(name));
        }

        [Fact]
        public void QuitRequestSendsTheOnQuitRequestMessage()
        {
            // With 0 seconds of listening, the message counts only if it is pushed before the
            // handler is removed right after RaiseQuitRequest returns.
            var display = Listen(AppEvents.RaiseQuitRequest, 0);

            Assert.Contains(display, x => x.Contains("\"ContentType\":81,\"Content\":\"\""));
        }

        [Fact]
        public void ConnectivityFollowsThePingOfPingServers()
        {
            // Waits up to 20 s for the internet state to turn true.
            ConnectorFixture.WaitUntil(() => ConnectivityManagerFactory.GetManager().GetInternetState(), "127.0.0.1 did not answer");
        }

        /// <summary>
        /// The display updates pushed while the action runs and for some seconds after it.
        /// </summary>
        private static List<string> Listen(Action action, int seconds)
        {
            // A concurrent queue, because the event can be raised from the connector's background
            // tasks while the test thread sleeps.
            var updates = new ConcurrentQueue<string>();
            EventHandler<string> onUpdate = (s, script) => updates.Enqueue(script);
            AppEvents.OnDisplayUpdate += onUpdate;
            try
            {
                action();
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
            finally
            {
                // Removed in finally, so a failing action does not leave the handler on the shared
                // event for later tests.
                AppEvents.OnDisplayUpdate -= onUpdate;
            }
            return updates.ToList();
        }
    }
}
