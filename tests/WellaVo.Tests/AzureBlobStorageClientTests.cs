/*
 * Tests the installer's blob storage client against the local development storage account. Each
 * test first connects to a new container with a random name, which Connect creates and every later
 * call uses. The tests then upload byte arrays under blob paths and check the version lookup, the
 * download, the rule that an upload never overwrites, and dropping a container.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.WindowsAzure.Storage;
    using WellaVo.InstallerService.AzureBlobStorage;
    using Xunit;

    /// <summary>
    /// Runs against azurite's blob service on this machine (the development storage account),
    /// which .ci/run starts before the tests.
    /// </summary>
    public class AzureBlobStorageClientTests
    {
        /// <summary>
        /// This is the storage SDK's shortcut for the local emulator account, so no account key is
        /// needed.
        /// </summary>
        private const string ConnectionString = "UseDevelopmentStorage=true";

        private static AzureBlobStorageClient Connect()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each test gets its own
            // container and never sees another test's blobs.
            var containerName = "WellaVo_Setup " + Guid.NewGuid().ToString("N");
            var client = AzureBlobStorageClient.GetInstance();
            // The check below looks the container up under the name lowercased, with underscores
            // and spaces turned into hyphens, because container names allow only lowercase
            // letters, digits and hyphens; "WellaVo_Setup 3f…" becomes "wellavo-setup-3f…".
            client.Connect(ConnectionString, containerName);

            // Connect returns once the container it creates is there.
            var container = CloudStorageAccount.Parse(ConnectionString).CreateCloudBlobClient()
                .GetContainerReference(containerName.ToLower().Replace('_', '-').Replace(' ', '-'));
            Assert.True(container.Exists());
            return client;
        }

        [Fact]
        public async Task TheLatestVersionIsFoundAndDownloaded()
        {
            var client = Connect();
            await client.UploadBlob(Encoding.UTF8.GetBytes("setup 1.1.2.10"), "1.1.2.10/setup.exe");
            await client.UploadBlob(Encoding.UTF8.GetBytes("setup 1.2.9"), "1.2.9/setup.exe");
            await client.UploadBlob(Encoding.UTF8.GetBytes("setup 1.2.10"), "1.2.10/setup.exe");

            Assert.Equal("1.2.10", client.GetLatestVersion());
            var latest = await client.DownLoadLatestAppVersion();

            // The file is keyed by its name inside the version folder, so "1.2.10/setup.exe" comes
            // back as "setup.exe". Assert.Single also fails if more than one entry matches.
            Assert.Equal("setup 1.2.10", Encoding.UTF8.GetString(Assert.Single(latest, x => x.Key == "setup.exe").Value));
        }

        [Fact]
        public async Task AnUploadNeverOverwritesAStoredFile()
        {
            var client = Connect();
            await client.UploadBlob(Encoding.UTF8.GetBytes("first"), "setup.exe");

            // The second upload to the same path must throw, and the download after it shows that
            // the first content is still there.
            var error = await Assert.ThrowsAsync<StorageException>(() => client.UploadBlob(Encoding.UTF8.GetBytes("second"), "setup.exe"));

            Assert.Contains("already exists", error.Message);
            Assert.Equal("first", Encoding.UTF8.GetString(await client.DownloadFile("setup.exe")));
        }

        [Fact]
        public void DroppingAContainerThatIsGoneFailsToTheCaller()
        {
            var client = Connect();
            client.DropContainer();

            // A second drop, on a container already deleted, must throw and not be ignored.
            Assert.Throws<StorageException>(() => client.DropContainer());
        }
    }
}
