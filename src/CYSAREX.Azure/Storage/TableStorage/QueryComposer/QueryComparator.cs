/*
 * Filter comparisons, each tagged with a format pattern: {0} is the property and {1} the value.
 * `StartWith` adds an exclusive upper bound {2}, so `RowKey`, a, b gives (RowKey ge a and RowKey
 * lt b).
 */
namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{

    public enum QueryComparator
    {
        // Equality Comparator
        [QueryFieldName("({0} eq {1})")]
        Equal,

        [QueryFieldName("({0} gt {1})")]
        GreaterThan,

        [QueryFieldName("({0} ge {1})")]
        GreaterThanOrEqual,

        [QueryFieldName("({0} lt {1})")]
        LessThan,

        [QueryFieldName("({0} le {1})")]
        LessThanOrEqual,

        [QueryFieldName("({0} ne {1})")]
        NotEqual,

        // Custom Comparator
        [QueryFieldName("({0} ge {1} and {0} lt {2})")]
        StartWith
    }
}
