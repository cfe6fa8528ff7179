/*
 * Blob-level operations on a container: reading one file's details, listing the files under a
 * folder, uploading and deleting. Every path is a folder prefix plus a file name, which GetFileRef
 * turns into a block blob reference. Listing pages through the service with continuation tokens
 * and converts each block blob into a BlobStorageFile, fetching the attributes of both the blob
 * and its container. ObtainItems is the listing for callers and hides the folder placeholders that
 * DirectoryHelper creates. GetFilesList is also used internally to delete whole folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage.Blob;
using CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities;
using System.IO;
using Microsoft.WindowsAzure.Storage.Blob.Protocol;

namespace CYSAREX.Azure.Storage.BlobStorage.Helpers
{
    internal static class BlobHelper
    {
        /// <summary>
        /// Fetches the blob's attributes, so a blob that does not exist makes the fetch fail
        /// instead of returning an empty entity.
        /// </summary>
        public static BlobStorageFile ObtainItem(this CloudBlobContainer container, string prefix, string file)
        {
            return container.GetFileRef(prefix, file).GetBlobStorageFile();
        }
        /// <summary>
        /// Placeholder blobs are filtered out only after the full listing, so each still costs its
        /// attribute requests.
        /// </summary>
        public static List<BlobStorageFile> ObtainItems(this CloudBlobContainer container, string prefix = "", bool getAll = false)
        {
            return GetFilesList(container, prefix, getAll).Where((x) => !x.FileName.Equals(DirectoryHelper.EmptyFile)).ToList();
        }

        public static void RemoveFile(this CloudBlobContainer container, string prefix, string fileName)
        {
            container.GetFileRef(prefix, fileName).Delete();
        }

        /// <summary>
        /// Uploading replaces any existing blob of the same name. With usingSAS the container
        /// attributes are not fetched, so the returned Container carries only what the reference
        /// already knows.
        /// </summary>
        public static BlobStorageFile CreateFile(this CloudBlobContainer container, string prefix, string fileName, Stream fileContent, bool usingSAS = false)
        {
            var blob = container.GetFileRef(prefix, fileName);
            blob.UploadFromStream(fileContent);
            return blob.GetBlobStorageFile(fetchContainerData: !usingSAS);
        }
        /// <summary>
        /// With getAll the prefix is matched as a raw name prefix across the container, so "docs"
        /// also matches "docs2/x". Otherwise the prefix is treated as a folder reference ending in
        /// a delimiter. Both modes use flat listing, so files in nested folders are returned too.
        /// The listing also brings in snapshots, metadata and copy state, but not uncommitted or
        /// deleted blobs, whose attributes cannot be fetched.
        /// </summary>
        public static List<BlobStorageFile> GetFilesList(this CloudBlobContainer container, string prefix = "", bool getAll = false)
        {
            BlobContinuationToken continuationToken = null;

            var results = new List<BlobStorageFile>();

            CloudBlobDirectory containerDir = getAll ? null : container.GetDirectoryReference(prefix);

            do
            {
                var blobSegment = containerDir == null
                    ? container.ListBlobsSegmented(prefix: prefix, useFlatBlobListing: true, blobListingDetails: BlobListingDetails.Snapshots | BlobListingDetails.Metadata | BlobListingDetails.Copy, maxResults: AzureStorageConfiguration.MaxItemPerBatchRequest, currentToken: continuationToken, options: null, operationContext: null)
                    : containerDir.ListBlobsSegmented(useFlatBlobListing: true, blobListingDetails: BlobListingDetails.Snapshots | BlobListingDetails.Metadata | BlobListingDetails.Copy, maxResults: AzureStorageConfiguration.MaxItemPerBatchRequest, currentToken: continuationToken, options: null, operationContext: null);

                // A null token means the last page was read; the page size comes from
                // AzureStorageConfiguration.MaxItemPerBatchRequest.
                continuationToken = blobSegment.ContinuationToken;

                // Only block blobs are kept, so page and append blobs in the listing are skipped.
                // Each kept blob is converted with fresh attributes, costing one request for the
                // blob and one for its container.
                results.AddRange(blobSegment
                    .Results
                    .OfType<CloudBlockBlob>()
                    .Select((x) => x.GetBlobStorageFile(true)));
            }
            while (continuationToken != null);

            return results.ToList();
        }

        private static CloudBlockBlob GetFileRef(this CloudBlobContainer container, string prefix, string fileName)
        {
            return container.GetDirectoryRef(prefix).GetBlockBlobReference(fileName);
        }

        /// <summary>
        /// FetchAttributes runs before the properties are read so that length, content headers and
        /// lease state reflect the service rather than the reference.
        /// </summary>
        private static BlobStorageFile GetBlobStorageFile(this CloudBlockBlob item, bool fetchBlobData = true, bool fetchContainerData = true)
        {
            if (fetchBlobData)
                item.FetchAttributes();

            // Directory is null for a blob at the container root, detected when its parent's URI
            // path equals the container's. The lease casts map by numeric value, so the local
            // lease enums must keep the library's numbering.
            return new BlobStorageFile
            {
                Container = item.Container.GetBlobStorageContainer(fetchContainerData),
                Uri = item.Uri,
                PrimaryStorageUri = item.StorageUri.PrimaryUri,
                SecondaryStorageUri = item.StorageUri.SecondaryUri,
                Directory = item.Container.Uri.AbsolutePath == item.Parent.Uri.AbsolutePath ? null : item.Parent.GetBlobStorageDirectory(fetchContainerData),
                IsDeleted = item.IsDeleted,

                Snapshot = new SnapshotInfo
                {
                    IsSnapshot = item.IsSnapshot,
                    SnapshotUri = item.SnapshotQualifiedUri,
                    PrimarySnapshotStorageUri = item.SnapshotQualifiedStorageUri.PrimaryUri,
                    SecondarySnapshotStorageUri = item.SnapshotQualifiedStorageUri.SecondaryUri,
                    SnapshotTime = item.SnapshotTime
                },


                Properties = new Properties
                {
                    Length = item.Properties.Length,
                    ContentMD5 = item.Properties.ContentMD5,
                    ContentEncoding = item.Properties.ContentEncoding,
                    ContentLanguage = item.Properties.ContentLanguage,
                    ContentType = item.Properties.ContentType,
                    ContentDisposition = item.Properties.ContentDisposition,

                    BlobTierInferred = item.Properties.BlobTierInferred,
                    BlobTierLastModifiedTime = item.Properties.BlobTierLastModifiedTime,

                    AppendBlobCommittedBlockCount = item.Properties.AppendBlobCommittedBlockCount,
                    DeletedTime = item.Properties.DeletedTime,
                    IsIncrementalCopy = item.Properties.IsIncrementalCopy,

                    CacheControl = item.Properties.CacheControl,
                    LastModified = item.Properties.LastModified,

                    PageBlobSequenceNumber = item.Properties.PageBlobSequenceNumber,

                    LeaseDuration = (Properties.LeaseDurationProperty)item.Properties.LeaseDuration,
                    LeaseState = (Properties.LeaseStateProperty)item.Properties.LeaseState,
                    LeaseStatus = (Properties.LeaseStatusProperty)item.Properties.LeaseStatus,
                    RemainingDaysBeforePermanentDelete = item.Properties.RemainingDaysBeforePermanentDelete
                }
            };
        }

    }
}
