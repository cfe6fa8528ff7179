/*
 * Tests of the Azure library's table storage part against Azurite: single and bulk writes through
 * a typed table, point reads, queries whole, capped and paged, filters built by QueryComposer on
 * keys and on long, bool, Guid and date columns, the table-level helpers and an account signature
 * limited to some operations. Each test gets the class's table created empty, and removes it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYSAREX.Azure.Storage.TableStorage;
using CYSAREX.Azure.Storage.TableStorage.Descriptors;
using CYSAREX.Azure.Storage.TableStorage.QueryComposer;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using Xunit;
using Filter = CYSAREX.Azure.Storage.TableStorage.QueryComposer.QueryComposer<CYSAREX.Azure.Storage.TableStorage.QueryComposer.TableQuery, CYSAREX.Azure.Storage.TableStorage.QueryComposer.TableProperties>;
using Columns = CYSAREX.Azure.Storage.TableStorage.QueryComposer.QueryComposer<CYSAREX.Azure.Storage.TableStorage.QueryComposer.TableQuery, CYSAREX.Connector.Tests.Azure.TableStorageTests.RunColumns>;

namespace CYSAREX.Connector.Tests.Azure
{
    /// <summary>
    /// Runs one after another with the other storage tests, since they share the storage
    /// configuration.
    /// </summary>
    [Collection("AzureStorage")]
    public class TableStorageTests : IDisposable
    {
        public class RunsTable : ITableDescriptor
        {
            /// <summary>
            /// Static, so every test in this class uses the same table. The constructor re-creates
            /// it and Dispose removes it around each test. "azt" plus 32 hex digits is 35 letters
            /// and digits, within the naming rules for Azure tables.
            /// </summary>
            public static readonly string Name = "azt" + Guid.NewGuid().ToString("N");
            public string TableName => Name;
        }

        public class RaceKey : IPartitionKeyDescriptor
        {
            public string Race { get; set; }
            /// <summary>
            /// For example, Race "r" gives the partition key "race-r", which the raw Retrieve calls
            /// below use.
            /// </summary>
            public string PartitionKey => "race-" + Race;
        }

        public class BibKey : IRowKeyDescriptor
        {
            public string Bib { get; set; }
            public string RowKey => Bib;
        }

        public class Run : TableStorageEntity<RaceKey, BibKey>
        {
            /// <summary>
            /// TableQuery&lt;Run&gt; needs a parameterless constructor to build the entities it
            /// reads.
            /// </summary>
            public Run() { }
            public Run(string race, string bib, string name, int laps) : base(new RaceKey { Race = race }, new BibKey { Bib = bib })
            {
                Name = name;
                Laps = laps;
                // An ETag of "*" matches any stored version, so Merge, Replace and Delete succeed
                // on an object built fresh, without reading the row first.
                ETag = "*";
            }
            public string Name { get; set; }
            public int Laps { get; set; }
            public long Total { get; set; }
            public bool Done { get; set; }
            public Guid Id { get; set; }
        }

        public enum RunColumns
        {
            /// <summary>
            /// QueryFieldName ties each enum member to the property name used in the filters that
            /// Columns builds.
            /// </summary>
            [QueryFieldName("Total")] Total,
            [QueryFieldName("Done")] Done,
            [QueryFieldName("Id")] Id
        }

        /// <summary>
        /// Each test instance gets its own typed table wrapper over the shared table.
        /// </summary>
        private readonly TableStorage<Run, RunsTable, RaceKey, BibKey> _runs = new TableStorage<Run, RunsTable, RaceKey, BibKey>(new RunsTable());

        public TableStorageTests()
        {
            AzuriteStorage.Configure();
            // Together with the removal in Dispose, each test starts with the table present and
            // empty.
            TableHandler<RunsTable>.CreateIfNotExists();
        }

        public void Dispose()
        {
            TableHandler<RunsTable>.RemoveIfExists();
        }

        /// <summary>
        /// Returns null when no row has these keys, as the delete checks rely on.
        /// </summary>
        private Run Get(string race, string bib) => _runs.Get(new RaceKey { Race = race }, new BibKey { Bib = bib });

        /// <summary>
        /// Runs the filter over the whole table and returns the matching row keys sorted, so the
        /// results compare independently of storage order.
        /// </summary>
        private IEnumerable<string> RowKeys(ITableQuery filter) => _runs.QueryAll(new TableQuery<Run>().Where(filter.QueryValue)).Select(r => r.RowKey).OrderBy(k => k);

        /// <summary>
        /// For example, Bibs(3) gives b1, b2 and b3 in race "r", named N1 to N3, with 1 to 3 laps.
        /// </summary>
        private List<Run> Bibs(int count) => Enumerable.Range(1, count).Select(i => new Run("r", "b" + i, "N" + i, i)).ToList();

        [Fact]
        public async Task SingleRowsAreInsertedMergedReplacedAndDeleted()
        {
            _runs.Insert(new Run("r", "b1", "Ana", 1));
            // A second insert with the same keys is refused with a StorageException.
            Assert.Throws<StorageException>(() => _runs.Insert(new Run("r", "b1", "Ana", 1)));

            _runs.Merge(new Run("r", "b1", null, 2));
            // The merge leaves out the null Name and keeps "Ana", giving ("Ana", 2). The Replace
            // below drops it, giving (null, 3).
            Assert.Equal(("Ana", 2), (Get("r", "b1").Name, Get("r", "b1").Laps));
            _runs.Replace(new Run("r", "b1", null, 3));
            Assert.Equal((null, 3), (Get("r", "b1").Name, Get("r", "b1").Laps));

            await _runs.InsertOrMergeAsync(new Run("r", "b1", "Bo", 4));
            var handler = TableStorageHandlerFactory.GetInstance();
            // Reads the raw row by table name and keys, with null in place of the signature that
            // the signature test passes.
            Assert.Equal("Bo", handler.Retrieve<DynamicTableEntity>(RunsTable.Name, "race-r", "b1", null).Properties["Name"].StringValue);
            Assert.Equal(4, (await handler.RetrieveAsync<DynamicTableEntity>(RunsTable.Name, "race-r", "b1", null)).Properties["Laps"].Int32Value);

            // Only the keys and the "*" ETag matter for the delete. Afterwards both the typed and
            // the raw read find nothing.
            await _runs.DeleteAsync(new Run("r", "b1", null, 0));
            Assert.Null(Get("r", "b1"));
            Assert.Null(handler.Retrieve<DynamicTableEntity>(RunsTable.Name, "race-r", "b1", null));
        }

        [Fact]
        public void BulkWritesGoInBatches()
        {
            _runs.Insert(Bibs(5));
            // All six rows end with 10 laps. b1 to b5 keep their names N1 to N5, and b6 is new
            // with a null name. Sorting by laps and then by row key gives N1 to N5, then null.
            _runs.InsertOrMerge(Bibs(6).Select(r => new Run("r", r.RowKey, null, 10)).ToList());
            Assert.Equal(new[] { "N1", "N2", "N3", "N4", "N5", null }, _runs.QueryAll(new TableQuery<Run>()).OrderBy(r => r.Laps).ThenBy(r => r.RowKey).Select(r => r.Name));

            _runs.InsertOrReplace(Bibs(3));
            _runs.Replace(Bibs(2));
            // InsertOrReplace resets b1 to b3 to 1 to 3 laps, and Replace sets b1 and b2 again.
            // Only b4, b5 and b6 keep 10 laps, hence 3.
            Assert.Equal(3, _runs.QueryAll(new TableQuery<Run>()).Count(r => r.Laps == 10));

            _runs.Delete(Bibs(6));
            Assert.Empty(_runs.QueryAll(new TableQuery<Run>()));
        }

        [Fact]
        public async Task QueriesReturnAllSomeOrOnePageAtATime()
        {
            _runs.Insert(Bibs(5));
            Assert.Equal(5, _runs.QueryAll(new TableQuery<Run>()).Count);
            // The second argument caps the rows returned. With Take(2) pages, asking for 4 rows
            // still returns 4, so the async query reads on past the first page until the cap is
            // reached.
            Assert.Equal(3, _runs.Query(new TableQuery<Run>(), 3).Count);
            Assert.Equal(4, (await _runs.QueryAsync(new TableQuery<Run>().Take(2), 4)).Count);

            var pages = 0;
            var read = 0;
            TableContinuationToken token = null;
            do
            {
                // With 5 rows and pages of 2, the pages hold 2, 2 and 1, and the token is null
                // after the third page. That gives (3, 5).
                var page = _runs.PaginatedQuery(new TableQuery<Run>().Take(2), token);
                read += page.Item1.Count;
                token = page.Item2;
                pages++;
            } while (token != null);
            Assert.Equal((3, 5), (pages, read));
        }

        [Fact]
        public void ComposedFiltersSelectRows()
        {
            _runs.Insert(new List<Run> { new Run("r", "a1", "A", 1), new Run("r", "b1", "B", 1), new Run("r", "b2", "C", 1), new Run("r", "c1", "D", 1) });
            _runs.Insert(new Run("s", "b3", "E", 1));

            var startsWithB = Filter.GenerateFilterCondition(TableProperties.RowKey, QueryComparator.StartWith, "b");
            var raceR = Filter.GenerateFilterCondition(TableProperties.PartitionKey, QueryComparator.Equal, "race-r");
            var filter = Filter.CombineFilters(startsWithB, QueryOperators.And, raceR);
            // Of the rows starting with "b", b3 is in race "s", so only b1 and b2 match both
            // conditions.
            Assert.Equal(new[] { "b1", "b2" }, _runs.QueryAll(new TableQuery<Run>().Where(filter.QueryValue)).Select(r => r.RowKey).OrderBy(k => k));

            // "b3" is at least "b" and below "c", so it fails both sides. Only a1 and c1 match.
            var either = Filter.CombineFilters(Filter.GenerateFilterCondition(TableProperties.RowKey, QueryComparator.LessThan, "b"), QueryOperators.Or,
                Filter.GenerateFilterCondition(TableProperties.RowKey, QueryComparator.GreaterThanOrEqual, "c"));
            Assert.Equal(new[] { "a1", "c1" }, _runs.QueryAll(new TableQuery<Run>().Where(either.QueryValue)).Select(r => r.RowKey).OrderBy(k => k));
        }

        [Fact]
        public void FiltersOnTypedColumnsSelectRows()
        {
            var id = Guid.NewGuid();
            _runs.Insert(new List<Run> { new Run("r", "b1", "A", 1) { Total = 7, Done = true, Id = id }, new Run("r", "b2", "B", 1) });
            // The long literal 7L matches the long Total column.
            Assert.Equal(new[] { "b1" }, RowKeys(Columns.GenerateFilterCondition(RunColumns.Total, QueryComparator.Equal, 7L)));
            Assert.Equal(new[] { "b1" }, RowKeys(Columns.GenerateFilterCondition(RunColumns.Done, QueryComparator.Equal, true)));
            Assert.Equal(new[] { "b1" }, RowKeys(Columns.GenerateFilterCondition(RunColumns.Id, QueryComparator.Equal, id)));
            // A local time, which tells from UTC where the machine's zone is not UTC.
            Assert.Equal(new[] { "b1", "b2" }, RowKeys(Filter.GenerateFilterCondition(TableProperties.Timestamp, QueryComparator.GreaterThan, DateTime.Now.AddMinutes(-5))));
        }

        [Fact]
        public void TablesAreListedCheckedAndRemoved()
        {
            Assert.True(TableHandler<RunsTable>.Exists());
            Assert.Contains(RunsTable.Name, TableStorageHelpers.GetTableList());
            // Create, unlike CreateIfNotExists, throws when the table already exists.
            Assert.Throws<StorageException>(() => TableHandler<RunsTable>.Create());

            // True when a table was removed and false when none was there. Dispose's
            // RemoveIfExists then finds no table.
            Assert.True(TableStorageHelpers.RemoveTable(RunsTable.Name));
            Assert.False(TableHandler<RunsTable>.Exists());
            Assert.False(TableStorageHelpers.RemoveTable(RunsTable.Name));
        }

        [Fact]
        public void AnAccountSignatureAllowsOnlyWhatItGrants()
        {
            // The signature grants add and query only, so the insert and the point read succeed
            // and the delete is refused.
            var sas = _runs.GetSharedAccessSignatureToken(TimeSpan.FromMinutes(10), new TableStorageSharedAccessSignatureOptions { AddPermission = true, QueryPermission = true });
            _runs.Insert(new Run("r", "b1", "Ana", 1), sas);
            // A point read: for queries Azurite asks a container-level signature, where the
            // service asks an object-level one like this.
            Assert.Equal("Ana", TableStorageHandlerFactory.GetInstance().Retrieve<DynamicTableEntity>(RunsTable.Name, "race-r", "b1", sas).Properties["Name"].StringValue);
            Assert.Throws<StorageException>(() => _runs.Delete(new Run("r", "b1", null, 0), sas));
        }
    }
}
