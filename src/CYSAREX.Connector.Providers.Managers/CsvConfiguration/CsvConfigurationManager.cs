/*
 * Reads and writes the CSV settings through XmlProvider. No defaults are applied, so
 * GetConfiguration returns exactly what the provider holds.
 */
using CYSAREX.Connector.Providers.CsvConfiguration;

namespace CYSAREX.Connector.Providers.Managers.CsvConfiguration
{
    public class CsvConfigurationManager : IConfigurationManager<CsvConfigurationEntity>
    {
        private static CsvConfigurationEntity Value { get => XmlProvider<CsvConfigurationProvider, CsvConfigurationEntity>.GetValue(); set => XmlProvider<CsvConfigurationProvider, CsvConfigurationEntity>.SetValue(value); }

        #region Public Methods
        public CsvConfigurationEntity GetConfiguration()
        {
            return Value;
        }

        public void SetConfiguration(CsvConfigurationEntity newConfiguration)
        {
            Value = newConfiguration;
        }
        #endregion
    }
}
