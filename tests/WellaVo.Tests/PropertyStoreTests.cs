namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using WellaVo.Infrastructure.Persistence;
    using Xunit;

    /// <summary>
    /// SaveObject and LoadObject touch WPF window types (WindowState, RadWindow), which Mono cannot
    /// load, so only the locations filter runs the store's save and restore here.
    /// </summary>
    public class PropertyStoreTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "PropertyStoreTests-" + Guid.NewGuid().ToString("N"));
        private readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        /// <summary>Under Mono the local application data folder follows XDG_DATA_HOME, so the store lands in a temp folder.</summary>
        public PropertyStoreTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.oldDataHome);
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void SavedLocationsFilterIsRestoredAndAnUnsavedOneIsEmpty()
        {
            new PropertyStore("WellaVo.ServicesDone").SaveLocationsFilter(new List<int> { 3, 17, 42 }, "CareGivers");

            var store = new PropertyStore("WellaVo.ServicesDone");

            Assert.True(File.Exists(Path.Combine(this.folder, "WellaVo", "WellaVo", "WellaVo.ServicesDone.xml")));
            Assert.Equal(new[] { 3, 17, 42 }, store.LoadLocationsFilter("CareGivers"));
            Assert.Empty(store.LoadLocationsFilter("CareRecipients"));
        }
    }
}
