/*
 * Reads and writes the Cronometrar settings through XmlProvider with no defaults applied.
 */
using CYSAREX.Connector.Providers.CronometrarConfiguration;

namespace CYSAREX.Connector.Providers.Managers.CronometrarConfiguration
{
    public class CronometrarConfigurationManager : IConfigurationManager<CronometrarConfigurationEntity>
    {
        /// <summary>
        /// Unlike the Racetec getter, this one does not replace a null result or fill any field, so
        /// GetConfiguration returns exactly what the provider gives.
        /// </summary>
        private static CronometrarConfigurationEntity Value { get => XmlProvider<CronometrarConfigurationProvider, CronometrarConfigurationEntity>.GetValue(); set => XmlProvider<CronometrarConfigurationProvider, CronometrarConfigurationEntity>.SetValue(value); }

        #region Public Methods
        public CronometrarConfigurationEntity GetConfiguration()
        {
            return Value;
        }

        public void SetConfiguration(CronometrarConfigurationEntity newConfiguration)
        {
            Value = newConfiguration;
        }
        #endregion
    }
}
