/*
 * Tests of the Azure library's blob storage handler against Azurite: containers, folders and
 * files, container permissions, and an upload through a file's shared access signature. Each test
 * works in its own container and deletes it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CYSAREX.Azure.Storage.BlobStorage;
using CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities;
using Microsoft.WindowsAzure.Storage;
using Xunit;

namespace CYSAREX.Connector.Tests.Azure
{
    /// <summary>
    /// Every test here calls AzuriteStorage.Configure, which resets process-wide storage settings,
    /// so the class joins the AzureStorage collection and xUnit does not run it alongside other
    /// classes in that collection.
    /// </summary>
    [Collection("AzureStorage")]
    public class BlobStorageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own container; "azt-"
        /// plus 32 lower-case hex digits makes a 36-character name, which fits Azure's lower-case,
        /// 3 to 63 character rule.
        /// </summary>
        private readonly string _container = "azt-" + Guid.NewGuid().ToString("N");
        private readonly IBlobStorageHandler _blobs;

        /// <summary>
        /// Configure runs before GetInstance so that the handler is obtained only after the storage
        /// settings point at Azurite.
        /// </summary>
        public BlobStorageTests()
        {
            AzuriteStorage.Configure();
            _blobs = BlobStorageHandlerFactory.GetInstance();
            _blobs.CreateContainer(_container);
        }

        /// <summary>
        /// This also runs after ContainersAreCreatedListedAndRemoved, which has already removed the
        /// container itself.
        /// </summary>
        public void Dispose()
        {
            _blobs.RemoveContainer(_container);
        }

        [Fact]
        public void ContainersAreCreatedListedAndRemoved()
        {
            // The container already exists from the constructor, so a second create returns false
            // rather than throwing.
            Assert.False(_blobs.CreateContainer(_container));
            // The upper-case form of the name must still find the lower-case container.
            Assert.True(_blobs.ExistContainer(_container.ToUpper()));
            Assert.Contains(_blobs.ObtainContainers(), c => c.ContainerName == _container);
            Assert.Equal(_container, _blobs.ObtainContainer(_container).ContainerName);

            Assert.True(_blobs.RemoveContainer(_container));
            Assert.False(_blobs.ExistContainer(_container));
        }

        [Fact]
        public void FilesLiveInFoldersAndGoWithThem()
        {
            var docs = _blobs.CreateDirectory(_container, "docs");
            var drafts = _blobs.CreateDirectory(docs, "drafts");
            // A nested folder's prefix is its parent's prefix plus its own name and a slash:
            // "docs/" then "drafts" gives "docs/drafts/".
            Assert.Equal("docs/drafts/", drafts.Prefix);
            Assert.Equal("docs", drafts.ParentDirectory.DirectoryName);

            _blobs.CreateFile(docs, "a.txt", "hello");
            _blobs.CreateFile(drafts, "b.txt", new byte[] { 1, 2, 3 });
            _blobs.CreateFile(_blobs.ObtainContainer(_container), "root.txt", "r");
            // Listing docs also returns b.txt from the nested drafts folder but leaves out
            // root.txt, which lies outside the docs prefix.
            Assert.Equal(new[] { "a.txt", "b.txt" }, _blobs.ObtainFiles(docs).Select(f => f.FileName).OrderBy(n => n));

            // The folder is given by its full prefix, trailing slash included.
            var file = _blobs.ObtainFile(_container, "docs/drafts/", "b.txt");
            Assert.Equal(3, file.Properties.Length);
            Assert.Equal("docs/drafts/", file.Directory.Prefix);
            _blobs.RemoveFile(file);
            Assert.Equal(new[] { "a.txt" }, _blobs.ObtainFiles(docs).Select(f => f.FileName));

            // Removing docs also removes the drafts folder's file, so only root.txt is left in the
            // container.
            _blobs.RemoveDirectory(docs);
            Assert.Empty(_blobs.ObtainFiles(docs));
            Assert.Equal(new[] { "root.txt" }, _blobs.ObtainFiles(_container, "").Select(f => f.FileName));
        }

        [Fact]
        public void AFolderIsListedAndRemovedWhileAnUploadInBlocksIsUnfinished()
        {
            var docs = _blobs.CreateDirectory(_container, "docs");
            _blobs.CreateFile(docs, "a.txt", "hello");
            // PutBlock without a block list leaves an uncommitted blob; the listing must skip it,
            // and removing the folder must still succeed.
            var part = new AzuriteStorage().GetStorageManager().CreateCloudBlobClient().GetContainerReference(_container).GetBlockBlobReference("docs/part.bin");
            part.PutBlock(Convert.ToBase64String(new byte[] { 1 }), new MemoryStream(new byte[] { 1, 2, 3 }), null);

            Assert.Equal(new[] { "a.txt" }, _blobs.ObtainFiles(docs).Select(f => f.FileName));
            _blobs.RemoveDirectory(docs);
            Assert.Empty(_blobs.ObtainFiles(docs));
        }

        [Fact]
        public void ContainerPermissionsAreSetAndRead()
        {
            // A new container starts private.
            Assert.Equal(BlobStoragePermissions.Private, _blobs.GetContainerPermissions(_container));
            _blobs.SetContainerPermissions(_container, BlobStoragePermissions.PublicBlob);
            Assert.Equal(BlobStoragePermissions.PublicBlob, _blobs.GetContainerPermissions(_container));
        }

        [Fact]
        public void ASignatureWritesOnlyTheFileItNamesAndOnlyWhenItGrantsWriting()
        {
            // The upload reads the new blob's attributes back, so the token must also grant reading.
            var write = new BlockBlobStorageSharedAccessSignatureOptions { ReadPermission = true, WritePermission = true, CreatePermission = true };
            // The token is bound to the blob docs/c.txt, so CreateFile writes there, and "via sas"
            // is 7 bytes in UTF-8.
            var sas = _blobs.GetSharedAccessSignatureToken("docs/c.txt", _container, TimeSpan.FromMinutes(10), write);
            _blobs.CreateFile(sas, "via sas");
            Assert.Equal(Encoding.UTF8.GetByteCount("via sas"), _blobs.ObtainFile(_container, "docs/", "c.txt").Properties.Length);

            // Without write permission, the service refuses the upload, and the refusal comes back
            // as a StorageException.
            var readOnly = _blobs.GetSharedAccessSignatureToken("docs/d.txt", _container, TimeSpan.FromMinutes(10), new BlockBlobStorageSharedAccessSignatureOptions { ReadPermission = true });
            Assert.Throws<StorageException>(() => _blobs.CreateFile(readOnly, "refused"));
        }
    }
}
