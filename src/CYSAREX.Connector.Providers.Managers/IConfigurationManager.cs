/*
 * Contract for reading and replacing a whole configuration object of a caller-chosen type.
 */
namespace CYSAREX.Connector.Providers.Managers
{
    public interface IConfigurationManager<TConfigurationEntity>
    {
        TConfigurationEntity GetConfiguration();
        void SetConfiguration(TConfigurationEntity newConfiguration);
    }
}
