using System.Collections.Generic;
using CYSAREX.Connector.Providers.TagReadToExportQueue;

// ReSharper disable once CheckNamespace
namespace CYSAREX.Connector.Wrappers.Base.Exporter
{
    /// <summary>
    /// Defines common properties and methods for the different exporter wrappers.
    /// </summary>
    public interface IExporterWrapper
    {
        /// <summary>
        /// Opens the port/file.
        /// </summary>
        void Open();

        /// <summary>
        /// Closes the port/file.
        /// </summary>
        void Close();

        /// <summary>
        /// Inserts a list of <see cref="T:CYSAREX.Connector.Providers.TagReadToExportQueue.TagReadToExportQueueItemEntity" /> objects.
        /// </summary>
        /// <param name="data">The data.</param>
        void InsertChipTime(List<TagReadToExportQueueItemEntity> data);

        /// <summary>
        /// Process the queue.
        /// </summary>
        void Export();
    }
}
