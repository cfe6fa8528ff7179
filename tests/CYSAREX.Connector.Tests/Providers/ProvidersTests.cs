/*
 * Exercises the persistence managers handed out by their factories. The CSV settings are saved as
 * XML in the config folder and read back, applied fix names are kept in a JSON data file, and a
 * device ban keeps its id and moment through a JSON round trip. Lists returned by the timing point
 * and device managers are walked while those managers take new entries. The received tag read
 * queue is drained in batches by pointer, and the export queue is emptied by Clear. The managers
 * are shared, so entries get new GUIDs or queues are cleared before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.CsvConfiguration;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.AppliedFixes;
using CYSAREX.Connector.Providers.Managers.CsvConfiguration;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.TagReadReceivedQueue;
using CYSAREX.Connector.Providers.Managers.TagReadToExportQueue;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.TagReadReceivedQueue;
using CYSAREX.Connector.Providers.TimingPoint;
using Newtonsoft.Json;
using Xunit;

namespace CYSAREX.Connector.Tests.Providers
{
    public class ProvidersTests
    {
        [Fact]
        public void SettingsAreWrittenToTheConfigFolderAndReadBack()
        {
            // Guards that the files written below go under the test folder.
            Assert.StartsWith("/tmp/cysarex-connector-tests", TsConnectorParameters.ConfigFolder);
            var manager = CsvConfigurationManagerFactory.GetManager();
            manager.SetConfiguration(new CsvConfigurationEntity { CsvDelimiter = ";", CsvFolder = "/tmp", CsvFileName = "reads.csv", CsvFilterTypeTwo = true });

            using (var reader = new StreamReader(Path.Combine(TsConnectorParameters.ConfigFolder, "Csv-config.xml")))
            {
                // The file is read with a plain XmlSerializer, so the check rests on the file's
                // contents and not on what the manager returns.
                var saved = (CsvConfigurationEntity)new XmlSerializer(typeof(CsvConfigurationEntity)).Deserialize(reader);
                Assert.Equal("reads.csv", saved.CsvFileName);
                Assert.True(saved.CsvFilterTypeTwo);
            }
            Assert.Equal(";", manager.GetConfiguration().CsvDelimiter);

            // A new GUID in the name means it cannot already be in the stored list.
            var fix = "fix-" + Guid.NewGuid();
            var fixes = AppliedFixesManagerFactory.GetManager();
            Assert.False(fixes.CheckIfExist(fix));
            fixes.Add(fix);
            Assert.True(fixes.CheckIfExist(fix));
            var stored = JsonConvert.DeserializeObject<string[]>(File.ReadAllText(Path.Combine(TsConnectorParameters.ConfigFolder, "appliedfixes.data")));
            Assert.Contains(fix, stored);
        }

        [Fact]
        public void BanReadBackFromTheHistoryFileKeepsItsIdAndMoment()
        {
            var ban = new DeviceBannedEntity(Guid.NewGuid(), "Reader", "Finish");

            // A read that built fresh values instead of taking them from the JSON would fail the
            // two equalities below.
            var read = JsonConvert.DeserializeObject<DeviceBannedEntity>(JsonConvert.SerializeObject(ban));

            Assert.Equal(ban.BanId, read.BanId);
            Assert.Equal(ban.Moment, read.Moment);
        }

        [Fact]
        public void ListsTheManagersHandOutAreNotChangedByTheirLaterAdds()
        {
            var timingPoints = TimingPointManagerFactory.GetManager();
            var devices = DeviceManagerFactory.GetManager();
            var point = timingPoints.Create(new TimingPointEntity(TimingPointEntity.TimingPointType.Manual, "Walked " + Guid.NewGuid()));
            var device = new DeviceEntity(Guid.NewGuid(), point.Id, new List<string>());
            devices.AddDevice(device);
            var added = new List<Guid>();
            try
            {
                // Each list is walked while its manager takes a new entry, as another thread could.
                foreach (var walked in timingPoints.GetTimingPointsByFilter(x => x == point))
                    added.Add(timingPoints.Create(new TimingPointEntity(point.Type, point.Name + " 2")).Id);
                // Each loop filters down to one entry and adds one per pass, so a count of two
                // shows that each walked list kept its single entry while the manager grew.
                foreach (var walked in devices.GetDeviceByFilter(x => x == device))
                {
                    var other = new DeviceEntity(Guid.NewGuid(), point.Id, new List<string>());
                    devices.AddDevice(other);
                    added.Add(other.Id);
                }
                Assert.Equal(2, added.Count);
            }
            finally
            {
                // Device and timing point ids share one list, so each id goes to both remove
                // calls, together with the point and device made before the try.
                added.Concat(new[] { device.Id, point.Id }).ToList().ForEach(x => { devices.RemoveDevice(x); timingPoints.RemoveTimingPoint(x); });
            }
        }

        [Fact]
        public void TagReadQueuesHandOutBatchesInArrivalOrder()
        {
            var received = TagReadReceivedQueueManagerFactory.GetManager();
            // The queue is shared, so it is emptied first to leave pointers 1 to 5 as its only
            // entries.
            received.Clear();
            for (var i = 1; i <= 5; i++)
                received.Add(Read("chip" + i), null, TagReadReceivedMode.OnLive, i);

            var first = received.GetMoment(3);
            Assert.Equal(new[] { "chip1", "chip2", "chip3" }, first.Select(x => x.TagRead.Chip));
            // Asking for ten returns only the two left, pointers 4 and 5, which shows the earlier
            // call took its three out.
            Assert.Equal(new long?[] { 4, 5 }, received.GetMoment(10).Select(x => x.Pointer));
            // A third call finds nothing, because each batch is removed from the queue.
            Assert.Empty(received.GetMoment(10));

            var export = TagReadToExportQueueManagerFactory.GetManager();
            export.Clear();
            export.Add(new[] { Read("a"), Read("b") }.ToList(), null);
            export.Clear();
            // Clear after Add leaves no batch to hand out.
            Assert.Empty(export.GetMoment(10));
        }

        private static TagReadTsModel Read(string chip) =>
            new TagReadTsModel(0, DateTime.Now, DateTime.UtcNow, chip, "Finish", "race", null);
    }
}
