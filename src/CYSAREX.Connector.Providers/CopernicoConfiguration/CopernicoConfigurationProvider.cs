/*
 * Holds the Copernico settings, the URL and the filter type two flag, and stores them through the
 * XML provider under the fixed file name Copernico-config.xml, which the constructor sets.
 */
namespace CYSAREX.Connector.Providers.CopernicoConfiguration
{
	/// <summary>
	/// Copernico Configuration entity
	/// </summary>
	public class CopernicoConfigurationEntity
	{
        /// <summary>
        /// Copernico Url
        /// </summary>
        public string CopernicoUrl { get; set; }

        /// <summary>
        /// Copernico filter type two
        /// </summary>
        public bool CopernicoFilterTypeTwo { get; set; }
    }

	/// <summary>
	/// Configuration provider
	/// </summary>
	class CopernicoConfigurationProvider : XmlProvider<CopernicoConfigurationProvider, CopernicoConfigurationEntity>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CopernicoConfigurationProvider()
		{
			FileName = "Copernico-config.xml";
		}
	}
}
