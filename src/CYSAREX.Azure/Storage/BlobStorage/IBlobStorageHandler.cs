/*
 * Contract for blob storage work: containers, directory prefixes inside them, files, and shared
 * access signature tokens for a single file. Most operations are overloaded to address the same
 * target three ways: by name strings, by a container or directory object, or by an access
 * signature. A directory is always identified by a container plus a prefix, so name-based
 * overloads take both. Files can be created from text, a stream or a byte array. Container access
 * is expressed as a BlobStoragePermissions level, read and set either by container name or by
 * container object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities;

namespace CYSAREX.Azure.Storage.BlobStorage
{
    public interface IBlobStorageHandler
    {
        /// <summary>
        /// Both token overloads name one file, either by its file object or by path plus container
        /// name. expireTime is a TimeSpan, a lifetime rather than a fixed moment, and options
        /// choose what the token allows.
        /// </summary>
        BlobStorageSharedAccessSignature GetSharedAccessSignatureToken(BlobStorageFile file, TimeSpan expireTime, BlockBlobStorageSharedAccessSignatureOptions options);
        BlobStorageSharedAccessSignature GetSharedAccessSignatureToken(string filePath, string containerName, TimeSpan expireTime, BlockBlobStorageSharedAccessSignatureOptions options);
        bool CreateContainer(string containerName);
        bool RemoveContainer(string containerName);
        bool ExistContainer(string containerName);
        BlobStorageContainer ObtainContainer(string containerName);
        List<BlobStorageContainer> ObtainContainers();
        /// <summary>
        /// Permissions can be set and read by container name or by container object; the level is
        /// one of the three BlobStoragePermissions values.
        /// </summary>
        void SetContainerPermissions(string containerName, BlobStoragePermissions permission);
        void SetContainerPermissions(BlobStorageContainer container, BlobStoragePermissions permission);
        BlobStoragePermissions GetContainerPermissions(BlobStorageContainer container);
        BlobStoragePermissions GetContainerPermissions(string containerName);
        List<BlobStorageFile> ObtainFiles(BlobStorageContainer directory);
        BlobStorageDirectory CreateDirectory(string containerName, string directoryName);
        BlobStorageDirectory CreateDirectory(BlobStorageContainer container, string directoryName);
        /// <summary>
        /// parentDirectoryPrefix picks the existing prefix inside the container under which
        /// directoryName is placed, which allows nested directories by name alone.
        /// </summary>
        BlobStorageDirectory CreateDirectory(string containerName, string parentDirectoryPrefix, string directoryName);
        BlobStorageDirectory CreateDirectory(BlobStorageDirectory parentDirectory, string directoryName);
        BlobStorageDirectory ObtainDirectory(BlobStorageContainer container, string directoryPrefix);
        BlobStorageDirectory ObtainDirectory(string containerName, string directoryPrefix);
        /// <summary>
        /// A directory can be removed by its object, or by a container (object or name) plus the
        /// directory prefix.
        /// </summary>
        void RemoveDirectory(BlobStorageDirectory directory);
        void RemoveDirectory(BlobStorageContainer container, string directoryPrefix);
        void RemoveDirectory(string containerName, string directoryPrefix);
        List<BlobStorageFile> ObtainFiles(BlobStorageDirectory directory);
        List<BlobStorageFile> ObtainFiles(string containerName, string parentDirectoryPrefix);
        /// <summary>
        /// Each way of naming a target has three CreateFile overloads, for text, a stream or a byte
        /// array.
        /// </summary>
        BlobStorageFile CreateFile(string containerName, string parentDirectoryPrefix, string fileName, string fileContent);
        BlobStorageFile CreateFile(string containerName, string parentDirectoryPrefix, string fileName, Stream fileContent);
        BlobStorageFile CreateFile(string containerName, string parentDirectoryPrefix, string fileName, Byte[] fileContent);
        BlobStorageFile CreateFile(BlobStorageDirectory directory, string fileName, string fileContent);
        BlobStorageFile CreateFile(BlobStorageDirectory directory, string fileName, Stream fileContent);
        BlobStorageFile CreateFile(BlobStorageDirectory directory, string fileName, Byte[] fileContent);
        BlobStorageFile CreateFile(BlobStorageContainer container, string fileName, string fileContent);
        BlobStorageFile CreateFile(BlobStorageContainer container, string fileName, Stream fileContent);
        BlobStorageFile CreateFile(BlobStorageContainer container, string fileName, Byte[] fileContent);
        /// <summary>
        /// These overloads take no container, directory or file name: the target comes from the
        /// shared access signature alone.
        /// </summary>
        BlobStorageFile CreateFile(BlobStorageSharedAccessSignature sas, string fileContent);
        BlobStorageFile CreateFile(BlobStorageSharedAccessSignature sas, Stream fileContent);
        BlobStorageFile CreateFile(BlobStorageSharedAccessSignature sas, Byte[] fileContent);
        void RemoveFile(BlobStorageFile file);
        void RemoveFile(BlobStorageContainer container, string fileName);
        void RemoveFile(BlobStorageDirectory directory, string fileName);
        BlobStorageFile ObtainFile(string containerName, string parentDirectoryPrefix, string fileName);
        BlobStorageFile ObtainFile(BlobStorageDirectory directory, string fileName);
        /// <summary>
        /// Here the second string is a full directory path, not the parent prefix that the
        /// name-based ObtainFile overload takes.
        /// </summary>
        BlobStorageFile ObtainFile(BlobStorageContainer container, string fullDirectoryPath, string fileName);
    }
}
