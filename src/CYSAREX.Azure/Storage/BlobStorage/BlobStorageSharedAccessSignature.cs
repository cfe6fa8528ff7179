/*
 * Holds a file's token and plain URI, and splits that URI into the parts BlobStorageHandler needs
 * to write through the token.
 */
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Linq;

namespace CYSAREX.Azure.Storage.BlobStorage
{
    public class BlobStorageSharedAccessSignature
    {
        public string Token { get; set; }
        public Uri StorageUri { get; set; }

        /// <summary>
        /// The segments of /docs/a/b.txt are /, docs/, a/ and b.txt. Skipping the root and cutting
        /// at the slash gives docs.
        /// </summary>
        internal string GetContainerName()
        {
            return StorageUri.Segments.Skip(1).First().Split('/').First();
        }

        internal string GetDirectoryPrefix()
        {
            return string.Join(string.Empty, StorageUri.Segments.Skip(2).Take(StorageUri.Segments.Length - 3));
        }

        internal string GetFileName()
        {
            return StorageUri.Segments.Last();
        }

        /// <summary>
        /// Removes the path from the absolute URI, leaving the scheme, host and port.
        /// </summary>
        internal string GetStorageBaseUri()
        {
            return StorageUri.AbsoluteUri.Replace(StorageUri.AbsolutePath, string.Empty);
        }
    }

    public class BlobContainerStorageSharedAccessSignatureOptions
    {
        public bool ReadPermission { get; set; }
        public bool WritePermission { get; set; }
        public bool DeletePermission { get; set; }
        public bool ListPermission { get; set; }
    }

    public class BlockBlobStorageSharedAccessSignatureOptions
    {
        public bool ReadPermission { get; set; }
        public bool WritePermission { get; set; }
        public bool DeletePermission { get; set; }
        public bool ListPermission { get; set; }
        public bool CreatePermission { get; set; }
    }
}
