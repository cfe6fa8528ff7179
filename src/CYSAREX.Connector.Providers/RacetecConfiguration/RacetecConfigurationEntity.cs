/*
 * Holds database connection settings and two Racetec options, saved as XML.
 */
namespace CYSAREX.Connector.Providers.RacetecConfiguration
{
    public class RacetecConfigurationEntity
    {
        public string Server { get; set; }
        /// <summary>
        /// XmlSerializer runs this initializer, so a file without a Database element still gets
        /// this name.
        /// </summary>
        public string Database { get; set; } = "Racetec";
        public string UserId { get; set; }
        public string Password { get; set; }
        public bool TrustedConnection { get; set; }
        public bool RacetecFilterTypeTwo { get; set; }
        public string RacetecWavesChip { get; set; }
    }
}
