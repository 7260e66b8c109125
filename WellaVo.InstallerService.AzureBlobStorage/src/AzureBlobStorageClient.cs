/*
 * Wraps one Azure Blob Storage container behind a single shared instance: callers get it from
 * GetInstance, then call Connect, which sets the account, client and container fields that every
 * other method reads. Uploads refuse to overwrite an existing blob, and downloads, deletes and
 * link lookups refuse missing blobs, each by throwing StorageException. Releases sit in top-level
 * virtual folders named like "1.2.10/". GetLatestVersion and DownLoadLatestAppVersion parse those
 * folder names as System.Version and pick the highest, and DownLoadLatestAppVersion then downloads
 * one block blob from that folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace WellaVo.InstallerService.AzureBlobStorage
{
    public class AzureBlobStorageClient
    {
        /// <summary>
        /// Every caller shares this instance and its fields, so calling Connect again switches the
        /// container for all of them.
        /// </summary>
        private static readonly AzureBlobStorageClient client = new AzureBlobStorageClient();

        private CloudStorageAccount storageAccount;
        private CloudBlobClient cloudBlobClient;
        private CloudBlobContainer cloudBlobContainer;

        private AzureBlobStorageClient() { }

        public static AzureBlobStorageClient GetInstance()
        {
            return client;
        }

        /// <summary>
        /// Must run before any other member, since every operation uses the container set here.
        /// It runs synchronously, so the container is ready and any failure reaches the caller
        /// when it returns.
        /// </summary>
        public void Connect(string connectionString, string containerName)
        {
            // The connection string is checked before the container name, so a blank container
            // name throws after cloudBlobClient has already been replaced.
            if (String.IsNullOrWhiteSpace(connectionString) || !CloudStorageAccount.TryParse(connectionString, out storageAccount))
            {
                throw new StorageException("Invalid connection string.");
            }

            cloudBlobClient = storageAccount.CreateCloudBlobClient();

            if (String.IsNullOrWhiteSpace(containerName))
            {
                throw new StorageException("Invalid container name.");
            }

            // Lowercases the name and turns any other character into a dash, e.g. "My_App 2"
            // becomes "my-app-2".
            var prepareContainerName = PrepareContainerName(containerName);
            cloudBlobContainer = cloudBlobClient.GetContainerReference(prepareContainerName);
            var isContainerExist = cloudBlobContainer.Exists();

            if (isContainerExist) return;

            // Only a newly created container gets blob-level public read, so the URIs returned by
            // UploadBlob and GetDownloadLink can be read without credentials. An existing
            // container keeps its current permissions.
            cloudBlobContainer.Create();

            // creates public access
            cloudBlobContainer.SetPermissions(new BlobContainerPermissions
            {
                PublicAccess = BlobContainerPublicAccessType.Blob
            });
        }

        /// <summary>
        /// Removes the container together with all its blobs. Connect must run again to recreate it
        /// before further uploads.
        /// </summary>
        public void DropContainer()
        {
            cloudBlobContainer.Delete();
        }

        public async Task UploadFile(string localFilePath)
        {
            // Only the file name part becomes the blob name, so "C:\out\setup.msi" is stored as
            // "setup.msi" at the container root.
            var filename = System.IO.Path.GetFileName(localFilePath);

            var blob = cloudBlobContainer.GetBlockBlobReference(filename);

            if (blob.Exists())
            {
                throw new StorageException($"File with name {filename} already exists in the storage.");
            }

            await blob.UploadFromFileAsync(localFilePath);
        }

        public async Task<string> UploadBlob(byte[] blobData, string blobName)
        {
            var blob = cloudBlobContainer.GetBlockBlobReference(blobName);

            if (blob.Exists())
            {
                throw new StorageException($"File with name {blobName} already exists in the storage.");
            }

            await blob.UploadFromByteArrayAsync(blobData, 0, blobData.Length);

            // Returns the blob's absolute URI, the same form GetDownloadLink returns.
            return blob.Uri.ToString();
        }

        public async Task DeleteFile(string filename)
        {
            var blob = cloudBlobContainer.GetBlockBlobReference(filename);

            if (!blob.Exists())
            {
                throw new StorageException($"File with name {filename} doesn't exists in the storage.");
            }

            await blob.DeleteAsync();
        }

        public async Task<byte[]> DownloadFile(string filename)
        {
            var blob = cloudBlobContainer.GetBlockBlobReference(filename);

            if (!blob.Exists())
            {
                throw new StorageException($"File with name {filename} doesn't exists in the storage.");
            }

            byte[] data = null;

            // The whole blob is buffered in memory before the array is returned.
            using (var memStream = new System.IO.MemoryStream())
            {
                await blob.DownloadToStreamAsync(memStream);

                data = memStream.ToArray();
            }

            return data;
        }

        public string GetDownloadLink(string fileName)
        {
            var blob = cloudBlobContainer.GetBlockBlobReference(fileName);

            if (!blob.Exists())
            {
                throw new StorageException($"File with name {fileName} doesn't exists in the storage.");
            }

            return blob.Uri.ToString();
        }

        public string GetLatestVersion()
        {
            // Without a flat listing, only top-level items come back, and folders appear as
            // CloudBlobDirectory prefixes. Any folder whose name is not a version, such as
            // "docs/", makes new Version throw. With no folders the result is null. Sorting by
            // Version compares numbers, so "1.2.10" ranks above "1.2.9", unlike a string sort.
            return cloudBlobContainer
                .ListBlobs()
                .Where((blobItem, type) => blobItem is CloudBlobDirectory)
                .ToList()
                .Select(x => (x as CloudBlobDirectory).Prefix.TrimEnd('/'))
                .Select(x => new Version(x))
                .OrderByDescending(x => x)
                .Select(x => x.ToString())
                .FirstOrDefault();
        }

        private string PrepareContainerName(string containerName)
        {
            // This will lowercase the container name and replace
            // anything that isn't a letter, number or - with -.
            var c = containerName.ToLower();
            var regex = new Regex("[^a-z0-9-]");

            c = regex.Replace(c, @"-");

            return c;
        }

        private CloudBlobDirectory GetLatestVersionDirectory(IEnumerable<IListBlobItem> blobList)
        {
            var directoryBlob = blobList
                .Where((blobItem, type) => blobItem is CloudBlobDirectory)
                .ToList();

            // Version.ToString normalizes the text, so a folder "01.2/" yields "1.2". The lookup
            // below compares normalized strings for the same reason.
            string latestVersion = directoryBlob
                .Select(x => (x as CloudBlobDirectory).Prefix.TrimEnd('/'))
                .Select(x => new Version(x))
                .OrderByDescending(x => x)
                .Select(x => x.ToString())
                .FirstOrDefault();

            // The folder whose whole name is the latest version, e.g. "1.2.10/" and not "1.1.2.10/".
            var latestVersionDirectory = directoryBlob
                .FirstOrDefault(x => new Version((x as CloudBlobDirectory).Prefix.TrimEnd('/')).ToString() == latestVersion);

            return (latestVersionDirectory as CloudBlobDirectory);
        }

        private string GetLatestVersionFileName(CloudBlobDirectory cloudBlobDirectory)
        {
            string fileName = null;
            // Only block blobs directly in the folder are considered, and the last one listed
            // wins. The service lists names in lexical order, so with "a.msi" and "b.exe" the
            // result is "b.exe". Returns null if the folder holds none.
            foreach (var blobItem in cloudBlobDirectory.ListBlobs().Where((blobItem, type) => blobItem is CloudBlockBlob))
            {
                fileName = (blobItem as CloudBlockBlob).Name;
            }
            return fileName;
        }

        public async Task<Dictionary<string, byte[]>> DownLoadLatestAppVersion()
        {
            var setupData = new Dictionary<string, byte[]>();
            var blobList = cloudBlobContainer.ListBlobs();
            var latestVersionDirectory = GetLatestVersionDirectory(blobList);
            // A missing version folder or file gives an empty dictionary rather than an exception.
            if (latestVersionDirectory == null) return setupData;

            var blobFileName = GetLatestVersionFileName(latestVersionDirectory);
            if (blobFileName == null) return setupData;

            // Name holds the full path including the folder prefix, which is what DownloadFile
            // needs.
            var blobData = await DownloadFile(blobFileName);

            //remove directory prefix from blob file name 
            var idxDir = blobFileName.IndexOf(latestVersionDirectory.Prefix);
            // Example: "1.2.10/setup.msi" with prefix "1.2.10/" becomes the key "setup.msi".
            var sourceFileName = idxDir < 0 ? blobFileName : blobFileName.Remove(idxDir, latestVersionDirectory.Prefix.Length);

            setupData.Add(sourceFileName, blobData);

            return setupData;
        }

    }
}
