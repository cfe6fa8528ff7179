/*
 * The cloud jobs of the started connector through its remote and point routes, against the cloud
 * stand-in (stubs/cloud, --environment test) and Azurite: login and races, a connected race whose
 * devices and reads reach the connector and the CSV exporter, sync, rewind through Azure Table
 * storage, remove and undo, disconnect, and the mistakes the code checks. Each test gives the
 * stand-in a device of its own and ends disconnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration;
using CYSAREX.Connector.Providers.ZenvovikConfiguration;
using CYSAREX.Connector.Wrappers.TsCloudClient;
using Newtonsoft.Json.Linq;
using Xunit;
using TimingPointType = CYSAREX.Connector.Providers.TimingPoint.TimingPointEntity.TimingPointType;

namespace CYSAREX.Connector.Tests.Connector
{
    [Collection("Connector")]
    public class RemoteTests : IDisposable
    {
        private readonly HttpClient _http;
        private readonly Guid _uniqueId = Guid.NewGuid();
        private readonly string _point = "Finish-" + Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// The configuration file is loaded on its first read, unsynchronized with a write: a
        /// wrapper's login loop reading it first while a login writes it would keep an empty user.
        /// It is read here, before any test logs in.
        /// </summary>
        static RemoteTests()
        {
            ZenvovikConfigurationManagerFactory.GetManager().GetConfiguration();
        }

        public RemoteTests(ConnectorFixture connector)
        {
            _http = connector.Http;
        }

        public void Dispose()
        {
            Post("api/internalsv1/remote/disconnect");
        }

        [Fact]
        public void LoginSavesTheUserAndListsTheRacesOfItsEnterprise()
        {
            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/remote/login", "email", "timer@demo.example", "password", "secret").StatusCode);

            Assert.Equal("timer@demo.example", (string)JObject.Parse(_http.GetStringAsync("api/internalsv1/remote/Config").Result)["SmUser"]);
            var races = JObject.Parse(_http.GetStringAsync("api/internalsv1/remote/races").Result)["data"];
            Assert.Contains(races, x => (string)x["idRace"] == "DEMO-10K" && (int)x["numAtletas"] == 850);
        }

        [Fact]
        public void LoginWithAnEmptyPasswordIsRefused()
        {
            Assert.Equal(HttpStatusCode.BadRequest, Post("api/internalsv1/remote/login", "email", "timer@demo.example", "password", "").StatusCode);
        }

        [Fact]
        public void ConnectWithoutLoginDoesNotSignInUntilLoginAndConnectAgain()
        {
            ZenvovikConfigurationManagerFactory.GetManager().SetConfiguration(new ZenvovikConfigurationEntity());
            Control($"device DEMO-HALF {_uniqueId} Reader-{_uniqueId:N} 1 {_point}");

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/remote/connect", "race", "DEMO-HALF").StatusCode);

            Thread.Sleep(2500);
            var first = TsCloudClientWrapperFactory.GetWrapper();
            Assert.False(first.IsAuthenticated);
            Assert.Null(Device());

            // The first wrapper's login loop ends with the disconnect; left running, it would sign
            // in and complete the handshake of its removed connection, which ends the program.
            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/remote/disconnect").StatusCode);
            Connect();
            Thread.Sleep(2500);
            Assert.Equal(HttpStatusCode.OK, _http.GetAsync("api/internalsv1/remote/Config").Result.StatusCode);
            Assert.True(TsCloudClientWrapperFactory.GetWrapper().IsAuthenticated);
            Assert.False(first.IsAuthenticated);
        }

        [Fact]
        public void ConnectedRaceBringsItsDevicesAndReadsToTheExporters()
        {
            var folder = Path.Combine(Path.GetTempPath(), "remote-tests-" + _uniqueId.ToString("N"));
            Post("api/internalsv1/csv/Config", "CsvFolder", folder, "CsvFileName", "reads.csv", "CsvDelimiter", ";");
            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/csv/Open").StatusCode);
            try
            {
                var device = Connect("tempCpu=41");
                Control($"read DEMO-HALF {_uniqueId} CHIP-A CHIP-B");

                Assert.True(device.IsRemote);
                Assert.Equal(TimingPointType.Zenvovik, device.CurrentTimingPointInfo.Type);
                // The status handler makes the device first and gives it its sensors after.
                ConnectorFixture.WaitUntil(() => device.DeviceStatusInfo.Temperatures.ContainsKey("cpu"), "sensors received");
                Assert.Equal(41, device.DeviceStatusInfo.Temperatures["cpu"].Level);
                ConnectorFixture.WaitUntil(() => device.TagReadStatsInfo.ContadorLecturas == 2, "reads counted");
                ConnectorFixture.WaitUntil(() => ReadShared(Path.Combine(folder, "reads.csv")).Contains("CHIP-B;"), "reads exported");
            }
            finally
            {
                Post("api/internalsv1/csv/Close");
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SyncMarksTheCloudDeviceSynced()
        {
            var device = Connect();
            Assert.False(device.IsSync);

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/point/sync", "id", device.Id.ToString()).StatusCode);

            ConnectorFixture.WaitUntil(() => device.IsSync, "device synced");
        }

        [Fact]
        public void RewindReadsTheCloudDeviceBackFromTableStorage()
        {
            var device = Connect();
            Control($"read DEMO-HALF {_uniqueId} CHIP-C CHIP-D");

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/point/rewind", "id", device.Id.ToString(), "Offset", "0",
                "SelectedTimingPointId", device.TimingPointId.ToString(), "From", DateTime.Now.AddMinutes(-5).ToString("s")).StatusCode);

            ConnectorFixture.WaitUntil(() => device.IsRewindEnd, "rewind ended");
            Assert.True(device.IsRewindOk);
            Assert.Equal("2/2", device.RewindCount);
        }

        [Fact]
        public void RemovedCloudDeviceStaysAwayUntilUndone()
        {
            var device = Connect();

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/point/remove", "id", device.Id.ToString()).StatusCode);
            var ban = DeviceBannedManagerFactory.GetManager().GetIgnored().Single(x => x.UniqueId == _uniqueId);
            Thread.Sleep(2500);
            Assert.Null(Device());

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/point/undoremove", "id", ban.BanId.ToString()).StatusCode);
            ConnectorFixture.WaitUntil(() => Device() != null, "device back");
        }

        [Fact]
        public void DisconnectRemovesCloudDevicesTheirConnectionAndPoints()
        {
            Connect();

            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/remote/disconnect").StatusCode);

            Assert.Null(Device());
            Assert.Empty(ConnectionManagerFactory.GetManager().GetConnectionsByFilter(x => x.IsRemote).ToList());
            Assert.Empty(TimingPointManagerFactory.GetManager().GetTimingPointsByFilter(x => x.Type == TimingPointType.Zenvovik).ToList());
        }

        /// <summary>
        /// Logs in, gives the stand-in this test's device in DEMO-HALF with the sensor values given
        /// and connects to the race; returns the device once the connector has made it.
        /// </summary>
        private DeviceEntity Connect(params string[] sensors)
        {
            Control($"device DEMO-HALF {_uniqueId} Reader-{_uniqueId:N} 1 {_point} {string.Join(" ", sensors)}");
            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/remote/login", "email", "timer@demo.example", "password", "secret").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Post("api/internalsv1/remote/connect", "race", "DEMO-HALF").StatusCode);
            ConnectorFixture.WaitUntil(() => Device() != null, "cloud device");
            return Device();
        }

        private DeviceEntity Device()
        {
            return DeviceManagerFactory.GetManager().GetDeviceByFilter(x => x.DeviceInfo?.UniqueId == _uniqueId).ToList().FirstOrDefault();
        }

        private static string ReadShared(string path)
        {
            if (!File.Exists(path)) return string.Empty;
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        private HttpResponseMessage Post(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (var i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            return _http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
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
