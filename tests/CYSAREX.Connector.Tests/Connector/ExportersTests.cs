/*
 * The exporters of the started connector, driven through their web routes: reads added to the export
 * queue reach the CSV file, a socket client (each read once, also while another client connects),
 * the Copernico stand-in (127.0.0.1:8095, which appends to /tmp/copernico-reads.jsonl) and the
 * Racetec and Cronometrar databases of the SQL Server stand-in (127.0.0.1:1433, seed race 1); a
 * closed exporter gets nothing; a busy port, a relative URL and an unreachable database are refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Managers.TagReadToExportQueue;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Connector.Wrappers.Copernico;
using CYSAREX.Connector.Wrappers.Socket;
using CYSAREX.Utils.Multilang;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CYSAREX.Connector.Tests.Connector
{
    [Collection("Connector")]
    public class ExportersTests
    {
        /// <summary>
        /// Every read uses this fixed moment, so each exporter's output can be checked against one
        /// known time, down to the 123 ms.
        /// </summary>
        private static readonly DateTime Moment = new DateTime(2024, 3, 5, 9, 8, 7, 123);
        /// <summary>
        /// A single shared generator, so successive chips differ.
        /// </summary>
        private static readonly Random Chips = new Random();
        /// <summary>
        /// "reader 1" is what the exports show as Source, Reader or ImportId.
        /// </summary>
        private static readonly DeviceInfoTsModel Device = new DeviceInfoTsModel(Guid.NewGuid(), "reader 1", DeviceInfoTsModel.DeviceType.TsRex, null);
        private readonly HttpClient _http;

        public ExportersTests(ConnectorFixture connector)
        {
            _http = connector.Http;
        }

        [Fact]
        public void CsvFileGetsTheReadsOnlyWhileOpen()
        {
            // A fresh temporary folder, removed at the end of the test.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var file = Path.Combine(folder, "reads.csv");
            var chip = NewChip();
            Assert.Equal(HttpStatusCode.OK, Post("csv/Config", "CsvFolder", folder, "CsvFileName", "reads", "CsvDelimiter", ";").StatusCode);
            // The name was given as "reads" and is stored with ".csv" added.
            Assert.Equal("reads.csv", (string)JObject.Parse(_http.GetStringAsync("api/internalsv1/csv/Config").Result)["CsvFileName"]);

            Assert.Equal(HttpStatusCode.OK, Post("csv/Open").StatusCode);
            AddRead(chip, "Finish");
            ConnectorFixture.WaitUntil(() => File.Exists(file) && File.ReadAllText(file).Length > 0, "the read in the file");
            Assert.Equal(HttpStatusCode.OK, Post("csv/Close").StatusCode);
            // A read added after Close must not reach the file. The one-second sleep gives it time
            // to show up if it were written.
            AddRead(NewChip(), "Finish");
            Thread.Sleep(1000);

            // Exactly one line: the chip, the moment as day/month/year with milliseconds, the
            // timing point, then 0, each followed by ';'.
            Assert.Equal(new[] { chip + ";05/03/2024 09:08:07.123;Finish;0;" }, File.ReadAllLines(file));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SocketClientGetsEachBatch()
        {
            var port = OpenSocketOnAFreePort();
            var chip = NewChip();

            using (var client = new TcpClient("127.0.0.1", port))
            {
                // A batch exported before the connection is accepted goes to nobody, so the read is
                // added again until one arrives.
                ConnectorFixture.WaitUntil(() => { AddRead(chip, "Finish"); Thread.Sleep(200); return client.Available > 0; }, "a batch on the socket");
                var bytes = new byte[client.Available];
                client.GetStream().Read(bytes, 0, bytes.Length);
                // Batches are JSON arrays ended by '\r'. The first one must hold just this read.
                var read = JArray.Parse(Encoding.ASCII.GetString(bytes).Split('\r')[0]).Single();
                Assert.Equal(long.Parse(chip), (long)read["Chip"]);
                // Antenna 2 comes from AddRead and "reader 1" from Device.
                Assert.Equal(new object[] { "Finish", 0, 2, "reader 1" }, new object[] { (string)read["TimingPoint"], (int)read["Type"], (int)read["Antenna"], (string)read["Source"] });
            }
            Assert.Equal(HttpStatusCode.OK, Post("socket/Close").StatusCode);
        }

        [Fact]
        public void SocketClientGetsEachReadOnceWhileAnotherConnects()
        {
            var port = OpenSocketOnAFreePort();
            // Distinct drops repeated random chips, so each chip left is expected exactly once.
            var chips = Enumerable.Range(0, 60000).Select(_ => NewChip()).Distinct().ToList();
            var counts = new Dictionary<string, int>();
            long watched = 0;

            // The slow client gets a 1024-byte receive buffer and reads nothing until much later,
            // so sends to it fill up and wait.
            using (var slow = new TcpClient { ReceiveBufferSize = 1024 })
            using (var watcher = new TcpClient())
            {
                slow.Connect("127.0.0.1", port);
                watcher.Connect("127.0.0.1", port);
                var first = NewChip();
                // Waits until the watcher gets a batch, so both connections have been accepted
                // before the bulk reads.
                ConnectorFixture.WaitUntil(() => { AddRead(first, "Finish"); Thread.Sleep(200); return watcher.Available > 0; }, "a batch on the socket");
                // Drains the watcher in the background and counts its bytes.
                Task.Run(() => { var bytes = new byte[65536]; for (int n; (n = watcher.GetStream().Read(bytes, 0, bytes.Length)) > 0;) Interlocked.Add(ref watched, n); });
                // More reads than the sockets' buffers hold: the send to the client that does not read
                // yet waits, and the client after it gets nothing more until then.
                chips.ForEach(x => AddRead(x, "Finish"));
                // Loops until the watcher's byte count stays the same over a one-second sleep,
                // meaning no more batches are reaching it.
                for (long last = -1; last != Interlocked.Read(ref watched); Thread.Sleep(1000))
                    last = Interlocked.Read(ref watched);

                using (var other = new TcpClient("127.0.0.1", port))
                {
                    // The third client connects while the send to the slow client waits. Its data
                    // is drained and thrown away.
                    other.GetStream().CopyToAsync(Stream.Null);
                    Thread.Sleep(500);
                    var stream = slow.GetStream();
                    // After 3 s with no data, Read throws an IOException, which ends the loop
                    // below.
                    stream.ReadTimeout = 3000;
                    var buffer = new byte[65536];
                    var text = string.Empty;
                    try
                    {
                        for (int n; (n = stream.Read(buffer, 0, buffer.Length)) > 0;)
                        {
                            var messages = (text + Encoding.ASCII.GetString(buffer, 0, n)).Split('\r');
                            // The last piece after a '\r' may be a partial batch, so it is kept
                            // and put in front of the next read.
                            text = messages.Last();
                            foreach (var chip in messages.Take(messages.Length - 1).SelectMany(JArray.Parse).Select(x => (string)x["Chip"]))
                                counts[chip] = counts.TryGetValue(chip, out var count) ? count + 1 : 1;
                        }
                    }
                    catch (IOException)
                    {
                        // Nothing more came for 3 s.
                    }
                }
            }
            Assert.Equal(HttpStatusCode.OK, Post("socket/Close").StatusCode);

            // Each chip must arrive exactly once. The chip named first is not in the list, since
            // it was added repeatedly while waiting.
            Assert.All(chips, x => Assert.Equal(1, counts.TryGetValue(x, out var count) ? count : 0));
        }

        [Fact]
        public void CopernicoEndpointGetsEachBatch()
        {
            const string output = "/tmp/copernico-reads.jsonl";
            var chip = NewChip();
            Assert.Equal(HttpStatusCode.OK, Post("copernico/Config", "CopernicoUrl", "http://127.0.0.1:8095/reads").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Post("copernico/Open").StatusCode);
            AddRead(chip, "Finish");

            // Yields null until the file exists and holds a line with this chip.
            Func<JObject> received = () => File.Exists(output) ? File.ReadAllLines(output).Select(JObject.Parse).FirstOrDefault(x => (string)x["Chip"] == chip) : null;
            ConnectorFixture.WaitUntil(() => received() != null, "the read at the endpoint");
            Assert.Equal(HttpStatusCode.OK, Post("copernico/Close").StatusCode);
            var read = received();
            // The moment, timing point, antenna and source come back from the endpoint's JSON
            // unchanged.
            Assert.Equal(new object[] { Moment, "Finish", 2, "reader 1" }, new object[] { (DateTime)read["Moment"], (string)read["TimingPoint"], (int)read["Antenna"], (string)read["Source"] });
        }

        [Fact]
        public void RacetecOpensTheRaceAndGetsChipTimeRows()
        {
            var chip = NewChip();
            var settings = new[] { "Server", "127.0.0.1", "Database", "Racetec", "UserId", "sa", "Password", "any" };
            Assert.Equal(HttpStatusCode.OK, Post("racetec/Config", settings).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Post("racetec/TestConnection", settings).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Post("racetec/Open").StatusCode);
            // After Open, the timing points Start, Km 5 and Finish exist with that exporter's
            // type. They are removed at the end of the test.
            var points = new[] { "Start", "Km 5", "Finish" }.Select(x => TimingPointManagerFactory.GetManager().GetTimingPoint(x)).ToList();
            Assert.All(points, x => Assert.Equal(TimingPointEntity.TimingPointType.RaceTec, x.Type));

            AddRead(chip, "Finish");
            var query = "SELECT ChipTime, TimingPoint, RaceId, AntennaNo, Reader FROM ChipTime WHERE ChipCode = @chip";
            var database = "server=127.0.0.1;Database=Racetec;user id=sa;password=any";
            ConnectorFixture.WaitUntil(() => Rows(database, query, chip).Length > 0, "the ChipTime row");
            Assert.Equal(HttpStatusCode.OK, Post("racetec/Close").StatusCode);
            // RaceId 1 is the seed race. The row also holds the moment, timing point, antenna 2
            // and the device name.
            Assert.Equal(new object[] { Moment, "Finish", 1, 2, "reader 1" }, Rows(database, query, chip)[0]);
            points.ForEach(x => Post("timingpoint/remove", "guid", x.Id.ToString()));
        }

        [Fact]
        public void CronometrarOpensTheActiveEventAndGetsRawReads()
        {
            var chip = NewChip();
            var settings = new[] { "CronometrarConnectionString", "server=127.0.0.1;Database=Cronometrar;user id=sa;password=any" };
            Assert.Equal(HttpStatusCode.OK, Post("cronometrar/Config", settings).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Post("cronometrar/TestConnection", settings).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Post("cronometrar/Open").StatusCode);

            AddRead(chip, "Finish");
            var query = "SELECT EventId, ImportId, Milliseconds, Time, Date, Antenna, ReadKey, Seen, ReadRawId FROM EventsReadsRaw WHERE TagId = @chip";
            ConnectorFixture.WaitUntil(() => Rows(settings[1], query, chip).Length > 0, "the EventsReadsRaw row");
            Assert.Equal(HttpStatusCode.OK, Post("cronometrar/Close").StatusCode);
            var row = Rows(settings[1], query, chip)[0];
            // The first eight columns are event 1, the device name, the 123 ms, the moment's time
            // as HHmmss and date as yyMMdd, antenna 2 as "02", the timing point, and "LS".
            Assert.Equal(new object[] { 1, "reader 1", 123, "090807", "240305", "02", "Finish", "LS" }, row.Take(8));
            // The last column must hold text that parses as a Guid.
            Assert.True(Guid.TryParse((string)row[8], out _));
        }

        [Fact]
        public void BusyPortIsRefused()
        {
            // Port 0 lets the system pick a free port, which the listener then holds for the rest
            // of the test.
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            try
            {
                Assert.Equal(HttpStatusCode.Conflict, Post("socket/Config", "SocketPort", ((IPEndPoint)busy.LocalEndpoint).Port.ToString()).StatusCode);
                Assert.Equal(HttpStatusCode.Conflict, Post("socket/Open").StatusCode);
                // A direct call to TestPort throws with the localized text under this key.
                Assert.Equal(MultilangHelper.GetValue("tsconnector.error.puertoocupado"), Assert.ThrowsAny<Exception>(() => SocketChipsTimeWrapperManager.GetWrapper().TestPort()).Message);
            }
            finally
            {
                busy.Stop();
            }
        }

        [Fact]
        public void RelativeCopernicoUrlIsRefused()
        {
            // A URL with no scheme or host is refused on Config, and TestConnection throws with
            // its localized text.
            Assert.Equal(HttpStatusCode.Conflict, Post("copernico/Config", "CopernicoUrl", "/reads").StatusCode);
            Assert.Equal(MultilangHelper.GetValue("tsconnector.error.badcopernicourl"), Assert.ThrowsAny<Exception>(() => CopernicoChipsTimeWrapperManager.GetWrapper().TestConnection()).Message);
        }

        [Fact]
        public void UnreachableDatabaseIsRefused()
        {
            // SqlClient retries a refused connection until its connect timeout, and a database the
            // stand-in does not hold once after 10 s.
            var cronometrar = Post("cronometrar/TestConnection", "CronometrarConnectionString", "server=127.0.0.1,1;Database=Cronometrar;user id=sa;password=any;Connect Timeout=1");
            // Reaches the server but names a database it does not hold.
            var racetec = Post("racetec/TestConnection", "Server", "127.0.0.1", "Database", "NoSuchDatabase", "UserId", "sa", "Password", "any");

            foreach (var answer in new[] { cronometrar, racetec })
            {
                // Both are answered 400 with the localized text under this key as the body's
                // Message.
                Assert.Equal(HttpStatusCode.BadRequest, answer.StatusCode);
                Assert.Equal(MultilangHelper.GetValue("tsconnector.error.sinacceso"), (string)JObject.Parse(answer.Content.ReadAsStringAsync().Result)["Message"]);
            }
        }

        /// <summary>
        /// The rows a query finds in a database of the SQL Server stand-in, given the chip as @chip.
        /// </summary>
        private static object[][] Rows(string connectionString, string query, string chip)
        {
            // The adapter's Fill opens and closes the connection itself. Each row comes back as
            // its ItemArray, in column order.
            using (var connection = new SqlConnection(connectionString))
            using (var command = new SqlCommand(query, connection))
            {
                command.Parameters.AddWithValue("@chip", chip);
                var table = new DataTable();
                new SqlDataAdapter(command).Fill(table);
                return table.Rows.Cast<DataRow>().Select(x => x.ItemArray).ToArray();
            }
        }

        /// <summary>
        /// Opens the socket exporter on a port no listener holds, and gives that port.
        /// </summary>
        private int OpenSocketOnAFreePort()
        {
            // Binding to port 0 gets a port from the system. Stopping the listener frees it before
            // the exporter is pointed at it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Assert.Equal(HttpStatusCode.OK, Post("socket/Config", "SocketPort", port.ToString()).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Post("socket/Open").StatusCode);
            return port;
        }

        /// <summary>
        /// The upper bound is exclusive, so chips run from 100000000 to 999999998 and always have 9
        /// digits.
        /// </summary>
        private static string NewChip() => Chips.Next(100000000, 999999999).ToString();

        private static void AddRead(string chip, string timingPoint) =>
            TagReadToExportQueueManagerFactory.GetManager().Add(new TagReadTsModel(0, Moment, Moment, chip, timingPoint, null, null, 2), Device);

        private HttpResponseMessage Post(string route, params string[] fields)
        {
            // The fields come in name and value pairs. A repeated name keeps its last value.
            var form = new Dictionary<string, string>();
            for (var i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            // Blocks until the connector answers, so the status code can be checked at once.
            return _http.PostAsync("api/internalsv1/" + route, new FormUrlEncodedContent(form)).Result;
        }
    }
}
