/*
 * The Racetec exporter against the SQL Server stand-in (stubs/sqlserver, started before the tests on
 * 127.0.0.1:1433 with its seed race): the race read from RtSys and Racetec, reads written to ChipTime,
 * and a database the server does not hold refused at login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Managers.RacetecConfiguration;
using CYSAREX.Connector.Providers.Managers.RacetecRace;
using CYSAREX.Connector.Providers.RacetecConfiguration;
using CYSAREX.Connector.Providers.RacetecRace;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Racetec.ChipsTime;
using CYSAREX.Connector.Wrappers.Racetec.Database;
using CYSAREX.Connector.Wrappers.Racetec.Race;
using Xunit;

namespace CYSAREX.Connector.Tests.Exporters
{
    public class SqlDatabaseTests
    {
        private static RacetecConfigurationEntity Settings(string database) =>
            new RacetecConfigurationEntity { Server = "127.0.0.1", Database = database, UserId = "sa", Password = "any" };

        [Fact]
        public void RaceIsReadAndReadsAreWrittenToChipTime()
        {
            RacetecConfigurationManagerFactory.GetManager().SetConfiguration(Settings("Racetec"));
            DatabaseHandlerManager.SetHandler(new DatabaseHandler());
            var race = new RacetecRaceWrapper();
            var raceId = race.GetCurrentRaceId();
            Assert.Equal("1", raceId);
            Assert.Equal("Test race", race.GetCurrentRaceName(raceId));
            Assert.Equal(new[] { "Start", "Km 5", "Finish" }, race.GetCurrentRaceTimingPoints(raceId));

            RacetecRaceManagerFactory.GetManager().SetRace(new RacetecRaceEntity { RaceId = raceId, RaceName = "Test race" });
            var chip = Guid.NewGuid().ToString("N").Substring(0, 12);
            var moment = new DateTime(2024, 3, 5, 9, 8, 7, 123);
            var device = new DeviceInfoTsModel(Guid.NewGuid(), "reader 1", DeviceInfoTsModel.DeviceType.TsRex, null);
            var wrapper = new RacetecChipsTimeWrapper();
            wrapper.Open();
            wrapper.InsertChipTime(new[] { "Start", "Finish" }.Select(point => new TagReadToExportQueueItemEntity
            {
                TagRead = new TagReadTsModel(0, moment, moment, chip, point, raceId, null, 2), DeviceInfo = device
            }).ToList());
            wrapper.Export();
            wrapper.Close();

            var rows = DatabaseHandlerManager.GetHandler().GetRacetecDb()
                .Select("SELECT ChipTime, TimingPoint, RaceId, AntennaNo, Reader FROM ChipTime WHERE ChipCode = '" + chip + "' ORDER BY TimingPoint").Tables[0].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { moment, "Finish", 1, 2, "reader 1" }, rows[0].ItemArray);
        }

        [Fact]
        public void DatabaseTheServerDoesNotHoldIsRefused()
        {
            var handler = new DatabaseHandler();
            Assert.True(handler.TestDbAccess(Settings("Racetec")));
            Assert.False(handler.TestDbAccess(Settings("NoSuchDatabase")));
        }
    }
}
