/*
 * Performs container, directory and file operations on blob storage and issues signed access
 * tokens for single files. Every request gets its CloudBlobClient from GetClient, built either
 * from the account held by AzureStorageManagerFactory or, for signature-based uploads, from the
 * token alone. Name-based calls resolve the container through ContainerHelper.ObtainContainer and
 * then run helpers on the CloudBlobContainer, each wrapped in TraceHelper.TraceExecution with a
 * message naming the arguments. The many overloads only unpack container, directory or file
 * objects into a container name, a prefix and a file name, then forward to one string-based
 * method. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using CYSAREX.Azure.Storage.BlobStorage.BlobStorageEntities;
using CYSAREX.Azure.Storage.BlobStorage.Helpers;

namespace CYSAREX.Azure.Storage.BlobStorage
{
    public class BlobStorageHandler : IBlobStorageHandler
    {
        #region Related to Blobs

        /// <summary>
        /// Without a signature, the client uses the account from AzureStorageManagerFactory. With
        /// one, it is built from the scheme-and-host part of the signature's URI with the token as
        /// credentials, so its requests can do only what that token grants. A new client is built
        /// on every call.
        /// </summary>
        private static CloudBlobClient GetClient(BlobStorageSharedAccessSignature sas = null)
        {
            if (sas == null)
                return AzureStorageManagerFactory.GetInstance().GetStorageManager().CreateCloudBlobClient();

            return new CloudBlobClient(new Uri(sas.GetStorageBaseUri()), new StorageCredentials(sas.Token));
        }

        /// <summary>
        /// Every name-based container, directory and file operation below starts here, so the
        /// lookup rules live in ContainerHelper.ObtainContainer.
        /// </summary>
        private static CloudBlobContainer GetBlobContainer(string containerName)
        {
            return ContainerHelper.ObtainContainer(GetClient(), containerName);
        }

        /// <summary>
        /// The container name comes from the first path segment of the signature's URI, and the
        /// client authenticates with the token instead of the factory's account.
        /// </summary>
        private static CloudBlobContainer GetBlobContainer(BlobStorageSharedAccessSignature sas)
        {
            return ContainerHelper.ObtainContainer(GetClient(sas), sas.GetContainerName());
        }

        /// <summary>
        /// Builds references only, with no request sent and no ContainerHelper lookup. This lets a
        /// token be signed for a file that does not exist yet, as a later upload through CreateFile
        /// with a signature requires.
        /// </summary>
        private static CloudBlob GetBlobFile(string containerName, string fileName)
        {
            return GetClient().GetContainerReference(containerName).GetBlobReference(fileName);
        }

        /// <summary>
        /// The file's FullPrefix serves as the blob path inside its container.
        /// </summary>
        public BlobStorageSharedAccessSignature GetSharedAccessSignatureToken(BlobStorageFile file, TimeSpan expireTime, BlockBlobStorageSharedAccessSignatureOptions options)
        {
            string containerName = file.ContainerName;

            return GetSharedAccessSignatureToken(file.FullPrefix, containerName, expireTime, options);
        }
        public BlobStorageSharedAccessSignature GetSharedAccessSignatureToken(string filePath, string containerName, TimeSpan expireTime, BlockBlobStorageSharedAccessSignatureOptions options)
        {
            // Permissions are OR-ed from the options, so all-false options yield None and a token
            // that permits nothing. WritePermission adds both Write and Add. A token meant for
            // CreateFile with a signature needs Write or Create, because that client has no other
            // credentials.
            SharedAccessBlobPermissions permissions = SharedAccessBlobPermissions.None;
            if (options.ListPermission)
                permissions |= SharedAccessBlobPermissions.List;
            if (options.ReadPermission)
                permissions |= SharedAccessBlobPermissions.Read;
            if (options.DeletePermission)
                permissions |= SharedAccessBlobPermissions.Delete;
            if (options.WritePermission)
                permissions |= SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.Add;
            if (options.CreatePermission)
                permissions |= SharedAccessBlobPermissions.Create;

            // filePath is the blob name inside the container, for example a/b.txt for a file in
            // folder a.
            CloudBlob blobBlob = GetBlobFile(containerName, filePath);

            // Validity starts at issue time and ends expireTime later on the UTC clock. A
            // 15-minute span gives a token usable for the next 15 minutes; a zero or negative span
            // gives one that is already expired.
            SharedAccessBlobPolicy readWritePolicy = new SharedAccessBlobPolicy
            {
                Permissions = permissions,
                SharedAccessStartTime = DateTimeOffset.UtcNow,
                SharedAccessExpiryTime = DateTimeOffset.UtcNow.Add(expireTime)
            };

            // Signing is computed locally from the key behind the factory's client. The returned
            // StorageUri is the blob's plain URI without the token, and
            // BlobStorageSharedAccessSignature later parses the container, folder and file name
            // back from it.
            string sasBlobToken = blobBlob.GetSharedAccessSignature(readWritePolicy);

            return new BlobStorageSharedAccessSignature
            {
                Token = sasBlobToken,
                StorageUri = blobBlob.Uri
            };
        }


        #endregion


        #region Methods relacionados con Containers


        /// <summary>
        /// Like RemoveContainer and ExistContainer, this passes the bare account client to
        /// ContainerHelper and skips the lookup in GetBlobContainer.
        /// </summary>
        public bool CreateContainer(string containerName)
        {
            return TraceHelper.TraceExecution($"Executing 'CreateContainer' (container: {containerName})", () =>
                ContainerHelper.CreateContainer(GetClient(), containerName));
        }

        public bool RemoveContainer(string containerName)
        {
            return TraceHelper.TraceExecution($"Executing 'RemoveContainer' (container: {containerName})", () =>
            {
                return ContainerHelper.RemoveContainer(GetClient(), containerName);
            });
        }

        public bool ExistContainer(string containerName)
        {
            return TraceHelper.TraceExecution($"Executing 'ExistContainer' (container: {containerName})", () =>
            {
                return ContainerHelper.ExistContainer(GetClient(), containerName);
            });
        }

        /// <summary>
        /// Lists every container visible to the account client, converted by
        /// ContainerHelper.ObtainContainers.
        /// </summary>
        public List<BlobStorageContainer> ObtainContainers()
        {
            return TraceHelper.TraceExecution("Executing 'ObtainsContainers'", () => ContainerHelper.ObtainContainers(GetClient()));
        }

        public BlobStorageContainer ObtainContainer(string containerName)
        {
            return TraceHelper.TraceExecution($"Executing 'ObtainContainer' (container: {containerName})",
                () =>
                {
                    return ContainerHelper.ObtainContainer(GetClient(), containerName)
                                          .GetBlobStorageContainer(true);
                });
        }
        /// <summary>
        /// Maps the library's BlobStoragePermissions to the SDK's container permissions and writes
        /// them in one request, replacing the container's current permission set.
        /// </summary>
        public void SetContainerPermissions(string containerName, BlobStoragePermissions permission)
        {
            TraceHelper.TraceExecution($"Executing 'SetContainerPermissions' (container: {containerName})", () =>
            {
                GetBlobContainer(containerName).SetPermissions(permission.GetBlobContainerPermissions());
            });
        }

        /// <summary>
        /// Only the container's name is used; its other fields are ignored.
        /// </summary>
        public void SetContainerPermissions(BlobStorageContainer container, BlobStoragePermissions permission)
        {
            SetContainerPermissions(container.ContainerName, permission);
        }

        /// <summary>
        /// Reads the permissions with a request and maps them back to BlobStoragePermissions, the
        /// reverse of SetContainerPermissions.
        /// </summary>
        public BlobStoragePermissions GetContainerPermissions(string containerName)
        {
            return TraceHelper.TraceExecution($"Executing 'GetContainerPermissions' (container: {containerName})",
                () => { return GetBlobContainer(containerName).GetPermissions().GetBlobStoragePermissions(); });
        }

        public BlobStoragePermissions GetContainerPermissions(BlobStorageContainer container)
        {
            return GetContainerPermissions(container.ContainerName);
        }

        #endregion

        #region Methods related to Directories

        /// <summary>
        /// Creates the directory at the container root by passing an empty parent prefix.
        /// </summary>
        public BlobStorageDirectory CreateDirectory(string containerName, string directoryName)
        {
            return TraceHelper.TraceExecution($"Executing 'CreateDirectory' (container: {containerName}, directoryname: {directoryName})",
                () => { return GetBlobContainer(containerName).CreateDirectory(string.Empty, directoryName); });
        }

        public BlobStorageDirectory CreateDirectory(BlobStorageContainer container, string directoryName)
        {
            return CreateDirectory(container.ContainerName, directoryName);
        }

        /// <summary>
        /// The trace message joins the two parts directly, so a parent prefix of reports/ and the
        /// name drafts show as reports/drafts.
        /// </summary>
        public BlobStorageDirectory CreateDirectory(string containerName, string parentDirectoryPrefix, string directoryName)
        {
            return TraceHelper.TraceExecution($"Executing 'CreateDirectory' (container: {containerName}, directoryname: {parentDirectoryPrefix}{directoryName})",
                () => { return GetBlobContainer(containerName).CreateDirectory(parentDirectoryPrefix, directoryName); });
        }

        /// <summary>
        /// Nests under the parent by passing on the parent's container name and Prefix.
        /// </summary>
        public BlobStorageDirectory CreateDirectory(BlobStorageDirectory parentDirectory, string directoryName)
        {
            return CreateDirectory(parentDirectory.ContainerName, parentDirectory.Prefix, directoryName);
        }

        public BlobStorageDirectory ObtainDirectory(BlobStorageContainer container, string directoryPrefix)
        {
            return ObtainDirectory(container.ContainerName, directoryPrefix);
        }

        /// <summary>
        /// GetDirectoryReference only builds a reference from the prefix, which is then converted
        /// into the library's directory model.
        /// </summary>
        public BlobStorageDirectory ObtainDirectory(string containerName, string directoryPrefix)
        {
            return TraceHelper.TraceExecution($"Executing 'ObtainDirectory' (container: {containerName}, directory: {directoryPrefix})",
                () =>
                {
                    return GetBlobContainer(containerName).GetDirectoryReference(directoryPrefix).GetBlobStorageDirectory(true);
                });
        }

        /// <summary>
        /// Passes the directory's Container object; that overload then takes its ContainerName,
        /// together with the directory's Prefix.
        /// </summary>
        public void RemoveDirectory(BlobStorageDirectory directory)
        {
            RemoveDirectory(directory.Container, directory.Prefix);
        }

        public void RemoveDirectory(BlobStorageContainer container, string directoryPrefix)
        {
            RemoveDirectory(container.ContainerName, directoryPrefix);
        }

        public void RemoveDirectory(string containerName, string directoryPrefix)
        {
            TraceHelper.TraceExecution($"Executing 'RemoveDirectory' (container: {containerName}, directory: {directoryPrefix})",
                () => { GetBlobContainer(containerName).RemoveDirectory(directoryPrefix); });
        }

        #endregion

        #region Methods related to Files

        public List<BlobStorageFile> ObtainFiles(BlobStorageDirectory directory)
        {
            return ObtainFiles(directory.ContainerName, directory.Prefix);
        }

        /// <summary>
        /// Lists files starting from the container object's own Prefix.
        /// </summary>
        public List<BlobStorageFile> ObtainFiles(BlobStorageContainer container)
        {
            return ObtainFiles(container.ContainerName, container.Prefix);
        }

        public List<BlobStorageFile> ObtainFiles(string containerName, string parentDirectoryPrefix)
        {
            return TraceHelper.TraceExecution($"Executing 'ObtainFiles' (container: {containerName}, prefix: {parentDirectoryPrefix})",
                () => { return GetBlobContainer(containerName).ObtainItems(parentDirectoryPrefix, false); });
        }


        /// <summary>
        /// Every name-based upload ends here. The stream goes to the container's CreateFile helper
        /// with false as its last argument.
        /// </summary>
        public BlobStorageFile CreateFile(string containerName, string parentDirectoryPrefix, string fileName, Stream fileContent)
        {
            return TraceHelper.TraceExecution($"Executing 'CreateFile' (container: {containerName}, prefix: {parentDirectoryPrefix}, filename: {fileName})",
                () =>
                {
                    return GetBlobContainer(containerName).CreateFile(parentDirectoryPrefix, fileName, fileContent, false);
                });
        }

        public BlobStorageFile CreateFile(string containerName, string parentDirectoryPrefix, string fileName, byte[] fileContent)
        {
            // The MemoryStream wraps the same array without copying it, so the array must not
            // change until the upload returns.
            return CreateFile(containerName, parentDirectoryPrefix, fileName, new MemoryStream(fileContent));
        }

        public BlobStorageFile CreateFile(string containerName, string parentDirectoryPrefix, string fileName, string fileContent)
        {
            // Text is encoded as UTF-8 without a byte order mark, since Encoding.UTF8.GetBytes
            // emits none.
            return CreateFile(containerName, parentDirectoryPrefix, fileName, Encoding.UTF8.GetBytes(fileContent));
        }

        public BlobStorageFile CreateFile(BlobStorageDirectory directory, string fileName, string fileContent)
        {
            return CreateFile(directory.ContainerName, directory.Prefix, fileName, fileContent);
        }

        public BlobStorageFile CreateFile(BlobStorageDirectory directory, string fileName, Stream fileContent)
        {
            return CreateFile(directory.ContainerName, directory.Prefix, fileName, fileContent);
        }

        public BlobStorageFile CreateFile(BlobStorageDirectory directory, string fileName, byte[] fileContent)
        {
            return CreateFile(directory.ContainerName, directory.Prefix, fileName, fileContent);
        }

        /// <summary>
        /// The container overloads upload to the container root by passing an empty parent prefix.
        /// </summary>
        public BlobStorageFile CreateFile(BlobStorageContainer container, string fileName, string fileContent)
        {
            return CreateFile(container.ContainerName, string.Empty, fileName, fileContent);
        }

        public BlobStorageFile CreateFile(BlobStorageContainer container, string fileName, Stream fileContent)
        {
            return CreateFile(container.ContainerName, string.Empty, fileName, fileContent);
        }

        public BlobStorageFile CreateFile(BlobStorageContainer container, string fileName, byte[] fileContent)
        {
            return CreateFile(container.ContainerName, string.Empty, fileName, fileContent);
        }


        /// <summary>
        /// Uploads using only the token. Container, folder prefix and file name are parsed from the
        /// signature's URI, so the token must still be valid and grant write access. This is the
        /// only upload path that passes true to the container's CreateFile helper.
        /// </summary>
        public BlobStorageFile CreateFile(BlobStorageSharedAccessSignature sas, Stream fileContent)
        {
            return TraceHelper.TraceExecution($"Executing 'CreateFile' (container: {sas.GetContainerName()}, prefix: {sas.GetDirectoryPrefix()}, filename: {sas.GetFileName()})",
                () =>
                {
                    return GetBlobContainer(sas).CreateFile(sas.GetDirectoryPrefix(), sas.GetFileName(), fileContent, true);
                });
        }

        public BlobStorageFile CreateFile(BlobStorageSharedAccessSignature sas, byte[] fileContent)
        {
            return CreateFile(sas, new MemoryStream(fileContent));
        }

        public BlobStorageFile CreateFile(BlobStorageSharedAccessSignature sas, string fileContent)
        {
            return CreateFile(sas, Encoding.UTF8.GetBytes(fileContent));
        }

        public void RemoveFile(string containerName, string parentDirectoryPrefix, string fileName)
        {
            TraceHelper.TraceExecution($"Executing 'RemoveFile' (container: {containerName}, prefix: {parentDirectoryPrefix}, filename: {fileName})",
                () => { GetBlobContainer(containerName).RemoveFile(parentDirectoryPrefix, fileName); });
        }

        public void RemoveFile(BlobStorageFile file)
        {
            RemoveFile(file.ContainerName, file.Prefix, file.FileName);
        }

        /// <summary>
        /// Uses the container object's Prefix as the parent prefix.
        /// </summary>
        public void RemoveFile(BlobStorageContainer container, string fileName)
        {
            RemoveFile(container.ContainerName, container.Prefix, fileName);
        }

        public void RemoveFile(BlobStorageDirectory directory, string fileName)
        {
            RemoveFile(directory.ContainerName, directory.Prefix, fileName);
        }

        public BlobStorageFile ObtainFile(string containerName, string parentDirectoryPrefix, string fileName)
        {
            return TraceHelper.TraceExecution($"Executing 'ObtainFile' (container: {containerName}, prefix: {parentDirectoryPrefix}, filename: {fileName})",
                () => { return GetBlobContainer(containerName).ObtainItem(parentDirectoryPrefix, fileName); });
        }

        public BlobStorageFile ObtainFile(BlobStorageDirectory directory, string fileName)
        {
            return ObtainFile(directory.ContainerName, directory.Prefix, fileName);
        }

        /// <summary>
        /// fullDirectoryPath is passed as the parent prefix, for example reports/drafts/ for a file
        /// two folders deep.
        /// </summary>
        public BlobStorageFile ObtainFile(BlobStorageContainer container, string fullDirectoryPath, string fileName)
        {
            return ObtainFile(container.ContainerName, fullDirectoryPath, fileName);
        }

        #endregion
    }
}
