/*
 * Reads and writes the Racetec settings through XmlProvider, and fills in a default database name
 * whenever it is read.
 */
using CYSAREX.Connector.Providers.RacetecConfiguration;

namespace CYSAREX.Connector.Providers.Managers.RacetecConfiguration
{
    public class RacetecConfigurationManager : IConfigurationManager<Providers.RacetecConfiguration.RacetecConfigurationEntity>
    {
        private static RacetecConfigurationEntity Value
        {
            get
            {
                // A null result from the provider is replaced by a new entity. If Database is null
                // or whitespace it becomes "Racetec" and is written back through the setter, so
                // the first read that finds it blank, for example one holding "  ", also saves the
                // default.
                var configuration = XmlProvider<RacetecConfigurationProvider, RacetecConfigurationEntity>.GetValue() ?? new RacetecConfigurationEntity();

                if (string.IsNullOrWhiteSpace(configuration.Database))
                {
                    configuration.Database = "Racetec";
                    Value = configuration;
                }

                return configuration;
            }
            set => XmlProvider<RacetecConfigurationProvider, RacetecConfigurationEntity>.SetValue(value);
        }

        #region Public Methods
        public Providers.RacetecConfiguration.RacetecConfigurationEntity GetConfiguration()
        {
            return Value;
        }

        public void SetConfiguration(Providers.RacetecConfiguration.RacetecConfigurationEntity newConfiguration)
        {
            Value = newConfiguration;
        }
        #endregion
    }
}
