/*
 * Holds a container's name, addresses, metadata and last modification time, plus its lease state
 * as text; ContainerHelper fills it in.
 */
using System;
using System.Collections.Generic;

namespace CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities
{
    public class BlobStorageContainer
    {
        public string ContainerName;
        public Uri StorageUri;
        public Uri Uri;
        public IDictionary<string, string> Metadata;
        public DateTimeOffset? LastModified;
        public string LeaseState;
        public string LeaseStatus;
        public string LeaseDuration;

        /// <summary>
        /// Always empty, since a container is the root of every blob path.
        /// </summary>
        public string Prefix
        {
            get { return ""; }
        }

    }
}
