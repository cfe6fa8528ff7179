/*
 * The export contract for the Cronometrar exporter.
 */
using CYSAREX.Connector.Wrappers.Base.Exporter;

namespace CYSAREX.Connector.Wrappers.Cronometrar.ChipsTime
{
    public interface ICronometrarChipsTimeWrapper : IExporterWrapper
    {
    }
}
