/*
 * Handles folders in a container, which exist only as shared name prefixes of blobs. A folder
 * becomes visible when an empty placeholder blob is uploaded into it, and it is removed by
 * deleting every blob under its prefix through the file helpers. Directory entities are built
 * recursively up to the container root.
 */
using System.Text;
using Microsoft.WindowsAzure.Storage.Blob;
using CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities;

namespace CYSAREX.Azure.Storage.BlobStorage.Helpers
{
    internal static class DirectoryHelper
    {
        /// <summary>
        /// Placeholder blob name; ObtainItems drops blobs with this name from its listings.
        /// </summary>
        public const string EmptyFile = ".empty";

        public static BlobStorageDirectory CreateDirectory(this CloudBlobContainer container, string prefix, string newDirectoryName)
        {
            var cloudDir = container.GetDirectoryRef(prefix).GetDirectoryReference(newDirectoryName);

            var blobEmpty = cloudDir.GetBlockBlobReference(EmptyFile);

            // Uploading overwrites an existing placeholder, so creating the same folder twice
            // succeeds.
            blobEmpty.UploadText(string.Empty, Encoding.UTF8);
            return cloudDir.GetBlobStorageDirectory();
        }

        public static void RemoveDirectory(this CloudBlobContainer container, string directoryName)
        {
            var cloudDir = container.GetDirectoryReference(directoryName);

            // getAll is true, so this matches by raw name prefix: folder "a" has Prefix "a/",
            // which keeps a sibling "ab/" out. The placeholder blob is included and deleted too.
            var files = container.GetFilesList(cloudDir.Prefix, true);

            files.ForEach((item) => container.RemoveFile(item.Prefix, item.FileName));
        }

        public static CloudBlobDirectory GetDirectoryRef(this CloudBlobContainer container, string prefix)
        {
            return container.GetDirectoryReference(prefix);
        }
        /// <summary>
        /// Walks parent references until it reaches a parent with an empty prefix, the container
        /// root, so a folder at depth three yields a chain of three entities. With
        /// fetchContainerData set, each level fetches the container's attributes again.
        /// </summary>
        public static BlobStorageDirectory GetBlobStorageDirectory(this CloudBlobDirectory directory, bool fetchContainerData = true)
        {
            return new BlobStorageDirectory
            {
                Container = directory.Container.GetBlobStorageContainer(fetchContainerData),
                ParentDirectory = string.IsNullOrEmpty(directory.Parent.Prefix) ? null : directory.Parent.GetBlobStorageDirectory(fetchContainerData),
                PrimaryStorageUri = directory.StorageUri.PrimaryUri,
                SecondaryStorageUri = directory.StorageUri.SecondaryUri,
                Uri = directory.Uri
            };
        }

    }
}
