/*
 * Three container access levels: private, public blobs, or a fully public container.
 */
namespace CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities
{
    public enum BlobStoragePermissions
    {
        Private = 0,
        PublicBlob = 1,
        PublicContainer = 2
    }
}
