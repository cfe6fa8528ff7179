/*
 * Returns a comparator's QueryFieldName attribute text, or null when the member carries none.
 */
namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
    internal static class QueryComparatorExtension
    {
        public static string Value(this QueryComparator data)
        {
            return QueryFieldNameAttribute.GetQueryFieldName(data);
        }
    }
}
