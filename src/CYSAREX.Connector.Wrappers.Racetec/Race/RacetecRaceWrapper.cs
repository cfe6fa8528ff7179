/*
 * Reads race details through the shared database handler: the current race id from the RtSys
 * Config table, the race name from the RtSys Race table, and the timing point names from the
 * Racetec EventSplit table. Each method runs one query and returns an empty value when nothing
 * comes back. Any failure is logged and rethrown as DatabaseQueryException with the original as
 * inner exception, so callers handle one exception type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CYSAREX.Connector.Helpers.Database;
using CYSAREX.Connector.Wrappers.Racetec.Database;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Wrappers.Racetec.Race
{
    public class RacetecRaceWrapper : IRacetecRaceWrapper
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(RacetecRaceWrapper));

        /// <summary>
        /// Doubles each single quote, so O'Brien becomes O''Brien inside a quoted literal; null
        /// stays null, and concatenation then turns it into an empty literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        public string GetCurrentRaceId()
        {
            try
            {
                var data = DatabaseHandlerManager.GetHandler().GetRtsysDb().Select(@"SELECT FieldValue FROM Config WHERE SettingName = 'RecentRaces'");
                if (data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }

                // RecentRaces holds a comma-separated list, and its first entry is taken as the
                // current race, so "12,7,3" yields "12".
                return data.Tables[0].Rows[0][0].ToString().Split(',')[0];
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw new DatabaseQueryException(ex.Message, ex);
            }
        }

        public string GetCurrentRaceName(string raceId)
        {
            try
            {
                var data = DatabaseHandlerManager.GetHandler().GetRtsysDb().Select(@"SELECT RaceName FROM Race WHERE RaceId = '" + EscapeSql(raceId) + "'");
                if (data.Tables.Count == 0 || data.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }

                return data.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw new DatabaseQueryException(ex.Message, ex);
            }
        }

        public List<string> GetCurrentRaceTimingPoints(string raceId)
        {
            try
            {
                var data = DatabaseHandlerManager.GetHandler().GetRacetecDb().Select(@"SELECT TimerName FROM EventSplit WHERE RaceId = '" + EscapeSql(raceId) + "' ORDER BY SplitOrder ASC");
                // Only a missing table returns here; zero rows still reach the loop and also give
                // an empty list.
                if (data.Tables.Count == 0)
                {
                    return new List<string>();
                }

                var result = new List<string>();
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    // Drops repeated timer names but keeps the first occurrence, so the SplitOrder
                    // order survives: rows A, B, A give [A, B].
                    if (!result.Contains(row[0].ToString()))
                    {
                        result.Add(row[0].ToString());
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw new DatabaseQueryException(ex.Message, ex);
            }
        }
    }
}
