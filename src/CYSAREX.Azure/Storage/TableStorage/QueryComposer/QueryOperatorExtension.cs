/*
 * Returns an operator's QueryFieldName text, which CombineFilters uses as the word joining two
 * filters.
 */
namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
    internal static class QueryOperatorExtension
    {
        public static string Value(this QueryOperators data)
        {
            return QueryFieldNameAttribute.GetQueryFieldName(data);
        }
    }
}
