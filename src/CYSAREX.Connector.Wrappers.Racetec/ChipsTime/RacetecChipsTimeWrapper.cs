/*
 * Exports queued chip reads into the Racetec ChipTime table. Open marks the Racetec session as in
 * use under the current race name, and Close clears it. InsertChipTime adds reads to the base
 * exporter queue using the configured filter. Export drains that queue through AddData, which
 * writes each batch as one multi-row INSERT.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Managers.RacetecConfiguration;
using CYSAREX.Connector.Providers.Managers.RacetecRace;
using CYSAREX.Connector.Providers.Managers.UserSession;
using CYSAREX.Connector.Providers.RacetecConfiguration;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Connector.Wrappers.Racetec.Database;
using CYSAREX.Logger.Core.Log4netWrapper;
using Platform;

namespace CYSAREX.Connector.Wrappers.Racetec.ChipsTime
{
    public class RacetecChipsTimeWrapper : BaseExporterWrapper<RacetecChipsTimeWrapper>, IRacetecChipsTimeWrapper
    {
        private const string Query = @"INSERT INTO ChipTime (ChipCode,ChipTime,TimingPoint,RaceId, AntennaNo, Reader) VALUES {0}";
        /// <summary>
        /// Each row starts with a comma that AddData strips from the first row, so rows join as
        /// "(...),(...)"; {1} is the moment in year-day-month order, {2} its milliseconds, joined
        /// by a dot and passed to CONVERT with style 103.
        /// </summary>
        private const string QueryValues = @",('{0}',convert(Datetime, '{1}.{2}', 103),'{3}','{4}','{5}','{6}')";

        /// <summary>
        /// Read again on every access, so configuration changes apply without recreating the
        /// wrapper.
        /// </summary>
        private RacetecConfigurationEntity RacetecConfiguration => RacetecConfigurationManagerFactory.GetManager().GetConfiguration();

        public RacetecChipsTimeWrapper() : base(1000, 750)
        {
        }

        public void Open()
        {
            UserSessionManagerFactory.GetManager().UpdateRacetecSessionUserInfo(true, RacetecRaceManagerFactory.GetManager().GetRace().RaceName);
        }

        public void Close()
        {
            UserSessionManagerFactory.GetManager().UpdateRacetecSessionUserInfo(false, string.Empty);
        }

        public void InsertChipTime(List<TagReadToExportQueueItemEntity> data)
        {
            UpdateQueue(data, SessionUserInfo.RacetecUse, RacetecConfiguration.RacetecFilterTypeTwo);
        }

        public void Export()
        {
            ExportQueue(AddData, SessionUserInfo.RacetecUse);
        }

        private static string EscapeSql(object value)
        {
            return Convert.ToString(value)?.Replace("'", "''");
        }

        private string ChipCodeToDb(TagReadTsModel tagRead)
        {
            // Only manual reads are rewritten, and only when a waves chip is configured; every
            // other read keeps its own chip code.
            if (tagRead.ReadType != TagReadType.Manual || string.IsNullOrWhiteSpace(RacetecConfiguration.RacetecWavesChip))
            {
                return tagRead.Chip;
            }

            return RacetecConfiguration.RacetecWavesChip;
        }

        private void AddData(List<TagReadToExportQueueItemEntity> data)
        {
            var values = new StringBuilder();
            foreach (var item in data)
            {
                values.AppendFormat(
                    QueryValues,
                    EscapeSql(ChipCodeToDb(item.TagRead)),
                    item.TagRead.Moment.ToString("yyyy-dd-MM HH:mm:ss"),
                    item.TagRead.Moment.Millisecond.ToString().PadLeft(3, '0'),
                    EscapeSql(item.TagRead.TimingPoint),
                    EscapeSql(RacetecRaceManagerFactory.GetManager().GetRace().RaceId),
                    item.TagRead.Antena,
                    EscapeSql(item.DeviceInfo.Name));
            }

            // An empty batch leaves the builder empty, and Remove then throws
            // ArgumentOutOfRangeException, so a batch needs at least one item.
            var completeQuery = string.Format(Query, values.ToString().Remove(0, 1));
            DatabaseHandlerManager.GetHandler().GetRacetecDb().Insert(completeQuery);
        }
    }
}
