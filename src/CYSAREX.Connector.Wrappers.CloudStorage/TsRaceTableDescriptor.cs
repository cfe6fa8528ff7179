/*
 * Builds the table name from a configured environment value followed by a fixed suffix, read again
 * on every access.
 */
using CYSAREX.Azure.Storage.TableStorage.Descriptors;
using CYSAREX.Utils.Config;

namespace CYSAREX.Connector.Wrappers.CloudStorage
{
    public class TsRaceTableDescriptor : ITableDescriptor
    {
        public string TableName => $"{ConfigHelper.GetConfigValue("telrinex.environment")}0TsRaces";
    }
}
