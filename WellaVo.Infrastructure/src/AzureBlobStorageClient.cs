/*
 * Wraps one Azure blob container behind a process-wide singleton. GetInstance hands out the same
 * object, and Connect must run first: it parses the connection string, then opens or creates the
 * container. Every other method reads the container reference that Connect stores. Upload methods
 * refuse to replace an existing blob and return its URI, while download and delete methods check
 * that the blob exists and throw StorageException when it is missing. Images are paired with a
 * second blob named with ThumbnailPrefix, and application releases are read from top-level virtual
 * directories named as versions.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WellaVo.Infrastructure
{
    public class AzureBlobStorageClient
    {
        /// <summary>
        /// Written by TryParse in Connect, so a connection string that fails to parse still
        /// overwrites it.
        /// </summary>
        private CloudStorageAccount storageAccount;
        private CloudBlobClient cloudBlobClient;
        /// <summary>
        /// The container every other method works on; it is null until Connect has run, so calling
        /// them earlier throws NullReferenceException.
        /// </summary>
        private CloudBlobContainer cloudBlobContainer;

        /// <summary>
        /// Created eagerly when the class is first used; because all callers share it, a second
        /// Connect switches the container for all of them.
        /// </summary>
        private static AzureBlobStorageClient client = new AzureBlobStorageClient();

        /// <summary>
        /// Prefix added to the names of uploaded thumbnail images.
        /// </summary>
        public const string ThumbnailPrefix = "Thumbnail_";

        /// <summary>
        /// Constructor for singleton class AzureBlobStorageClient. Method GetInstance returns
        /// already created object.
        /// </summary>
        private AzureBlobStorageClient()
        {

        }

        /// <summary>
        /// Returns an instance of AzureBlobStorageClient.
        /// </summary>
        /// <returns></returns>
        public static AzureBlobStorageClient GetInstance()
        {
            return client;
        }

        /// <summary>
        /// Connect to Microsoft.WindowsAzure.Storage's container
        /// </summary>
        public void Connect(string connectionString, string containerName)
        {
            // A blank string is rejected before TryParse runs; either failure throws before the
            // blob client and container are replaced.
            if (string.IsNullOrWhiteSpace(connectionString) || !CloudStorageAccount.TryParse(connectionString, out storageAccount))
                throw new StorageException("Invalid connection string.");
            cloudBlobClient = storageAccount.CreateCloudBlobClient();
            // A blank name throws here, before the container reference is replaced.
            if (string.IsNullOrWhiteSpace(containerName))
                throw new StorageException("Invalid container name.");
            // Container names allow only lowercase letters, digits and hyphens, so the name is
            // normalised first, e.g. "WellaVo_1" becomes "wellavo-1".
            var preparedContainerName = PrepareContainerName(containerName);
            cloudBlobContainer = cloudBlobClient.GetContainerReference(preparedContainerName);
            // An existing container is opened as is, and its access level is left unchanged.
            if (cloudBlobContainer.Exists())
                return;
            // Creation runs synchronously, so the container exists when Connect returns and any
            // exception reaches the caller.
            cloudBlobContainer.Create();
            // Blob-level public access lets anyone read a blob by its URI but not list the
            // container; it is set only on containers created here.
            cloudBlobContainer.SetPermissions(new BlobContainerPermissions { PublicAccess = BlobContainerPublicAccessType.Blob });
        }

        /// <summary>
        /// Delete the container.
        /// </summary>
        public void DropContainer()
        {
            // Deletes the remote container with its blobs, but the stored reference stays, so
            // later calls target a container that no longer exists unless Connect runs again.
            cloudBlobContainer.Delete();
        }

        /// <summary>
        /// Upload a file.
        /// </summary>
        public async Task UploadFile(string localFilePath)
        {
            // Only the file name part becomes the blob name, e.g. "C:\setup\app.msi" is stored as
            // "app.msi" at the container root.
            var fileName = System.IO.Path.GetFileName(localFilePath);
            var blobReferenceObject = cloudBlobContainer.GetBlockBlobReference(fileName);
            // A name already in use throws StorageException before anything is read from disk.
            if (blobReferenceObject.Exists())
                throw new StorageException(String.Format("File with name {0} already exists in the storage.", fileName));
            await blobReferenceObject.UploadFromFileAsync(localFilePath);
        }

        /// <summary>
        /// Upload a file.
        /// </summary>
        public async Task<string> UploadBlob(byte[] blobData, string blobName)
        {
            var blobReferenceObject = cloudBlobContainer.GetBlockBlobReference(blobName);
            if (blobReferenceObject.Exists())
                throw new StorageException(String.Format("File with name {0} already exists in the storage.", blobName));
            // Uploads the whole array; the returned string is the blob's absolute URI.
            await blobReferenceObject.UploadFromByteArrayAsync(blobData, 0, blobData.Length);
            return blobReferenceObject.Uri.ToString();
        }

        /// <summary>
        /// Upload a image with thumbnail image.
        /// </summary>
        public async Task<string> UploadImageWithThumbnail(byte[] image, byte[] thumbnail, string blobName)
        {
            var imageBlobRef = cloudBlobContainer.GetBlockBlobReference(blobName);
            // Only the image name is checked; the thumbnail blob is written without an existence
            // check.
            if (imageBlobRef.Exists())
                throw new StorageException(String.Format("File with name {0} already exists in the storage.", blobName));
            // The image is uploaded before the thumbnail, so if the second upload fails the image
            // blob remains without a thumbnail.
            await imageBlobRef.UploadFromByteArrayAsync(image, 0, image.Length);
            var thumbnailBlobRef = cloudBlobContainer.GetBlockBlobReference(ThumbnailPrefix + blobName);
            await thumbnailBlobRef.UploadFromByteArrayAsync(thumbnail, 0, thumbnail.Length);
            // Callers get the image's URI; the thumbnail is reached later through
            // DownloadImageThumbnail with the same name.
            return imageBlobRef.Uri.ToString();
        }

        /// <summary>
        /// Download the thumbnail of an image. If this image doesn't have a thumbnail
        /// then the image itself is downloaded and a flag is set in the result tuple
        /// to indicate that the source file doesn't have a thumbnail.
        /// </summary>
        public async Task<System.Tuple<byte[], bool>> DownloadImageThumbnail(string filename)
        {
            // For "photo.jpg" the blob "Thumbnail_photo.jpg" is tried first.
            var fileReferenceObject = cloudBlobContainer.GetBlockBlobReference(ThumbnailPrefix + filename);
            var hasThumbnail = fileReferenceObject.Exists();
            if (!hasThumbnail)
            {
                fileReferenceObject = cloudBlobContainer.GetBlockBlobReference(filename);
                // The message names the thumbnail blob even though the plain image was the last
                // one looked up.
                if (!fileReferenceObject.Exists())
                    throw new StorageException(String.Format("File with name {0} doesn't exists in the storage.",
                        ThumbnailPrefix + filename));
            }
            byte[] data = null;
            using (var memStream = new System.IO.MemoryStream())
            {
                await fileReferenceObject.DownloadToStreamAsync(memStream);
                data = memStream.ToArray();
            }
            // Item2 is true when the bytes are the thumbnail and false when they are the full
            // image.
            return new System.Tuple<byte[], bool>(data, hasThumbnail);
        }

        /// <summary>
        /// Delete a file.
        /// </summary>
        public async Task DeleteFile(string filename)
        {
            var fileReferenceObject = cloudBlobContainer.GetBlockBlobReference(filename);
            // Unlike DeleteImageThumbnail, a missing blob throws here.
            if (!fileReferenceObject.Exists())
                throw new StorageException(String.Format("File with name {0} doesn't exists in the storage.",
                    filename));
            await fileReferenceObject.DeleteAsync();
        }

        /// <summary>
        /// Delete image and it's thumbnail file.
        /// </summary>
        public async Task DeleteImageThumbnail(string filename)
        {
            var fileReferenceObject = cloudBlobContainer.GetBlockBlobReference(filename);
            var thumbnailReferenceObject = cloudBlobContainer.GetBlockBlobReference(ThumbnailPrefix + filename);
            // Each blob is deleted only if present, so a missing image or thumbnail is skipped
            // without an error.
            if (fileReferenceObject.Exists())
                await fileReferenceObject.DeleteAsync();
            if (thumbnailReferenceObject.Exists())
                await thumbnailReferenceObject.DeleteAsync();
        }

        /// <summary>
        /// Download a file from the storage to local.
        /// </summary>
        public async Task<Byte[]> DownloadFile(string filename)
        {
            var fileReferenceObject = cloudBlobContainer.GetBlockBlobReference(filename);
            if (!fileReferenceObject.Exists())
                throw new StorageException(String.Format("File with name {0} doesn't exists in the storage.",
                    filename));
            byte[] data = null;
            // Buffers the whole blob in memory and returns it as a new array.
            using (var memStream = new System.IO.MemoryStream())
            {
                await fileReferenceObject.DownloadToStreamAsync(memStream);
                data = memStream.ToArray();
            }
            return data;
        }

        /// <summary>
        /// Returns download link.
        /// </summary>
        public string GetDownloadLink(string fileName)
        {
            var fileReferenceObject = cloudBlobContainer.GetBlockBlobReference(fileName);
            if (!fileReferenceObject.Exists())
                throw new StorageException(String.Format("File with name {0} doesn't exists in the storage.",
                    fileName));
            // The URI carries no access token, so it downloads anonymously only where the
            // container allows public blob access, as containers created by Connect do.
            return fileReferenceObject.Uri.ToString();
        }

        /// <summary>
        /// Returns latest application version.
        /// </summary>
        public string GetLatestVersion()
        {
            // With the default hierarchical listing, top-level virtual directories come back as
            // CloudBlobDirectory items. Their prefixes, such as "1.9/" and "1.10/", are trimmed
            // and parsed as Version, so "1.10" ranks above "1.9" where a string sort would not.
            // The method returns null when there are no directories, and a directory name that is
            // not a version makes the Version constructor throw.
            return
                cloudBlobContainer.ListBlobs()
                    .Where((blobItem, type) => blobItem is CloudBlobDirectory)
                    .ToList()
                    .Select(x => (x as CloudBlobDirectory).Prefix.TrimEnd('/'))
                    .Select(x => new Version(x))
                    .OrderByDescending(x => x)
                    .Select(x => x.ToString())
                    .FirstOrDefault();
        }

        /// <summary>
        /// Replace invalid container name symbols with "-".
        /// </summary>
        private string PrepareContainerName(string containerName)
        {
            // Lowercases, then turns each character outside a-z, 0-9 and '-' into '-', e.g. "My
            // Files!" becomes "my-files-".
            var preparedName = containerName.ToLower();
            var regex = new System.Text.RegularExpressions.Regex(@"[^a-z0-9-]");
            preparedName = regex.Replace(preparedName, "-");
            return preparedName;
        }

        /// <summary>
        /// Returns an empty dictionary when there is no version directory or the directory holds no
        /// block blob. Otherwise it returns one entry that maps the file name, without its
        /// directory prefix, to the file's bytes.
        /// </summary>
        public async Task<Dictionary<string, byte[]>> DownLoadLatestAppVersion()
        {
            var setupData = new Dictionary<string, byte[]>();
            var blobItems = cloudBlobContainer.ListBlobs();

            var latestVersionDirectory = GetLatestVersionDirectory(blobItems);

            if (latestVersionDirectory == null)
                return setupData;

            var blobFileName = GetLatestVersionFileName(latestVersionDirectory);

            if (blobFileName == null)
                return setupData;

            // The blob name includes the directory prefix, e.g. "1.10/setup.exe", which is the
            // full name DownloadFile needs.
            var data = await DownloadFile(blobFileName);

            var indexOfPrefix = blobFileName.IndexOf(latestVersionDirectory.Prefix);
            // Strips the prefix so the key becomes "setup.exe"; a name that does not contain the
            // prefix is kept whole.
            var cleanedFileName = indexOfPrefix < 0 ? blobFileName : blobFileName.Remove(indexOfPrefix, latestVersionDirectory.Prefix.Length);

            setupData.Add(cleanedFileName, data);

            return setupData;
        }

        /// <summary>
        /// Parses directory names the same way as GetLatestVersion, then picks the first directory
        /// whose prefix contains the winning version string. With no directories, latestVersion is
        /// null and the search over the empty list returns null.
        /// </summary>
        private CloudBlobDirectory GetLatestVersionDirectory(IEnumerable<IListBlobItem> blobList)
        {
            var directories =
                blobList
                    .Where((blobItem, type) => blobItem is CloudBlobDirectory)
                    .ToList();

            var latestVersion =
                directories
                    .Select(x => (x as CloudBlobDirectory).Prefix.TrimEnd('/'))
                    .Select(x => new Version(x))
                    .OrderByDescending(x => x)
                    .Select(x => x.ToString())
                    .FirstOrDefault();

            return
                directories
                    .FirstOrDefault(x => (x as CloudBlobDirectory).Prefix.Contains(latestVersion)) as CloudBlobDirectory;
        }

        /// <summary>
        /// Block blobs directly inside the directory are visited in listing order, and the name of
        /// the last one wins. Subdirectories are ignored, and null is returned when the directory
        /// holds no block blob.
        /// </summary>
        private string GetLatestVersionFileName(CloudBlobDirectory cloudBlobDirectory)
        {
            string blobFileName = null;
            foreach (IListBlobItem item in cloudBlobDirectory.ListBlobs()
            .Where((blobItem, type) => blobItem is CloudBlockBlob))
            {
                blobFileName = (item as CloudBlockBlob).Name;
            }

            return blobFileName;
        }
    }
}
