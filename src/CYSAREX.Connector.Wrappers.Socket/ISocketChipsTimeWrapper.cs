/*
 * The export contract, plus a check that the configured port is free.
 */
using CYSAREX.Connector.Wrappers.Base.Exporter;

namespace CYSAREX.Connector.Wrappers.Socket
{
    public interface ISocketChipsTimeWrapper : IExporterWrapper
    {
        void TestPort();
    }
}
