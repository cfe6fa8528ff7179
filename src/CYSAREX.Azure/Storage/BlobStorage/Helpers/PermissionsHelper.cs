using Microsoft.WindowsAzure.Storage.Blob;
using CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities;

namespace CYSAREX.Azure.Storage.BlobStorage.Helpers
{
    internal static class PermissionsHelper
    {
        public static BlobContainerPermissions GetBlobContainerPermissions(this BlobStoragePermissions permission)
        {
            switch (permission)
            {
                case BlobStoragePermissions.PublicBlob:
                    return new BlobContainerPermissions
                    {
                        PublicAccess = BlobContainerPublicAccessType.Blob
                    };

                case BlobStoragePermissions.PublicContainer:
                    return new BlobContainerPermissions
                    {
                        PublicAccess = BlobContainerPublicAccessType.Container
                    };

                default:
                    return new BlobContainerPermissions
                    {
                        PublicAccess = BlobContainerPublicAccessType.Off
                    };
            }
        }

        public static BlobStoragePermissions GetBlobStoragePermissions(this BlobContainerPermissions permission)
        {
            switch (permission.PublicAccess)
            {
                case BlobContainerPublicAccessType.Container:
                    return BlobStoragePermissions.PublicContainer;

                case BlobContainerPublicAccessType.Blob:
                    return BlobStoragePermissions.PublicBlob;

                default:
                    return BlobStoragePermissions.Private;
            }
        }

    }
}
