/*
 * The export contract for the Racetec exporter.
 */
using CYSAREX.Connector.Wrappers.Base.Exporter;

namespace CYSAREX.Connector.Wrappers.Racetec.ChipsTime
{
    public interface IRacetecChipsTimeWrapper : IExporterWrapper
    {
    }
}
