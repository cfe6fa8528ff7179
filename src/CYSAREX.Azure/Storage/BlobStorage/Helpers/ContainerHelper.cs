/*
 * Extension methods on the storage client and container that resolve containers by name, create
 * them, delete them, test whether they exist and list them. They also convert a CloudBlobContainer
 * into the library's BlobStorageContainer entity. Every name-based method lowercases the name
 * before building the reference, because Azure Storage container names must be lowercase, so
 * "Docs" and "docs" address the same container. The directory and file helpers reuse the entity
 * conversion whenever they attach container details.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage.Blob;
using CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities;

namespace CYSAREX.Azure.Storage.BlobStorage.Helpers
{
    internal static class ContainerHelper
    {
        public static CloudBlobContainer ObtainContainer(this CloudBlobClient client, string containerName)
        {
            return client.GetContainerReference(containerName.ToLower());
        }

        /// <summary>
        /// Each listed container goes through GetBlobStorageContainer with its default, so one
        /// extra attribute request is made per container.
        /// </summary>
        public static List<BlobStorageContainer> ObtainContainers(this CloudBlobClient client)
        {

            return client
                .ListContainers()
                .Select((x) => GetBlobStorageContainer(x)).ToList();
        }

        public static bool ExistContainer(this CloudBlobClient client, string containerName)
        {
            return client.GetContainerReference(containerName.ToLower()).Exists();
        }

        /// <summary>
        /// Returns true only when this call created the container; false means it already existed.
        /// </summary>
        public static bool CreateContainer(this CloudBlobClient client, string containerName)
        {
            return client.GetContainerReference(containerName.ToLower())
                        .CreateIfNotExists();
        }

        /// <summary>
        /// Returns true only when a container was actually deleted.
        /// </summary>
        public static bool RemoveContainer(this CloudBlobClient client, string containerName)
        {
            return client.GetContainerReference(containerName.ToLower())
                          .DeleteIfExists();
        }

        /// <summary>
        /// When fetchContainerData is false the attributes are not refreshed, so Metadata,
        /// LastModified and the lease fields hold only what the reference already carries. Lease
        /// values become strings here, unlike the enums used for files.
        /// </summary>
        public static BlobStorageContainer GetBlobStorageContainer(this CloudBlobContainer container, bool fetchContainerData = true)
        {
            if (fetchContainerData)
                container.FetchAttributes();

            return new BlobStorageContainer
            {
                ContainerName = container.Name,
                StorageUri = container.StorageUri.PrimaryUri,
                Uri = container.Uri,
                Metadata = container.Metadata,
                LastModified = container.Properties.LastModified,
                LeaseState = container.Properties.LeaseState.ToString(),
                LeaseStatus = container.Properties.LeaseStatus.ToString(),
                LeaseDuration = container.Properties.LeaseDuration.ToString()
            };
        }
    }
}
