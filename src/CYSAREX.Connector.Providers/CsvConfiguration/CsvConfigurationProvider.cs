/*
 * Stores the CSV settings as Csv-config.xml in the config folder, loaded lazily.
 */
namespace CYSAREX.Connector.Providers.CsvConfiguration
{
    internal class CsvConfigurationProvider : XmlProvider<CsvConfigurationProvider, CsvConfigurationEntity> { public CsvConfigurationProvider()
        {
            FileName = "Csv-config.xml";
        } }
}
