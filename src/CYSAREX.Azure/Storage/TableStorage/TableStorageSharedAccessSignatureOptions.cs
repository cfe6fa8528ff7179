/*
 * Flags that choose which table operations a signed access token should allow.
 */
namespace CYSAREX.Azure.Storage.TableStorage
{
    public class TableStorageSharedAccessSignatureOptions
    {
        public bool AddPermission { get; set; }
        public bool UpdatePermission { get; set; }
        public bool DeletePermission { get; set; }
        public bool QueryPermission { get; set; }
    }
}
