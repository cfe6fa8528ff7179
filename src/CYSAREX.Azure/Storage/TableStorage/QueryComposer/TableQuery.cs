/*
 * Holds a filter string; this is the concrete type that QueryComposer builds and combines.
 */
namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
    public class TableQuery: ITableQuery
    {
        public string QueryValue { get; set; }
    }
}
