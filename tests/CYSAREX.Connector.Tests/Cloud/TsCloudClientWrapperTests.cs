/*
 * The cloud wrapper, run from its handler, against the cloud stand-in (stubs/cloud) at the
 * telrinex.server.url.connector setting: login and races, a refused login, and a connection that
 * raises the status and a page of reads the stand-in was given.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.RemoteSession;
using CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration;
using CYSAREX.Connector.Providers.ZenvovikConfiguration;
using CYSAREX.Connector.TsCloudClient.v1;
using CYSAREX.Connector.Wrappers.TsCloudClient;
using Xunit;

namespace CYSAREX.Connector.Tests.Cloud
{
    public class TsCloudClientWrapperTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

        /// <summary>
        /// The configuration file is loaded on its first read, unsynchronized with a write: a
        /// wrapper's login loop reading it first while a test writes it would keep an empty user.
        /// It is read here, before any wrapper exists.
        /// </summary>
        static TsCloudClientWrapperTests()
        {
            ZenvovikConfigurationManagerFactory.GetManager().GetConfiguration();
        }

        [Fact]
        public void LogsInAndListsTheRacesOfItsEnterprise()
        {
            var handler = new TsCloudClientWrapperHandler();

            var login = handler.DoLogin(new LoginEntry { Email = "timer@demo.example", Pass = "secret" });
            var races = handler.GetRaces(login.Enterprise);

            Assert.Equal("demo.example", login.Enterprise);
            Assert.Contains(races, x => x.IdRace == "DEMO-10K" && x.NumAtletas == 850);
        }

        [Fact]
        public void RefusedLoginThrowsWithItsStatusCode()
        {
            var handler = new TsCloudClientWrapperHandler();

            var e = Assert.ThrowsAny<Exception>(() => handler.DoLogin(new LoginEntry { Email = "timer@demo.example", Pass = "" }));

            Assert.Equal("401", Assert.IsType<SwaggerException>(e.InnerException).StatusCode);
        }

        [Fact]
        public async Task ConnectsAndRaisesTheStatusAndReadsOfItsRace()
        {
            var uniqueId = Guid.NewGuid();
            Control($"device DEMO-HALF {uniqueId} Reader-{uniqueId:N} 1 Finish tempCpu=41");
            var status = new TaskCompletionSource<DeviceStatusItem>();
            var reads = new TaskCompletionSource<TagReadItem>();
            EventHandler<TsCloudEvents.StatusReceivedArguments> onStatus = (s, e) =>
            {
                var item = e.Result.FirstOrDefault(x => x.DeviceInfo.UniqueId == uniqueId);
                if (item != null) status.TrySetResult(item);
            };
            EventHandler<TsCloudEvents.TagReadsReceivedArguments> onReads = (s, e) =>
            {
                var item = e.Result.FirstOrDefault(x => x.DeviceInfo.UniqueId == uniqueId);
                if (item != null) reads.TrySetResult(item);
            };
            TsCloudEvents.OnStatusReceived += onStatus;
            TsCloudEvents.OnTagReadsReceived += onReads;

            // As the remote wrapper logs in, lists the races and connects.
            var handler = new TsCloudClientWrapperHandler();
            var login = handler.DoLogin(new LoginEntry { Email = "timer@demo.example", Pass = "secret" });
            ZenvovikConfigurationManagerFactory.GetManager().SetConfiguration(new ZenvovikConfigurationEntity { SmUser = "timer@demo.example", SmPass = "secret" });
            var session = RemoteSessionManagerFactory.GetManager();
            session.UpdateRacesInfo(handler.GetRaces(login.Enterprise).Select(x => new Models.RaceInfo(x.IdRace, x.Name, x.Date ?? DateTime.MinValue, x.NumAtletas ?? 0)).ToList());
            session.UpdateRaceInfo("DEMO-HALF");
            var connection = new ConnectionEntity(handler, entity => entity.Handler.Start());
            ConnectionManagerFactory.GetManager().AddConnection(connection);
            try
            {
                Assert.True(SpinWait.SpinUntil(() => handler.IsAuthenticated, Wait));
                Control($"read DEMO-HALF {uniqueId} CHIP-A CHIP-B");

                var both = Task.WhenAll(status.Task, reads.Task);
                Assert.Same(both, await Task.WhenAny(both, Task.Delay(Wait)));
                var device = await status.Task;
                var page = await reads.Task;

                Assert.Equal("Finish", device.TimingPoint);
                Assert.Equal(DeviceInfoTsModelType._1, device.DeviceInfo.Type);
                Assert.Contains("41", device.DeviceStatus.Status["tempCpu"].StatusValue);
                Assert.Equal(new[] { "CHIP-A", "CHIP-B" }, page.TagReadList.Select(x => x.TagRead.Chip));
                Assert.Equal("DEMO-HALF", page.TagReadList[0].TagRead.RaceCode);
                Assert.True(handler.IsConnected);
            }
            finally
            {
                session.UpdateRaceInfo(string.Empty);
                ConnectionManagerFactory.GetManager().RemoveConnection(connection.Id);
                TsCloudEvents.OnStatusReceived -= onStatus;
                TsCloudEvents.OnTagReadsReceived -= onReads;
            }
        }

        /// <summary>
        /// Gives the stand-in devices and reads through its control path.
        /// </summary>
        private static void Control(string line)
        {
            using (var client = new HttpClient())
            {
                client.PostAsync(TsConnectorParameters.TsCloudUri + "/control", new StringContent(line)).Result.EnsureSuccessStatusCode();
            }
        }
    }
}
