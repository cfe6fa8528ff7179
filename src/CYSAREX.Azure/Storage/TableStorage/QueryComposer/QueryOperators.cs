/*
 * Logical operators for joining filter expressions, each tagged with its keyword.
 */
namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
    public enum QueryOperators
    {
        [QueryFieldName("and")]
       And,

        [QueryFieldName("or")]
      Or
    }
}
