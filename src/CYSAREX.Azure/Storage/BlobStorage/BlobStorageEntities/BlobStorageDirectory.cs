/*
 * Entity for a folder in a container, with its parent chain up to the root; its name and path are
 * derived from its URI.
 */
using System;
using System.Linq;

namespace CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities
{
    public class BlobStorageDirectory
    {
        public BlobStorageContainer Container;

        public string ContainerName
        {
            get { return Container.ContainerName; }
        }

        /// <summary>
        /// Directory URIs end in a slash, so the last segment of .../docs/a/b/ is "b/" and this
        /// yields "b".
        /// </summary>
        public string DirectoryName
        {
            get { return Uri.Segments.Last().Split('/').First(); }
        }

        /// <summary>
        /// Path inside the container, e.g. "a/b/" for that same URI.
        /// </summary>
        public string Prefix
        {
            get { return string.Join(string.Empty, Uri.Segments.Skip(2)); }
        }

        public Uri PrimaryStorageUri;
        public Uri SecondaryStorageUri { get; set; }
        public Uri Uri;

        public BlobStorageDirectory ParentDirectory;



    }
}
