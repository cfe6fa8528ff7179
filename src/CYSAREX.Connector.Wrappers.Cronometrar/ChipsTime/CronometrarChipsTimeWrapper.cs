/*
 * Turns queued tag reads into batched SQL inserts into the EventsReadsRaw table, and records in
 * the user session whether Cronometrar is in use. Open and Close mark the session active, with the
 * current race name, or inactive. InsertChipTime passes reads into the base queue, and Export
 * drains that queue through a callback. The callback renders one value tuple per read, joins the
 * tuples into a single INSERT statement and runs it on the database handler. Each row gets a
 * sequential GUID from ClientGuidUtil as its ReadRawId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using CYSAREX.Connector.Providers.Managers.CronometrarConfiguration;
using CYSAREX.Connector.Providers.Managers.CronometrarRace;
using CYSAREX.Connector.Providers.Managers.UserSession;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Connector.Wrappers.Cronometrar.Database;

namespace CYSAREX.Connector.Wrappers.Cronometrar.ChipsTime
{
    public class CronometrarChipsTimeWrapper : BaseExporterWrapper<CronometrarChipsTimeWrapper>, ICronometrarChipsTimeWrapper
    {
        /// <summary>
        /// Placeholder {0} receives the comma-separated value tuples built in Export, so each batch
        /// is sent as one multi-row INSERT.
        /// </summary>
        private const string Query = @"INSERT INTO EventsReadsRaw (EventId,TagId,ImportId,Milliseconds,Time,Date,Antenna,ReadKey,RecordType,Line,ReadRawId,IsValid,Calculated,Seen,Comments) " +
                                     @"VALUES {0}";

        /// <summary>
        /// The leading comma lets tuples be appended without a first-item check. Placeholders {0}
        /// to {13} fill the first fourteen columns in order, and Comments is always an empty
        /// literal.
        /// </summary>
        private const string QueryValues = @",('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}','')";

        public CronometrarChipsTimeWrapper() : base(windowTime: 750, maxElements: 1000)
        {
        }

        public void Open()
        {
            var raceName = CronometrarRaceManagerFactory.GetManager().GetRace().RaceName;

            // Stores the active race name with the session flag. Close clears it by passing false
            // and an empty string.
            UserSessionManagerFactory.GetManager().UpdateCronometrarSessionUserInfo(true,raceName);
        }

        public void Close()
        {
            UserSessionManagerFactory.GetManager().UpdateCronometrarSessionUserInfo(false,string.Empty);
        }

        public void InsertChipTime(List<TagReadToExportQueueItemEntity> data)
        {
            // The CronometrarUse session flag and the configured type-two filter go to the base
            // queue together with the reads.
            UpdateQueue(data,SessionUserInfo.CronometrarUse, CronometrarConfigurationManagerFactory.GetManager().GetConfiguration().CronometrarFilterTypeTwo);
        }

        public void Export()
        {
            ExportQueue(data =>
                        {
                            var valuesBuilder = new StringBuilder();

                            foreach (var item in data)
                            {
                                valuesBuilder.AppendFormat(QueryValues
                                                            , EscapeSqlValue(CronometrarRaceManagerFactory.GetManager().GetRace().RaceId)
                                                           , EscapeSqlValue(item.TagRead.Chip)
                                                           , EscapeSqlValue(item.DeviceInfo.Name)
                                                           , item.TagRead.Moment.Millisecond.ToString().PadLeft(3,'0')
                                                           , item.TagRead.Moment.ToString("HHmmss")
                                                           , item.TagRead.Moment.ToString("yyMMdd")
                                                           , item.TagRead.Antena.ToString("00")
                                                           , EscapeSqlValue(item.TagRead.TimingPoint)
                                                            , 0
                                                            , 0
                                                            , ClientGuidUtil.NewGuid()
                                                            , 1
                                                            , 0
                                                            , item.TagRead.ReadType == 1 ? "FS" : "LS"
                                            );
                            }

                            // Remove(0, 1) drops the comma in front of the first tuple, so
                            // ",(a),(b)" becomes "(a),(b)". This requires the batch to hold at
                            // least one read.
                            var completeQuery = string.Format(Query, valuesBuilder.ToString().Remove(0, 1));
                            DatabaseHandlerManager.GetHandler().GetDb().Insert(completeQuery);
                        }, SessionUserInfo.CronometrarUse);

        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its quoted SQL literal. For example,
        /// it's becomes it''s.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            var text = Convert.ToString(value);
            return text == null ? null : text.Replace("'", "''");
        }
    }

    static class ClientGuidUtil
    {
        [DllImport("rpcrt4.dll", SetLastError = true)]
        private static extern int UuidCreateSequential(out Guid guid);

        public static Guid NewGuid()
        {
            // Any nonzero status from the native call is raised as an ApplicationException, so no
            // row is written with a GUID that was not produced.
            var result = UuidCreateSequential(out var guid);
            if (result != 0)
                throw new ApplicationException("UuidCreateSequential failed: " + result);
            return guid;
        }
    }
}
