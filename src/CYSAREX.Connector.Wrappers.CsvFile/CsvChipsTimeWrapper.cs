/*
 * Appends queued chip reads to a CSV file in the configured folder. Open creates the folder if
 * needed, opens the file for appending and marks CSV use in the user session, while Close clears
 * that mark and closes the writer. InsertChipTime queues reads with the configured filter, and
 * Export drains the queue through the same writer. Open must run before Export or Close, because
 * both use the writer it creates.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Managers.CsvConfiguration;
using CYSAREX.Connector.Providers.Managers.UserSession;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Wrappers.Base.Exporter;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Wrappers.CsvFile
{
    public class CsvChipsTimeWrapper : BaseExporterWrapper<CsvChipsTimeWrapper>, ICsvChipsTimeWrapper
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(CsvChipsTimeWrapper));
        private StreamWriter _sw;

        public CsvChipsTimeWrapper() : base(100, 750)
        {
        }

        public void Open()
        {
            var configuration = CsvConfigurationManagerFactory.GetManager().GetConfiguration();

            var csvDi = new DirectoryInfo(configuration.CsvFolder);
            // Create does nothing when the folder already exists, so reopening keeps it as is.
            csvDi.Create();

            var fi = new FileInfo(Path.Combine(csvDi.FullName, configuration.CsvFileName));
            // AppendText keeps earlier rows and creates the file when it is absent.
            _sw = fi.AppendText();

            UserSessionManagerFactory.GetManager().UpdateCsvSessionUserInfo(true, configuration.CsvFileName);
        }

        public void Close()
        {
            UserSessionManagerFactory.GetManager().UpdateCsvSessionUserInfo(false, string.Empty);
            _sw.Close();
        }

        public void InsertChipTime(List<TagReadToExportQueueItemEntity> data)
        {
            UpdateQueue(data, SessionUserInfo.CsvUse, CsvConfigurationManagerFactory.GetManager().GetConfiguration().CsvFilterTypeTwo);
        }

        public void Export()
        {
            ExportQueue(data =>
            {
                var sb = new StringBuilder();
                // The delimiter is read for each batch, so a changed setting applies from the next
                // export.
                var delimiter = CsvConfigurationManagerFactory.GetManager().GetConfiguration().CsvDelimiter;
                foreach (var item in data)
                {
                    // Milliseconds are padded to three digits after the seconds, so 14:05:09 and 7
                    // ms gives "14:05:09.007". Each line ends with the writer's own newline.
                    sb.AppendFormat(
                        "{1}{0}{2}.{3}{0}{4}{0}{5}{0}{6}",
                        delimiter,
                        item.TagRead.Chip,
                        item.TagRead.Moment.ToString("dd/MM/yyyy HH:mm:ss"),
                        item.TagRead.Moment.Millisecond.ToString().PadLeft(3, '0'),
                        item.TagRead.TimingPoint,
                        item.TagRead.ReadType,
                        _sw.NewLine
                    );
                }
                _sw.Write(sb.ToString());
                // Flushing after every batch pushes its rows to the file at once.
                _sw.Flush();

            }, SessionUserInfo.CsvUse);
        }
    }

    public class CsvChipsTimeWrapperManager
    {
        /// <summary>
        /// One shared instance serves all callers, and SetWrapper replaces it for every later
        /// GetWrapper call.
        /// </summary>
        private static ICsvChipsTimeWrapper _wrapper = new CsvChipsTimeWrapper();
        public static ICsvChipsTimeWrapper GetWrapper()
        {
            return _wrapper;
        }
        public static void SetWrapper(ICsvChipsTimeWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
