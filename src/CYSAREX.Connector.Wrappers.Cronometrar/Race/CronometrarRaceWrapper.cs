/*
 * Reads the active event's id and name from the Events table. Each method runs its own query, so
 * the id and the name come from separate reads. An empty string means no table or row came back.
 * When several events are active, only the first row's first column is returned. Any failure is
 * logged and rethrown as DatabaseQueryException with the same message, so callers handle one
 * exception type.
 */
using System;
using CYSAREX.Connector.Helpers.Database;
using CYSAREX.Connector.Wrappers.Cronometrar.Database;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Wrappers.Cronometrar.Race
{
    public class CronometrarRaceWrapper : ICronometrarRaceWrapper
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof (CronometrarRaceWrapper));

        public string GetCurrentRaceId()
        {
            try
            {
                var dataSet =
                    DatabaseHandlerManager.GetHandler().GetDb().Select(
                        @"SELECT EventId FROM Events " +
                        @" WHERE Active = 1");
                if (dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }
                return dataSet.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message, exception);
                throw new DatabaseQueryException(exception.Message, exception);
            }
        }

        public string GetCurrentRaceName()
        {
            try
            {
                var dataSet =
                    DatabaseHandlerManager.GetHandler().GetDb().Select(
                        @"SELECT Name FROM Events " +
                        @" WHERE Active = 1");
                if (dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }
                return dataSet.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message, exception);
                throw new DatabaseQueryException(exception.Message, exception);
            }
        }
    }
}
