/*
 * Supplies ExporterTask instances through the shared BaseTaskFactory base.
 */
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Wrappers.CsvFile;
using CYSAREX.Connector.Wrappers.Racetec.ChipsTime;

namespace CYSAREX.Connector.Tasks.Exporter
{
    public class ExporterTaskFactory : BaseTaskFactory<ExporterTask>
    {
    }
}
