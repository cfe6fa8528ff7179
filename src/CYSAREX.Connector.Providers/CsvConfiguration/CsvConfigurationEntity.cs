/*
 * Holds the CSV delimiter, folder, file name and one filter option, saved as XML.
 */
namespace CYSAREX.Connector.Providers.CsvConfiguration
{
    public class CsvConfigurationEntity
    {
        public string CsvDelimiter { get; set; }
        public string CsvFolder { get; set; }
        public string CsvFileName { get; set; }
        public bool CsvFilterTypeTwo { get; set; }
    }
}
