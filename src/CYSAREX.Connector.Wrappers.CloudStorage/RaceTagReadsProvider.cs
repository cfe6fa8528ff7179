/*
 * Queries the tag-read table through a generic table-storage base, which is parameterised by a
 * table descriptor and by partition and row key descriptors that build the keys. Rewind runs a
 * filter string from the caller for one page and returns the rows together with the token for the
 * next page. It logs any failure and then rethrows it. Extension methods map each row to a
 * TagReadTsModel and turn the JSON text in Payload into a string dictionary, or into null.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Collections.Generic;
using CYSAREX.Azure.Storage.TableStorage;
using CYSAREX.Azure.Storage.TableStorage.Descriptors;
using CYSAREX.Connector.Models;
using CYSAREX.Logger.Core.Log4netWrapper;
using CYSAREX.Utils.Config;

namespace CYSAREX.Connector.Wrappers.CloudStorage
{
    public class RaceTagReadsProvider : TableStorage<RaceTagReadsProvider.RaceTagReadsTableEntity, TsRaceTableDescriptor, RaceTagReadsProvider.RaceTagReadsPartitionKeyDescriptor, RaceTagReadsProvider.RaceTagReadsRowKeyDescriptor>, IRaceTagReadsProvider
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(RaceTagReadsProvider));

        public RaceTagReadsProvider() : base(new TsRaceTableDescriptor()) { }

        /// <summary>
        /// The filter goes into Where unchanged, so the caller must supply valid table query
        /// syntax. The returned token is the one the caller passes back to continue.
        /// </summary>
        public Tuple<List<RaceTagReadsTableEntity>, TableContinuationToken> Rewind(string filter, TableContinuationToken token, TableStorageSharedAccessSignature sharedAccessSignature)
        {
            try
            {
                return PaginatedQuery(new TableQuery<RaceTagReadsTableEntity>().Where(filter), token, sharedAccessSignature);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// Row Id not needed for consult
        /// </summary>
        public class RaceTagReadsRowKeyDescriptor : IRowKeyDescriptor
        {
            public string RowKey => string.Empty;
        }

        public class RaceTagReadsPartitionKeyDescriptor : IPartitionKeyDescriptor
        {
            public string RaceCode { get; set; }

            public string TimingPointName { get; set; }

            /// <summary>
            /// For RaceCode R1 and TimingPointName Finish the key is race[R1]-timingpoint[Finish].
            /// Values that are not set leave their brackets empty.
            /// </summary>
            public string PartitionKey => $"race[{RaceCode}]-timingpoint[{TimingPointName}]";
        }

        public class RaceTagReadsTableEntity : TableStorageEntity<RaceTagReadsPartitionKeyDescriptor, RaceTagReadsRowKeyDescriptor>
        {
            public RaceTagReadsTableEntity(RaceTagReadsPartitionKeyDescriptor partitionKey, RaceTagReadsRowKeyDescriptor rowKey) : base(partitionKey, rowKey) { }

            /// <summary>
            /// TableQuery&lt;T&gt; requires a parameterless constructor so it can build entities
            /// from query results.
            /// </summary>
            public RaceTagReadsTableEntity() { }


            public int TipoLectura { get; set; }

            public int Antena { get; set; }

            public string Chip { get; set; }

            public Guid UniqueId { get; set; }

            public string Name { get; set; }

            public string TimingPoint { get; set; }

            public string RaceCode { get; set; }

            public DateTime Hora { get; set; }

            public DateTime HoraUTC { get; set; }

            public string Payload { get; set; }
        }
    }

    public static class RaceTagReadsProviderConverter
    {
        public static TagReadTsModel ToModel(this RaceTagReadsProvider.RaceTagReadsTableEntity data)
        {
            // The arguments are positional, so their order must follow the TagReadTsModel
            // constructor.
            return new TagReadTsModel(data.TipoLectura, data.Hora, data.HoraUTC, data.Chip, data.TimingPoint, data.RaceCode, data.ParsePayload(), data.Antena);
        }

        public static Dictionary<string, string> ParsePayload(this RaceTagReadsProvider.RaceTagReadsTableEntity data)
        {
            // A null, empty or whitespace payload gives null, not an empty dictionary.
            if (string.IsNullOrWhiteSpace(data.Payload))
                return null;

            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(data.Payload);
            }
            catch
            {
                // Malformed JSON, or a value that is itself an object or array, ends here, so the
                // row still converts with no extra data.
                return null;
            }
        }

        public static List<TagReadTsModel> ToModel(this List<RaceTagReadsProvider.RaceTagReadsTableEntity> data)
        {
            var result = new List<TagReadTsModel>();
            // Converts one-to-one in list order; a null list throws.
            data.ForEach(x => result.Add(x.ToModel()));

            return result;
        }
    }
}
