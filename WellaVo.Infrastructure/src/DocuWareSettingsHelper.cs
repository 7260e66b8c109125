using System;
using System.Linq;
using System.Threading.Tasks;
using WellaVo.Data.Models;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Knows, after login, which modules have their DocuWare file cabinet: Initialize asks the
    /// DocuWare server once for each module of the DocuWare settings, and the panes read the answer
    /// through IsFileCabinetExists.
    /// </summary>
    public static class DocuWareSettingsHelper
    {
        public static void Initialize()
        {
            ApplicationSettings.DocuwareModules.Clear();
            var settings = ApplicationSettings.HasDocuWareRights ? DocuwareConnectionHelper.GetLocalDocuwareSettings() : null;
            if (settings?.Modules == null)
            {
                return;
            }
            var database = WellaVoDbContext.GetDatabaseFromConnectionString();
            foreach (var moduleName in settings.Modules.Select(x => x.Name.Replace(" ", string.Empty)).ToList())
            {
                // Run off the UI thread, so the awaits inside do not wait for the thread blocked here.
                ApplicationSettings.DocuwareModules[moduleName] = Task.Run(() => DocuwareConnectionHelper.IsFileCabinetExists(
                    moduleName, database, ValteMexSettings.DocuwareBaseAddress, ValteMexSettings.DocuwareOrganisationName)).Result;
            }
        }

        public static bool IsFileCabinetExists(string moduleName)
        {
            return ApplicationSettings.DocuwareModules.Any(x => string.Equals(x.Key, moduleName, StringComparison.OrdinalIgnoreCase) && x.Value);
        }
    }
}
