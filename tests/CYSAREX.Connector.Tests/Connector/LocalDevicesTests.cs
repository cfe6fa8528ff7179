/*
 * Local devices end to end: the started connector is driven through its point routes against the
 * reader stand-ins (firmware on 127.0.0.2:80, TsRex on 127.0.0.3:81), and the reads given to them
 * are followed to the device and timing point counters, the display and the export queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.TagReadToExportQueue;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Connector.Wrappers.TsRexClient;
using CYSAREX.Utils.Multilang;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CYSAREX.Connector.Tests.Connector
{
    [Collection("Connector")]
    public class LocalDevicesTests : IDisposable
    {
        /// <summary>
        /// Command sends to port 80 for Firmware and to port 81 for any other address. Refusing is
        /// served only by the listener test's own TcpListener, and is also the host of the
        /// connection that has no device.
        /// </summary>
        private const string Firmware = "127.0.0.2", TsRex = "127.0.0.3", Refusing = "127.0.0.11";
        private static readonly HttpClient Readers = new HttpClient();
        /// <summary>
        /// The start is random so chips differ between runs, for example 10000000 + 42 * 1000 =
        /// 10042000. It is static, so every test instance draws increasing numbers from it.
        /// </summary>
        private static long _chip = 10000000L + new Random().Next(100000) * 1000L;

        private readonly HttpClient _http;
        /// <summary>
        /// The real manager is taken before the constructor installs the recorder, so that Dispose
        /// can put it back.
        /// </summary>
        private readonly ITagReadToExportQueueManager _exportQueue = TagReadToExportQueueManagerFactory.GetManager();
        private readonly ExportRecorder _exported;
        /// <summary>
        /// Every timing point made through AddTimingPoint is listed here so Dispose can remove it.
        /// </summary>
        private readonly List<TimingPointEntity> _timingPoints = new List<TimingPointEntity>();

        public LocalDevicesTests(ConnectorFixture connector)
        {
            _http = connector.Http;
            _exported = new ExportRecorder(_exportQueue);
            // From here on, every read the connector exports passes through the recorder before it
            // reaches the real queue.
            TagReadToExportQueueManagerFactory.SetManager(_exported);
        }

        public void Dispose()
        {
            // The real queue is restored first, so later tests do not record into this instance's
            // recorder.
            TagReadToExportQueueManagerFactory.SetManager(_exportQueue);
            // The devices are removed before their timing points. ToList takes a snapshot so the
            // removal posts do not run while the device filter is still being enumerated. Cleanup
            // posts are not checked.
            DeviceManagerFactory.GetManager().GetDeviceByFilter(x => _timingPoints.Any(t => x.TimingPointStore.Contains(t.Id))).ToList()
                .ForEach(x => Post("point/remove", "id", x.Id.ToString()));
            _timingPoints.ForEach(x => Post("timingpoint/remove", "guid", x.Id.ToString()));
        }

        [Fact]
        public void ReadsOfBothReadersAreCountedShownAndExported()
        {
            var timingPoint = AddTimingPoint();
            var firmware = AddPoint(Firmware, timingPoint);
            var tsRex = AddPoint(TsRex, timingPoint);
            // Each point is checked for being classified by the reader type behind its address
            // before any read is given.
            Assert.True(firmware.IsLocal && !firmware.IsRemote && firmware.IsTsFirmware);
            Assert.True(tsRex.IsLocal && tsRex.IsTsRex);
            var shown = new ConcurrentQueue<string>();
            EventHandler<string> onDisplay = (s, script) => shown.Enqueue(script);
            AppEvents.OnDisplayUpdate += onDisplay;
            try
            {
                // Firmware gets 2 reads and TsRex gets 3. Both points share one timing point, so
                // the timing point count expected on the display is 5.
                var chips = Read(Firmware, 2).Concat(Read(TsRex, 3)).ToList();

                // Export happens asynchronously after the poll, so the test waits for it before
                // looking up the exported reads.
                ConnectorFixture.WaitUntil(() => chips.All(_exported.Holds), "reads exported");
                Assert.All(chips, x => Assert.Equal(timingPoint.Name, _exported.Find(x).TimingPoint));
                Assert.Equal(2, firmware.TagReadStatsInfo.ContadorLecturas);
                Assert.Equal(3, tsRex.TagReadStatsInfo.ContadorLecturas);
                ConnectorFixture.WaitUntil(() => shown.Any(x => Shows(x, timingPoint.Id, 5)), "timing point count shown");
            }
            finally
            {
                // The events are static, so the handler is taken off in finally to keep it from
                // seeing later tests' updates.
                AppEvents.OnDisplayUpdate -= onDisplay;
            }
        }

        [Fact]
        public void PausedReaderDropsItsReadsUntilPlayed()
        {
            var firmware = AddPoint(Firmware, AddTimingPoint());
            Assert.Equal(HttpStatusCode.OK, Post("point/pause", "id", firmware.Id.ToString()).StatusCode);
            var polled = new ConcurrentQueue<long?>();
            EventHandler<TsFirmwareEvents.TagReadsReceivedArguments> onReads = (s, e) =>
            {
                // The device is compared by reference, so reads polled for other devices are
                // ignored.
                if (e.Device == firmware) e.Result.ForEach(x => polled.Enqueue(x.TagRead?.Chip));
            };
            TsFirmwareEvents.OnTagReadsReceived += onReads;
            var dropped = Read(Firmware, 1).Single();
            try
            {
                // Waiting until the poll has delivered the read shows it was received while the
                // point was paused. Without this wait, play could arrive first and the read would
                // be kept.
                ConnectorFixture.WaitUntil(() => polled.Contains(dropped), "read polled while paused");
            }
            finally
            {
                TsFirmwareEvents.OnTagReadsReceived -= onReads;
            }

            Assert.Equal(HttpStatusCode.OK, Post("point/play", "id", firmware.Id.ToString()).StatusCode);
            var kept = Read(Firmware, 1).Single();

            ConnectorFixture.WaitUntil(() => _exported.Holds(kept), "read after play exported");
            // This read was polled before the kept one was given, yet it never reached the
            // recorder.
            Assert.False(_exported.Holds(dropped));
            // A count of 1 means the paused read was not counted either.
            Assert.Equal(1, firmware.TagReadStatsInfo.ContadorLecturas);
        }

        [Fact]
        public void MovedReaderReadsCarryTheNewTimingPoint()
        {
            var from = AddTimingPoint();
            var to = AddTimingPoint();
            var tsRex = AddPoint(TsRex, from);

            Assert.Equal(HttpStatusCode.OK, Post("point/move", "id", tsRex.Id.ToString(), "srcTimingPointId", from.Id.ToString(), "destTimingPointId", to.Id.ToString()).StatusCode);
            var chip = Read(TsRex, 1).Single();

            ConnectorFixture.WaitUntil(() => _exported.Holds(chip), "read exported");
            Assert.Equal(to.Name, _exported.Find(chip).TimingPoint);
            // The counters live on the timing points, so after the move only the destination
            // counts the read.
            Assert.Equal(1, to.TagReadStatsInfo.ContadorLecturas);
            Assert.Equal(0, from.TagReadStatsInfo.ContadorLecturas);
        }

        [Fact]
        public void SyncReachesFirmwareOverSntpAndTsRexThroughItsStatus()
        {
            var timingPoint = AddTimingPoint();
            var firmware = AddPoint(Firmware, timingPoint);
            ConnectorFixture.WaitUntil(() => firmware.IsSync, "firmware synced at login");
            // LastSync is captured so the wait below needs a strictly later sync, not the one from
            // login.
            var lastSync = firmware.LastSync;

            Assert.Equal(HttpStatusCode.OK, Post("point/sync", "id", firmware.Id.ToString()).StatusCode);
            ConnectorFixture.WaitUntil(() => firmware.LastSync > lastSync, "firmware synced again");

            Command(TsRex, "sync 0");
            try
            {
                var tsRex = AddPoint(TsRex, timingPoint);
                Assert.Equal(HttpStatusCode.OK, Post("point/sync", "id", tsRex.Id.ToString()).StatusCode);
                Assert.False(tsRex.IsSync);
                Command(TsRex, "sync 1");
                ConnectorFixture.WaitUntil(() => tsRex.IsSync, "TsRex synced from its status");
            }
            finally
            {
                Command(TsRex, "sync 0");
            }
        }

        [Fact]
        public void FirmwareThatAsksForTheTimeIsSyncedByASyncForce()
        {
            var firmware = AddPoint(Firmware, AddTimingPoint());
            ConnectorFixture.WaitUntil(() => firmware.IsSync, "firmware synced at login");
            var lastSync = firmware.LastSync;

            Command(Firmware, "syncrequest");

            // The stand-in tells of the request until a sync force arrives.
            var token = (string)JObject.Parse(Readers.GetStringAsync($"http://{Firmware}/api/v1/TsConnectorAccess?systemUser=test").Result)["Token"];
            ConnectorFixture.WaitUntil(() => firmware.LastSync > lastSync && !(bool)JObject.Parse(
                Readers.GetStringAsync($"http://{Firmware}/api/v1/Status?token={token}").Result)["IsTsConnectorSyncRequested"], "firmware synced by a sync force");
        }

        [Fact]
        public void RewindPagesTheReaderUntilItEndsOk()
        {
            var timingPoint = AddTimingPoint();
            var selected = AddTimingPoint();
            var firmware = AddPoint(Firmware, timingPoint);
            var start = DateTime.UtcNow;
            // All 150 reads are given after start, so the rewind window from start to now covers
            // every one of them.
            var chips = Read(Firmware, 150);
            ConnectorFixture.WaitUntil(() => chips.All(_exported.Holds), "live reads exported");

            // From is sent as UTC with milliseconds and a Z suffix, and To in the round-trip
            // format.
            Assert.Equal(HttpStatusCode.OK, Post("point/rewind", "id", firmware.Id.ToString(), "From", start.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"), "To", DateTime.UtcNow.ToString("o"),
                "Offset", "0", "SelectedTimingPointId", selected.Id.ToString()).StatusCode);

            ConnectorFixture.WaitUntil(() => firmware.IsRewindEnd, "rewind ended");
            Assert.True(firmware.IsRewindOk);
            // 150 live reads plus 150 rewound ones make the point's read count 300.
            Assert.Equal(150, firmware.RewindInfo.ContadorLecturasTotal);
            Assert.Equal(300, firmware.TagReadStatsInfo.ContadorLecturas);
            // The sequence comparison also checks order: rewound reads are exported under the
            // selected timing point in the order they were given.
            Assert.Equal(chips, _exported.Reads.Where(x => x.TimingPoint == selected.Name).Select(x => long.Parse(x.Chip)));

            var move = Post("point/move", "id", firmware.Id.ToString(), "srcTimingPointId", timingPoint.Id.ToString(), "destTimingPointId", selected.Id.ToString());
            // A move is rejected while the point is still in rewind, until rewindclose.
            Assert.Equal(HttpStatusCode.BadRequest, move.StatusCode);
            Assert.Equal(MultilangHelper.GetValue("tsconnector.error.movepoint.isrewind"), Message(move));
            // This checks that the rejection carries the rewind message, not a route-not-found
            // text.
            Assert.DoesNotContain("Resource not found", Message(move));

            Assert.Equal(HttpStatusCode.OK, Post("point/rewindclose", "id", firmware.Id.ToString()).StatusCode);
            Assert.False(firmware.IsRewind);
        }

        [Fact]
        public void RemovedReaderIsForgottenAndNoLongerPolled()
        {
            var tsRex = AddPoint(TsRex, AddTimingPoint());

            Assert.Equal(HttpStatusCode.OK, Post("point/remove", "id", tsRex.Id.ToString()).StatusCode);

            // The device and its connection are gone as soon as the route returns.
            Assert.Null(DeviceManagerFactory.GetManager().GetDevice(tsRex.Id));
            Assert.Null(ConnectionManagerFactory.GetManager().GetConnection(tsRex.ConnectionId));
            // The first pause lets any status poll already in flight finish before counting
            // starts. The 1300 ms window after it must then see no status for the removed device.
            Thread.Sleep(700);
            var polls = 0;
            EventHandler<TsRexEvents.StatusReceivedArguments> onStatus = (s, e) => { if (e.Device == tsRex) polls++; };
            TsRexEvents.OnStatusReceived += onStatus;
            Thread.Sleep(1300);
            TsRexEvents.OnStatusReceived -= onStatus;
            Assert.Equal(0, polls);
        }

        [Fact]
        public void AddressNothingAnswersIsRefused()
        {
            // Nothing listens at this address. The timing point is still created and tracked, so
            // Dispose removes it.
            var response = Post("point/create", "ipAddress", "127.0.0.9", "timingPoint", AddTimingPoint().Id.ToString());

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal(MultilangHelper.GetValue("tsconnector.error.host"), Message(response));
        }

        /// <summary>
        /// Both ports are tried: 81 is the TsRex port and 80 the firmware port used by Command.
        /// </summary>
        [Theory]
        [InlineData(81)]
        [InlineData(80)]
        public void ReaderThatRefusesTheLoginIsAskedAgainUntilItsConnectionIsRemoved(int port)
        {
            // A reader that takes each connection and closes it unanswered.
            var listener = new TcpListener(IPAddress.Parse(Refusing), port);
            listener.Start();
            var calls = 0;
            // Stop makes AcceptTcpClient throw, which ends the loop through the empty catch. The
            // counter is incremented with Interlocked because the test thread reads it.
            Task.Run(() => { try { while (true) { listener.AcceptTcpClient().Close(); Interlocked.Increment(ref calls); } } catch (Exception) { } });
            try
            {
                Assert.Equal(HttpStatusCode.OK, Post("point/create", "ipAddress", Refusing, "timingPoint", AddTimingPoint().Id.ToString()).StatusCode);
                // The first call is the port probe, the others are logins.
                ConnectorFixture.WaitUntil(() => calls >= 4, "login asked again");

                var connections = ConnectionManagerFactory.GetManager();
                foreach (var connection in connections.GetConnectionsByFilter(x => x.IsLocal))
                    if (connection.Host == Refusing) connections.RemoveConnection(connection.Id);
                // The short pause lets an attempt already under way land before the count is
                // taken. No call may follow in the next two seconds.
                Thread.Sleep(300);
                var asked = calls;
                Thread.Sleep(2000);
                Assert.Equal(asked, calls);
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// The test has no assertion. It passes as long as raising an authorization for a
        /// connection with no device returns without throwing.
        /// </summary>
        [Fact]
        public void AuthorizationOfAConnectionWithNoDeviceIsTaken()
        {
            var connections = ConnectionManagerFactory.GetManager();
            var connection = new ConnectionEntity(new TsRexClientWrapperHandler(Refusing, Guid.NewGuid()));
            connections.AddConnection(connection);
            try
            {
                TsRexEvents.RaiseAuthorizeReceived(new TsRexEvents.AuthorizeReceivedArguments(new TsRexClient.v1.DeviceInfoTsModel
                    { UniqueId = Guid.NewGuid(), Name = "Reader", Type = TsRexClient.v1.DeviceType._20 }, connection.Id, null));
            }
            finally
            {
                connections.RemoveConnection(connection.Id);
            }
        }

        private TimingPointEntity AddTimingPoint()
        {
            // Eight hex characters of a new Guid keep names apart across tests. The timing point
            // is then looked up by that name.
            var name = "Local " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(HttpStatusCode.OK, Post("timingpoint/create", "name", name).StatusCode);
            var timingPoint = TimingPointManagerFactory.GetManager().GetTimingPoint(name);
            _timingPoints.Add(timingPoint);
            return timingPoint;
        }

        private DeviceEntity AddPoint(string address, TimingPointEntity timingPoint)
        {
            Assert.Equal(HttpStatusCode.OK, Post("point/create", "ipAddress", address, "timingPoint", timingPoint.Id.ToString()).StatusCode);
            DeviceEntity device = null;
            // The device is assigned inside the predicate, so the device found by the last
            // successful check is returned. The address is matched with Contains on IpAddress.
            ConnectorFixture.WaitUntil(() => (device = DeviceManagerFactory.GetManager()
                .GetDeviceByFilter(x => x.TimingPointId == timingPoint.Id && x.IpAddress.Contains(address)).ToList().FirstOrDefault())?.IsConnected == true,
                "reader " + address + " connected");
            return device;
        }

        private static List<long> Read(string address, int count)
        {
            // Each chip is taken with Interlocked.Increment, so count consecutive unused numbers
            // come back in order.
            var chips = Enumerable.Range(0, count).Select(x => Interlocked.Increment(ref _chip)).ToList();
            // Each chip becomes one line, the chip followed by " 1", and all the lines are sent in
            // a single command.
            Command(address, string.Join("\n", chips.Select(x => x + " 1")));
            return chips;
        }

        private static void Command(string address, string lines)
        {
            var url = $"http://{address}:{(address == Firmware ? 80 : 81)}/stub/command";
            Assert.Equal(HttpStatusCode.OK, Readers.PostAsync(url, new StringContent(lines)).Result.StatusCode);
        }

        private HttpResponseMessage Post(string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            // Fields are name/value pairs. An odd count throws on fields[i + 1], and a repeated
            // name keeps its last value.
            for (var i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            return _http.PostAsync("api/internalsv1/" + path, new FormUrlEncodedContent(form)).Result;
        }

        /// <summary>
        /// The connector's error responses are read for their Message property.
        /// </summary>
        private static string Message(HttpResponseMessage response) =>
            (string)JObject.Parse(response.Content.ReadAsStringAsync().Result)["Message"];

        // A display update is the script "var temp = {message};if ...": a timing point list
        // holding this one with this many reads.
        private static bool Shows(string script, Guid timingPointId, int reads)
        {
            // 11 is the length of "var temp = ", so the JSON starts there and ends before ";if". A
            // script without ";if" gives a negative length and Substring throws.
            var message = JObject.Parse(script.Substring(11, script.IndexOf(";if", StringComparison.Ordinal) - 11));
            // A missing or non-array Content yields null, and == true turns that into false.
            return (message["Content"] as JArray)?.OfType<JObject>().Any(x => (string)x["Id"] == timingPointId.ToString()
                && (int?)x["TagReadStatsInfo"]?["ContadorLecturas"] == reads) == true;
        }

        // Passes every read on to the program's export queue and keeps a copy for the test.
        private class ExportRecorder : ITagReadToExportQueueManager
        {
            private readonly ITagReadToExportQueueManager _queue;

            /// <summary>
            /// Reads keeps every read for the life of the recorder. Clear does not empty it.
            /// </summary>
            public ConcurrentQueue<TagReadTsModel> Reads { get; } = new ConcurrentQueue<TagReadTsModel>();

            public ExportRecorder(ITagReadToExportQueueManager queue)
            {
                _queue = queue;
            }

            public void Add(TagReadTsModel data, DeviceInfoTsModel sender)
            {
                // The copy is recorded before the read is handed on to the real queue.
                Reads.Enqueue(data);
                _queue.Add(data, sender);
            }

            /// <summary>
            /// The list overload forwards each read through the single-read Add, so each is
            /// recorded and passed on one at a time.
            /// </summary>
            public void Add(List<TagReadTsModel> data, DeviceInfoTsModel sender) => data.ForEach(x => Add(x, sender));

            public void Clear() => _queue.Clear();

            public List<TagReadToExportQueueItemEntity> GetMoment(int max) => _queue.GetMoment(max);

            /// <summary>
            /// Chips are stored as strings, so the number is compared through ToString.
            /// </summary>
            public bool Holds(long chip) => Reads.Any(x => x.Chip == chip.ToString());

            /// <summary>
            /// First throws when the chip is absent, so tests wait on Holds before calling this.
            /// </summary>
            public TagReadTsModel Find(long chip) => Reads.First(x => x.Chip == chip.ToString());
        }
    }
}
