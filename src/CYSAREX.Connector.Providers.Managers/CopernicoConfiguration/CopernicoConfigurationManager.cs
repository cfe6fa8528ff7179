/*
 * Reads and writes the Copernico settings through XmlProvider. No defaults are applied, so
 * GetConfiguration returns exactly what the provider holds.
 */
using CYSAREX.Connector.Providers.CopernicoConfiguration;

namespace CYSAREX.Connector.Providers.Managers.CopernicoConfiguration
{
    public class CopernicoConfigurationManager : IConfigurationManager<CopernicoConfigurationEntity>
    {
        private static CopernicoConfigurationEntity Value { get => XmlProvider<CopernicoConfigurationProvider, CopernicoConfigurationEntity>.GetValue(); set => XmlProvider<CopernicoConfigurationProvider, CopernicoConfigurationEntity>.SetValue(value); }
        #region Public Methods
        public CopernicoConfigurationEntity GetConfiguration()
        {
            return Value;
        }

        public void SetConfiguration(CopernicoConfigurationEntity newConfiguration)
        {
            Value = newConfiguration;
        }
        #endregion
    }
}
