/*
 * Drains the export queue on a short interval and passes each batch to five exporter wrappers. On
 * each tick one batch is taken from the queue that ReceiversTask fills, inserted into every
 * wrapper, and only then is every wrapper asked to export. So each wrapper has the full batch
 * before any export starts.
 */
using System;
using CYSAREX.Connector.Providers.Managers.TagReadToExportQueue;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Connector.Wrappers.Copernico;
using CYSAREX.Connector.Wrappers.CsvFile;
using CYSAREX.Connector.Wrappers.Cronometrar.ChipsTime;
using CYSAREX.Connector.Wrappers.Racetec.ChipsTime;
using CYSAREX.Connector.Wrappers.Socket;

namespace CYSAREX.Connector.Tasks.Exporter
{
    public class ExporterTask : BaseIntervaledTask<ExporterTask>, ITask
    {
        public void Start()
        {
            // The whole tick runs inside one try block. An exception from any wrapper skips the
            // remaining inserts and exports for that tick, is logged, and does not leave the
            // callback.
            StartIntervals(25, () =>
            {
                try
                {
                    // GetMoment(250) returns one batch, and that same batch object is handed to
                    // all five wrappers in turn.
                    var moment = TagReadToExportQueueManagerFactory.GetManager().GetMoment(250);

                    // Insert Tag Reads
                    RacetecChipsTimeWrapperManager.GetWrapper().InsertChipTime(moment);
                    CsvChipsTimeWrapperManager.GetWrapper().InsertChipTime(moment);
                    SocketChipsTimeWrapperManager.GetWrapper().InsertChipTime(moment);
                    CronometrarChipsTimeWrapperManager.GetWrapper().InsertChipTime(moment);
                    CopernicoChipsTimeWrapperManager.GetWrapper().InsertChipTime(moment);

                    // Exports
                    RacetecChipsTimeWrapperManager.GetWrapper().Export();
                    CsvChipsTimeWrapperManager.GetWrapper().Export();
                    SocketChipsTimeWrapperManager.GetWrapper().Export();
                    CronometrarChipsTimeWrapperManager.GetWrapper().Export();
                    CopernicoChipsTimeWrapperManager.GetWrapper().Export();
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message, e);
                }
            });
        }
    }
}
