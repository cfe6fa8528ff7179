/*
 * The export contract for the CSV exporter.
 */
using CYSAREX.Connector.Wrappers.Base.Exporter;

namespace CYSAREX.Connector.Wrappers.CsvFile
{
    public interface ICsvChipsTimeWrapper : IExporterWrapper
    {
    }
}
