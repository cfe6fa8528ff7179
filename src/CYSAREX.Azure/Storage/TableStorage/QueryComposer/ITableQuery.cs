/*
 * Holds a filter query string that callers can both read and overwrite.
 */
namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
   public interface ITableQuery
   {
      string QueryValue { get; set; }
   }
}
