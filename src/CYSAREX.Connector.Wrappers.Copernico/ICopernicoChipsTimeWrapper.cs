/*
 * Extends the exporter contract with a TestConnection check for the configured endpoint.
 */
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Base.Exporter;

namespace CYSAREX.Connector.Wrappers.Copernico
{
    public interface ICopernicoChipsTimeWrapper : IExporterWrapper
    {
		void TestConnection();

	}
}
