/*
 * Plain entities describing a stored file: its container, URIs, folder, snapshot details and a
 * copy of the blob properties. BlobHelper fills them in. The name and folder path are not stored
 * but derived from the blob URI, and deleting a folder rebuilds each blob reference from these
 * derived values.
 */
using System;
using System.Linq;

namespace CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities
{
    public class BlobStorageFile
    {
        public BlobStorageContainer Container;

        /// <summary>
        /// Throws if Container is null; BlobHelper always sets it.
        /// </summary>
        public string ContainerName
        {
            get { return Container.ContainerName; }
        }

        public Uri PrimaryStorageUri;
        public Uri SecondaryStorageUri;
        public Uri Uri;

        public bool IsDeleted { get; set; }

        public BlobStorageDirectory Directory;
        public SnapshotInfo Snapshot;

        /// <summary>
        /// Last URI segment, e.g. "file.txt" for .../docs/a/b/file.txt; Uri must be set.
        /// </summary>
        public string FileName
        {
            get { return Uri.Segments.Last(); }
        }

        /// <summary>
        /// Folder path inside the container, with a trailing slash. The segments of
        /// .../docs/a/b/file.txt are "/", "docs/", "a/", "b/" and "file.txt"; skipping the root and
        /// the container and dropping the file leaves "a/b/". A file at the root gives an empty
        /// string.
        /// </summary>
        internal string Prefix
        {
            get { return string.Join(string.Empty, Uri.Segments.Skip(2).Take(Uri.Segments.Length - 3)); }
        }

        /// <summary>
        /// Blob name relative to the container, e.g. "a/b/file.txt".
        /// </summary>
        internal string FullPrefix
        {
            get { return Prefix + FileName; }
        }

        public Properties Properties { get; set; }
    }

    public class SnapshotInfo
    {
        public bool IsSnapshot { get; set; }
        public Uri SnapshotUri { get; set; }
        public Uri PrimarySnapshotStorageUri { get; set; }
        public Uri SecondarySnapshotStorageUri { get; set; }
        public DateTimeOffset? SnapshotTime { get; set; }
    }

    public class Properties
    {
        public long? Length { get; set; }
        public string ContentMD5 { get; set; }
        public string ContentEncoding { get; set; }
        public string ContentLanguage { get; set; }
        public string ContentType { get; set; }
        public string ContentDisposition { get; set; }
        public int? RemainingDaysBeforePermanentDelete { get; set; }
        public bool? BlobTierInferred { get; set; }
        public DateTimeOffset? BlobTierLastModifiedTime { get; set; }
        public int? AppendBlobCommittedBlockCount { get; set; }
        public DateTimeOffset? DeletedTime { get; set; }
        public bool IsIncrementalCopy { get; set; }
        public string CacheControl { get; set; }
        public DateTimeOffset? LastModified { get; set; }
        public long? PageBlobSequenceNumber { get; set; }
        public LeaseDurationProperty LeaseDuration { get; set; }
        public LeaseStateProperty LeaseState { get; set; }
        public LeaseStatusProperty LeaseStatus { get; set; }

        public enum LeaseDurationProperty
        {
            Unspecified = 0,
            Available = 1,
            Infinite = 2
        }

        public enum LeaseStateProperty
        {
            Unspecified = 0,
            Available = 1,
            Leased = 2,
            Expired = 3,
            Breaking = 4,
            Broken = 5
        }

        public enum LeaseStatusProperty
        {
            Unspecified = 0,
            Locked = 1,
            Unlocked = 2
        }
        
    }
}
