/*
 * Connects the application to a DocuWare server and answers questions about it: whether the
 * settings are complete, which file cabinets, fields, dialogs, groups and users an organisation
 * has, and whether a check or a user creation succeeds. Module settings come from an encrypted
 * JSON blob in the Setup table. Server objects come from the shared connection in
 * DocuWareConnection.Instance, always looking up the organisation by name first and then its file
 * cabinets, dialogs, groups or users. Most lookups return null or an empty list instead of
 * throwing. The URL builder and the user-creation path also show localized messages when settings
 * are missing.
 */
using DocuWare.Platform.ServerClient;
using DocuWare.Services.Http.Client;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.MessageService;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public static class DocuwareConnectionHelper
    {
        /// <summary>
        /// True only when the DocuWare flag is set and CheckDocuWareSettings reports no missing
        /// passphrase, base address or organisation name.
        /// </summary>
        public static bool HasDocuware => ValteMexSettings.HasDocuWare && CheckDocuWareSettings().Count == 0;

        /// <summary>
        /// Returned by NavigateWebBrowserToIntegrationUrl whenever no integration URL can be built,
        /// so the browser shows a blank page instead of a stale one.
        /// </summary>
        public const string EmptyUrl = "about:blank";
        /// <summary>
        /// Used as the search column when the module's search field matches none of the cabinet's
        /// database field names.
        /// </summary>
        private const string FullTextSearchConst = "[DocuWareFulltext]";

        /// <summary>
        /// Appended to user names that lack an "@" when the application works with Azure.
        /// </summary>
        private const string RendalorDomain = "@rendalor.example";

        /// <summary>
        /// Prefers the DocuWare user and password from the application settings, but only when both
        /// are filled in. Otherwise it falls back to the SQL login in the database connection
        /// string. Item1 is the user name and Item2 the password.
        /// </summary>
        public static Tuple<string, string> GetUserNameAndPasswordForDocuWare()
        {
            if (!string.IsNullOrWhiteSpace(ApplicationSettings.DocuWarePassword) && !string.IsNullOrWhiteSpace(ApplicationSettings.DocuWareUser))
            {
                // The stored password is kept protected and must be unprotected before it can be
                // sent to the server.
                var decryptedPassword = ApplicationSettings.DocuWarePassword.Unprotect();
                return new Tuple<string, string>(ApplicationSettings.DocuWareUser, decryptedPassword);
            }
            var connection = new SqlConnectionStringBuilder(WellaVoDbContext.ConnectionString);
            return new Tuple<string, string>(connection.UserID, connection.Password);
        }

        /// <summary>
        /// Uses the given URL, or the configured base address when none is given, and cuts it at
        /// the first case-sensitive "WebClient". For example, "host/DocuWare/WebClient/1/Start"
        /// becomes "host/DocuWare/". Returns null when there is no address at all.
        /// </summary>
        public static string PrepareDocuWareUrl(string url = null)
        {
            var dwUrl = url ?? ValteMexSettings.DocuwareBaseAddress;
            if (string.IsNullOrEmpty(dwUrl))
            {
                return null;
            }

            var position = dwUrl.IndexOf("WebClient");
            if (position >= 0)
            {
                dwUrl = dwUrl.Substring(0, position);
            }

            return dwUrl;
        }

        /// <summary>
        /// Finds the module entry whose name matches case-insensitively in the local settings.
        /// Returns null when the settings are missing or list no modules.
        /// </summary>
        public static DocuWareModuleJson GetFileCabinteAndSearchField(string moduleName)
        {
            DocuWareSettingsJson localDw = null;
            localDw = GetLocalDocuwareSettings();

            if (localDw != null && localDw.Modules.Count > 0)
            {
                return localDw.Modules.FirstOrDefault(x => string.Compare(x.Name, moduleName, true) == 0);
            }

            return null;
        }

        /// <summary>
        /// A Setup row passed in by the caller skips the database query. The blob's bytes are read
        /// as UTF-8, decrypted with Crypto and then parsed as JSON. Returns null when the row or
        /// its blob is missing.
        /// </summary>
        public static DocuWareSettingsJson GetLocalDocuwareSettings(Setup docuwareSetup = null)
        {
            if (docuwareSetup == null)
            {
                using (var context = new WellaVoDbContext())
                {
                    // The name comparison here is case-sensitive.
                    docuwareSetup = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DocuWare.FileCabinetsAndSettings") == 0);
                }
            }

            if (docuwareSetup == null || docuwareSetup.BlobValue == null)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<DocuWareSettingsJson>(new Crypto().Decrypt(Encoding.UTF8.GetString(docuwareSetup.BlobValue)));
        }

        /// <summary>
        /// Result fields: Item1 is the cabinet id, Item2 an exception, Item3 either a localized
        /// message or, on success, the module's search field, and Item4 the cabinet's database
        /// field names. Callers tell success from failure by a non-empty Item1. When the connection
        /// is null, the whole tuple is null.
        /// </summary>
        public static Tuple<string, Exception, string, List<string>> GetFileCabinetGuid(string moduleName, string docuwareOrganisationName)
        {
            string fileCabinetName = null;
            DocuWareModuleJson module = null;
            string message = null;
            DocuWare.Platform.ServerClient.ServiceConnection connection = null;
            try
            {
                // The module lookup and the connection are done before the organisation name is
                // checked, so an unauthorized server answer is reported ahead of a missing name.
                module = GetFileCabinteAndSearchField(moduleName);
                connection = DocuWareConnection.Instance.GetDocuwareConnection();
                if (connection == null)
                {
                    return null;
                }
            }
            catch (HttpClientRequestException exc)
            {
                // A 401 answer becomes a localized rights message instead of an exception. Every
                // other failure is passed back in Item2.
                if (exc.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DmsRightsMessage");
                    return new Tuple<string, Exception, string, List<string>>(null, null, message, null);
                }
                else
                {
                    return new Tuple<string, Exception, string, List<string>>(null, exc, null, null);
                }
            }
            catch (Exception exc)
            {
                return new Tuple<string, Exception, string, List<string>>(null, exc, null, null);
            }

            if (string.IsNullOrEmpty(docuwareOrganisationName))
            {
                message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WrongTypeOrganisationName");
                return new Tuple<string, Exception, string, List<string>>(null, null, message, null);
            }

            if (module != null && !string.IsNullOrEmpty(module.FileCabinet))
            {
                fileCabinetName = module.FileCabinet;
                // If no organisation matches the name, the chained lookup yields null and is
                // handled below like a missing cabinet.
                var boxCabinet = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, docuwareOrganisationName, true) == 0)
                    ?.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.FirstOrDefault(x => string.Compare(fileCabinetName, x.Name, true) == 0);

                // Records for each module whether its cabinet was found. An existing key is
                // overwritten, because Add would throw on a duplicate.
                if (ApplicationSettings.DocuwareModules.ContainsKey(moduleName))
                {
                    ApplicationSettings.DocuwareModules[moduleName] = boxCabinet != null;
                }
                else
                {
                    ApplicationSettings.DocuwareModules.Add(moduleName, boxCabinet != null);
                }

                if (boxCabinet == null)
                {
                    message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocuWareMissingFileCabinet");
                    return new Tuple<string, Exception, string, List<string>>(null, null, message, null);
                }

                // The cabinet from the list is reloaded through its self relation to get its full
                // field definitions.
                var fields = boxCabinet.GetFileCabinetFromSelfRelation().Fields.Select(x => x.DBFieldName).ToList();
                if (boxCabinet != null)
                {
                    return new Tuple<string, Exception, string, List<string>>(boxCabinet.Id, null, module.SearchField, fields);
                }
            }

            message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocuWareMissingFileCabinet");
            return new Tuple<string, Exception, string, List<string>>(null, null, message, null);
        }

        /// <summary>
        /// Tests the credentials by opening a new server connection and disconnecting at once.
        /// Settings credentials are used only when both arguments are empty; when just one is
        /// empty, the pair is used as given. Any exception, including a malformed URL, yields
        /// false.
        /// </summary>
        public static bool HasPermission(string userName, string password)
        {
            try
            {
                string url = PrepareDocuWareUrl();

                if (string.IsNullOrEmpty(url))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(password))
                {
                    var credentials = GetUserNameAndPasswordForDocuWare();
                    userName = credentials.Item1;
                    password = credentials.Item2;
                }

                ServiceConnection.Create(new Uri(url), userName, password).Disconnect();
                return true;
            }
            catch
            { }

            return false;
        }

        public static bool HasPermission()
        {
            return HasPermission(null, null);
        }

        /// <summary>
        /// Returns a DocuWare integration URL for the module's cabinet, or EmptyUrl after showing a
        /// dialog or message when settings, the cabinet or the URL builder fail.
        /// </summary>
        public static string NavigateWebBrowserToIntegrationUrl(List<string> searchText, string moduleName, bool isDocumentViewer, string organisationName, string passphrase)
        {
            List<string> codes = CheckDocuWareSettings();
            if (codes.Count > 0)
            {
                MessageService.MessageService.ShowDocuWareDialog(MessageService.MessageService.GetLocalizedTextMessageByConstantsName(codes));
                return EmptyUrl;
            }

            var info = GetFileCabinetGuid(moduleName, organisationName);
            // On failure, GetFileCabinetGuid leaves Item1 empty and puts the exception in Item2 or
            // the message in Item3. Both are passed on for display.
            if (string.IsNullOrWhiteSpace(info.Item1))
            {
                MessageService.MessageService.ShowDocuWareMessages(info.Item2, info.Item3);
                return EmptyUrl;
            }

            var credentials = GetUserNameAndPasswordForDocuWare();

            string url;
            string column = null;
            string searchField = info.Item3;
            // The search column is taken from the cabinet's own field list, so its spelling
            // follows the server. For example, search field "invoiceno" against fields
            // ["INVOICENO"] gives "[INVOICENO]". A search field with no match falls back to
            // full-text search.
            if (info.Item4 != null && info.Item4.Count > 0 && !string.IsNullOrWhiteSpace(searchField))
            {
                column = info.Item4.FirstOrDefault(x => string.Compare(searchField, x, true) == 0);
            }

            if (string.IsNullOrWhiteSpace(column))
            {
                column = FullTextSearchConst;
            }
            else
            {
                column = string.Format("[{0}]", column);
            }

            url = DocuWareUrlIntegrationHelper.GetDocuwareUrlIntegration(credentials.Item1, credentials.Item2, searchText, info.Item1, passphrase, isDocumentViewer, column);

            if (string.IsNullOrWhiteSpace(url))
            {
                return EmptyUrl;
            }
            return url;
        }

        /// <summary>
        /// Decides from the ConnectionType in the stored settings. The check is a case-sensitive
        /// "contains Rent". A null context, a missing Setup row, or empty settings all give false.
        /// </summary>
        public static bool IsRentalDocuWareSettings(WellaVoDbContext context)
        {
            if (context == null)
            {
                return false;
            }

            var dw = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DocuWare.FileCabinetsAndSettings", true) == 0);
            if (dw == null || dw.BlobValue == null)
            {
                return false;
            }
            var localDw = GetLocalDocuwareSettings(dw);
            if (localDw == null || string.IsNullOrWhiteSpace(localDw.ConnectionType))
            {
                return false;
            }

            if (localDw.ConnectionType.Contains("Rent"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each code is a resource name that MessageService turns into a localized text. An empty
        /// list means all three settings are present. The passphrase must hold non-whitespace text,
        /// while the URL and organisation name only need to be non-empty.
        /// </summary>
        public static List<string> CheckDocuWareSettings()
        {
            var codes = new List<string>();
            if (string.IsNullOrWhiteSpace(ValteMexSettings.DocuwarePassphrase))
            {
                codes.Add("MissingDocuwarePassphrase");
            }

            if (string.IsNullOrEmpty(ValteMexSettings.DocuwareBaseAddress))
            {
                codes.Add("MissingDocuWareUrl");
            }

            if (string.IsNullOrEmpty(ValteMexSettings.DocuwareOrganisationName))
            {
                codes.Add("WrongTypeOrganisationName");
            }

            return codes;
        }

        public static bool? IsUserExists(string userName, string database, string organisationName)
        {
            // The connection may be null here. The null-conditional lookup then yields a null
            // organisation, and the method returns null.
            var connection = DocuWareConnection.Instance.GetDocuwareConnection(database);

            var org = connection?.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (org == null)
            {
                return null;
            }

            // The user name is compared with both the account name and the e-mail address, with
            // case taken into account. A null return means the connection or organisation was
            // not found, not that the user is missing.
            if (org.GetUsersFromUsersRelation().User.FirstOrDefault(x => string.Compare(x.Name, userName) == 0 || string.Compare(x.EMail, userName) == 0) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns only non-basket cabinets as id and name pairs. Returns null when the connection,
        /// organisation name or organisation is missing.
        /// </summary>
        public static List<DocuWareFileCabinet> GetAllFileCabintes(string url, string organisationName, string database)
        {
            var connection = DocuWareConnection.Instance.GetDocuwareConnection(database, url);
            if (connection == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(organisationName))
            {
                return null;
            }

            var immediatelyOrgName = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (immediatelyOrgName == null)
            {
                return null;
            }

            return immediatelyOrgName.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.Where(x => !x.IsBasket).Select(x => new DocuWareFileCabinet { Id = x.Id, Name = x.Name }).ToList();
        }

        /// <summary>
        /// Unlike most lookups here, the cabinet name is compared case-sensitively, and baskets are
        /// skipped. Returns null when nothing matches.
        /// </summary>
        public static string GetFileCabinetIdByName(string fileCabinetName, string organisationName, string database)
        {
            var connection = DocuWareConnection.Instance.GetDocuwareConnection(database);
            if (string.IsNullOrEmpty(organisationName) || connection == null)
            {
                return null;
            }
            var immediatelyOrgName = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (immediatelyOrgName == null)
            {
                return null;
            }

            return immediatelyOrgName.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.FirstOrDefault(x => !x.IsBasket && string.Compare(x.Name, fileCabinetName) == 0)?.Id;
        }

        /// <summary>
        /// Finds the incoming invoice setting by form name, ignoring case, and resolves its cabinet
        /// name to an id. Returns the cabinet id and search dialog id only when both are non-empty,
        /// otherwise null.
        /// </summary>
        public static Tuple<string, string> GetIncommingInvoiceSettings(string settingName, string organisationName, string database = null)
        {
            var dwSetting = GetLocalDocuwareSettings().IncomingInvoiceSettings.FirstOrDefault(x => string.Compare(settingName, x.FormName, true) == 0);
            if (dwSetting == null || string.IsNullOrWhiteSpace(dwSetting.FileCabinetName))
            {
                return null;
            }

            var fileCabinetId = GetFileCabinetIdByName(dwSetting.FileCabinetName, organisationName, database);
            if (!string.IsNullOrWhiteSpace(fileCabinetId) && !string.IsNullOrWhiteSpace(dwSetting.SearchDialogId))
            {
                return new Tuple<string, string>(fileCabinetId, dwSetting.SearchDialogId);
            }

            return null;
        }
        /// <summary>
        /// Lists editable cabinet fields. It skips fields whose database name starts with startWith
        /// (case-sensitive, "DW" by default), fields outside the cabinet-only scope, and table
        /// fields. When the connection or cabinet is missing, the result is an empty list, never
        /// null.
        /// </summary>
        public static List<DocuWareItem> GetAllFieldsForCabinet(string fileCabinetName, string url, string organisationName, string startWith = "DW")
        {
            var connection = DocuWareConnection.Instance.GetDocuwareConnection(null, url);
            if (connection == null)
            {
                return new List<DocuWareItem>();
            }

            var cabinet = GetFilecabinet(fileCabinetName, connection, organisationName);
            if (cabinet == null)
            {
                return new List<DocuWareItem>();
            }
            return cabinet.GetFileCabinetFromSelfRelation().Fields.Where(x => !x.DBFieldName.StartsWith(startWith) && x.Scope == FileCabinetFieldScope.OnlyFileCabinet && x.DWFieldType != DWFieldType.Table).Select(x => new DocuWareItem { Id = x.DBFieldName, DisplayName = x.DisplayName, IsRequirde = x.NotEmpty, Type = x.DWFieldType.ToString() }).ToList();
        }

        /// <summary>
        /// Looks up the dialog among the cabinet's store dialogs, matching the id
        /// case-insensitively. It then applies the same prefix and table filters as
        /// GetAllFieldsForCabinet and also drops read-only fields, labelling each field with the
        /// dialog label. Returns null only when there is no connection; every other miss gives an
        /// empty list.
        /// </summary>
        public static List<DocuWareItem> GetAllFieldsForDialog(string fileCabinetName, string dialogId, string url, string organisationName, string startWith = "DW")
        {
            var connection = DocuWareConnection.Instance.GetDocuwareConnection(null, url);
            if (connection == null)
            {
                return null;
            }

            var cabinet = GetFilecabinet(fileCabinetName, connection, organisationName);
            if (cabinet == null)
            {
                return new List<DocuWareItem>();
            }

            var dialog = cabinet.GetDialogInfosFromStoresRelation().Dialog.FirstOrDefault(x => string.Compare(x.Id, dialogId, true) == 0);
            if (dialog == null)
            {
                return new List<DocuWareItem>();
            }

            return dialog.GetDialogFromSelfRelation().Fields.Where(x => !x.DBFieldName.StartsWith(startWith) && x.DWFieldType != DWFieldType.Table && !x.ReadOnly).Select(x => new DocuWareItem { Id = x.DBFieldName, DisplayName = x.DlgLabel, IsRequirde = x.NotEmpty, Type = x.DWFieldType.ToString() }).ToList();
        }

        /// <summary>
        /// Returns the cabinet's store and search dialogs. An unknown cabinet or organisation gives
        /// an empty list through GetDilaogs.
        /// </summary>
        public static List<DocuWareDialog> GetTaskListOrResultListDialogs(string fileCabinetName, string url = null, string organisationName = null)
        {
            var connection = DocuWareConnection.Instance.GetDocuwareConnection(null, url);
            if (connection == null)
            {
                return null;
            }

            DocuWare.Platform.ServerClient.FileCabinet cabinet = GetFilecabinet(fileCabinetName, connection, organisationName);
            var types = new List<string>() { DialogTypes.StoreDialog.ToString(), DialogTypes.Search.ToString() };
            return GetDilaogs(cabinet, types);
        }

        /// <summary>
        /// Returns only the cabinet's result list dialogs, from the connection of the given
        /// database.
        /// </summary>
        public static List<DocuWareDialog> GetStoreDialogs(string fileCabinetName, string organisationName, string database)
        {
            var connection = DocuWareConnection.Instance.GetDocuwareConnection(database);
            if (connection == null)
            {
                return null;
            }

            DocuWare.Platform.ServerClient.FileCabinet cabinet = GetFilecabinet(fileCabinetName, connection, organisationName);
            var types = new List<string>() { DialogTypes.ResultList.ToString() };
            return GetDilaogs(cabinet, types);
        }

        /// <summary>
        /// Spaces are removed from every module name before matching. For example, a stored "Sales
        /// Orders" matches a moduleName of "SalesOrders". This only changes the freshly parsed
        /// settings, which are not written back. Any exception, including a null connection, ends
        /// in false.
        /// </summary>
        public static async Task<bool> IsFileCabinetExists(string moduleName, string database, string urlBaseAddress, string organisationName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(urlBaseAddress) || string.IsNullOrWhiteSpace(organisationName))
                {
                    return false;
                }
                var setting = GetLocalDocuwareSettings();
                if (setting == null || setting.Modules == null || setting.Modules.Count == 0)
                {
                    return false;
                }
                foreach (var module in setting.Modules)
                {
                    module.Name = module.Name.Replace(" ", string.Empty);
                }

                var docModule = setting.Modules.FirstOrDefault(x => string.Compare(x.Name, moduleName, true) == 0);
                if (docModule == null)
                {
                    return false;
                }

                var organisation = DocuWareConnection.Instance.GetDocuwareConnection(database).Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
                if (organisation == null)
                {
                    return false;
                }

                FileCabinets dwFileCabinets = await organisation.GetFileCabinetsFromFilecabinetsRelationAsync();
                if (dwFileCabinets == null)
                {
                    return false;
                }
                if (dwFileCabinets.FileCabinet.FirstOrDefault(x => string.Compare(x.Name, docModule.FileCabinet, true) == 0) != null)
                {
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }

        public static string GetOrganisationName(string organisationId, string database)
        {
            try
            {
                var connection = DocuWareConnection.Instance.GetDocuwareConnection(database);
                if (connection == null)
                {
                    return null;
                }

                return connection.Organizations.FirstOrDefault(x => string.Compare(x.Id, organisationId, true) == 0)?.Name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// For rental setups, a group prefix is required. The result then holds active groups whose
        /// name starts with the prefix regardless of case, so prefix "ab" matches "ABC_Users".
        /// Otherwise, all active groups except one named "public" are returned.
        /// </summary>
        public static async Task<List<DWGroup>> GetDocuwareGroups(bool isRental, string database, string organisationName, string groupPrefix)
        {
            if (string.IsNullOrEmpty(organisationName))
            {
                return null;
            }

            var connection = DocuWareConnection.Instance.GetDocuwareConnection(database);
            if (connection == null)
            {
                return null;
            }

            var organisation = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (organisation == null)
            {
                return null;
            }

            // The groups are fetched before the rental check, so a rental call without a prefix
            // still makes this server request before returning null.
            Groups groups = await organisation.GetGroupsFromGroupsRelationAsync();
            if (isRental && string.IsNullOrWhiteSpace(groupPrefix))
            {
                return null;
            }
            else if (isRental && !string.IsNullOrWhiteSpace(groupPrefix))
            {
                return (groups.Item.Where(x => x.Active && x.Name.ToLower().StartsWith(groupPrefix.ToLower()))).Select(x => new DWGroup { Id = x.Id, Name = x.Name }).ToList();
            }
            return (groups.Item.Where(x => x.Active && string.Compare(x.Name, "public", true) != 0)).Select(x => new DWGroup { Id = x.Id, Name = x.Name }).ToList();
        }

        /// <summary>
        /// Links each DocuWare group to a SQL Server database role of the same name, creating the
        /// role if needed. Groups that already have a link are skipped. The new links are only
        /// added to the context; this method does not call SaveChanges.
        /// </summary>
        public static void ImportDWGroupsToRoles(List<DWGroup> groups, WellaVoDbContext context)
        {
            var rights = new List<DWGroupDbRoleLink>();
            // Loading all links first lets the Local check below see the existing rows without a
            // query per group.
            context.DWGroupDbRoleLink.Load();
            foreach (var group in groups)
            {
                if (context.DWGroupDbRoleLink.Local.Any(x => string.Compare(x.DWGroupId, group.Id, true) == 0))
                {
                    continue;
                }
                // Creates the role only when USER_ID finds no principal with that name. The name
                // is wrapped with QUOTENAME before it is run as dynamic SQL. The role's id comes
                // back as a smallint, or null, in which case no link is made.
                var role = context.Database.SqlQuery<short?>("if USER_ID(@name) is null BEGIN DECLARE @sql nvarchar(max) = N'CREATE ROLE ' + QUOTENAME(@name); EXEC(@sql); END; select CAST(USER_ID(@name) AS smallint);", new SqlParameter("@name", group.Name)).Single();
                if (role.HasValue)
                {
                    var right = new DWGroupDbRoleLink { RoleId = role.Value, DWGroupId = group.Id };
                    rights.Add(right);
                }
            }
            if (rights.Count > 0)
            {
                context.DWGroupDbRoleLink.AddRange(rights);
            }
        }

        /// <summary>
        /// Matches organisation and cabinet names case-insensitively. The connection must not be
        /// null, because it is dereferenced without a check. Returns null when the organisation
        /// name is empty or nothing matches.
        /// </summary>
        public static DocuWare.Platform.ServerClient.FileCabinet GetFilecabinet(string fileCabinetName, ServiceConnection connection, string organisationName)
        {
            if (string.IsNullOrEmpty(organisationName))
            {
                return null;
            }

            var organisation = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (organisation == null)
            {
                return null;
            }

            return organisation.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.FirstOrDefault(x => string.Compare(fileCabinetName, x.Name, true) == 0);
        }

        /// <summary>
        /// Uses the header configured for the field type and returns true only when its cabinet id,
        /// and its dialog id if one is set, appear in the lists the connection returns. Ids are
        /// compared case-sensitively.
        /// </summary>
        public static bool HasPermissionOnUploadDocumentFileCabinetOrDialog(DocuwareFieldsType type, string organisationName, WellaVoDbContext context)
        {
            var classLinkHeader = context.ClassFieldsDescriptionDWFieldHeader.FirstOrDefault(x => x.Type.No == (int)type);

            if (classLinkHeader == null)
            {
                return false;
            }

            var connection = DocuWareConnection.Instance.GetDocuwareConnection(context.GetDatabaseName());
            if (connection == null)
            {
                return false;
            }

            var organisation = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (organisation == null)
            {
                return false;
            }

            var cabinet = organisation.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.FirstOrDefault(x => string.Compare(x.Id, classLinkHeader.FileCabinetId) == 0);
            if (cabinet == null)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(classLinkHeader.DialogId) && cabinet.GetDialogInfosFromDialogsRelation().Dialog.FirstOrDefault(x => string.Compare(x.Id, classLinkHeader.DialogId) == 0) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the server's select list values for a field. The field must exist in the
        /// cabinet's full definition. Any missing argument, connection, organisation, cabinet or
        /// field gives null.
        /// </summary>
        public static List<string> GetDocuWareSelectListForField(string database, string fileCabinetId, string dialogId, string fieldName, string organisationName)
        {
            List<string> vals = null;
            if (string.IsNullOrWhiteSpace(fileCabinetId) || string.IsNullOrWhiteSpace(organisationName))
            {
                return null;
            }

            var connection = DocuWareConnection.Instance.GetDocuwareConnection(database);
            if (connection == null)
            {
                return null;
            }

            var organisation = connection.Organizations.FirstOrDefault(x => string.Compare(organisationName, x.Name, true) == 0);
            if (organisation == null)
            {
                return null;
            }

            var fileCabinet = organisation.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.FirstOrDefault(x => string.Compare(x.Id, fileCabinetId) == 0);
            if (fileCabinet == null)
            {
                return null;
            }
            // The list entry is reloaded through its self relation, because the field check and
            // the dialog calls below need the full cabinet.
            fileCabinet = fileCabinet.GetFileCabinetFromSelfRelation();
            if (fileCabinet.Fields.FirstOrDefault(x => x.DBFieldName == fieldName) == null)
            {
                return null;
            }

            SelectListResult result = null;
            if (string.IsNullOrWhiteSpace(dialogId))
            {
                // With no dialog id, the values come from the cabinet's custom search dialog.
                result = fileCabinet.GetDialogFromCustomSearchRelation().PostToSelectListRelationForSelectListResult(new SelectListExpression { FieldName = fieldName });
            }
            else
            {
                // If dialogId names no dialog in the cabinet, the result stays null.
                result = fileCabinet.GetDialogInfosFromDialogsRelation().Dialog.FirstOrDefault(x => string.Compare(x.Id, dialogId) == 0)?.GetDialogFromSelfRelation().PostToSelectListRelationForSelectListResult(new SelectListExpression { FieldName = fieldName });
            }

            if (result != null)
            {
                vals = result.Value;
            }
            return vals;
        }

        /// <summary>
        /// Shows an alert and returns false when settings are incomplete. Otherwise, true only if
        /// the organisation's configuration rights include user creation. A failing connection
        /// gives false instead of throwing.
        /// </summary>
        public static bool CanCurrentUserCreateUsers(string databse, string organisationName, string userName = null, string password = null)
        {
            var codes = CheckDocuWareSettings();
            if (codes != null && codes.Count > 0)
            {
                MessageService.MessageService.ShowAlertMessage(codes);
                return false;
            }

            if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(password))
            {
                var docuwareCredentrials = GetUserNameAndPasswordForDocuWare();
                userName = docuwareCredentrials.Item1;
                password = docuwareCredentrials.Item2;
            }

            ServiceConnection connection;
            try
            {
                connection = DocuWareConnection.Instance.GetDocuwareConnection(databse);
            }
            catch (Exception)
            {
                return false;
            }

            if (connection == null)
            {
                return false;
            }

            var organisation = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (organisation == null)
            {
                return false;
            }
            else
            {
                // ConfigurationRights is read from the organisation fetched through its self
                // relation, not from the list entry.
                organisation = organisation.GetOrganizationFromSelfRelation();
                return organisation.ConfigurationRights.Contains(ConfigurationRight.UserCreation);
            }
        }

        /// <summary>
        /// The password arrives encrypted with Crypto and is decrypted before anything else. First
        /// throws when no organisation has the given name. Returns false when settings or the
        /// connection are missing, or when the server returns no user.
        /// </summary>
        public static bool CreateUser(string database, string userName, string password, string organiastionName, string email = null)
        {
            var cryptor = new Crypto();
            password = cryptor.Decrypt(password);

            var codes = CheckDocuWareSettings();
            if (codes.Count > 0)
            {
                MessageService.MessageService.ShowAlertMessage(codes);
                return false;
            }

            var connection = DocuWareConnection.Instance.GetDocuwareConnection(database);
            if (connection == null)
            {
                MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingDocuWareUrl"));
                return false;
            }

            if (ApplicationSettings.WorksWithAzure && !userName.Contains("@"))
            {
                userName += RendalorDomain;
            }

            var organisation = connection.Organizations.First(x => string.Compare(x.Name, organiastionName, true) == 0);
            var user = new NewUser();
            user.Name = userName;
            // The database name is the first eight characters of the user name. For example,
            // "accountant1" becomes "accounta", and shorter names are used whole.
            if (userName.Length > 8)
            {
                user.DbName = userName.Substring(0, 8);
            }
            else
            {
                user.DbName = userName;
            }

            var emailPattern = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.[\w\-]+)*\.(\w){2,})$");
            if (string.IsNullOrWhiteSpace(email))
            {
                email = userName;
            }

            // When neither the given e-mail nor the user name fits the pattern, the new user is
            // created without an e-mail address.
            if (emailPattern.Match(email).Success)
            {
                user.Email = email;
            }

            user.Password = password;

            if (organisation.PostToUserInfoRelationForUser(user) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the dialogs whose type name is in types, as id, display name and type triples. A
        /// null cabinet or an empty dialog list gives an empty list.
        /// </summary>
        private static List<DocuWareDialog> GetDilaogs(DocuWare.Platform.ServerClient.FileCabinet cabinet, List<string> types)
        {
            if (cabinet == null)
            {
                return new List<DocuWareDialog>();
            }
            var dialogs = cabinet.GetDialogInfosFromDialogsRelation();
            if (dialogs == null || dialogs.Dialog == null || dialogs.Dialog.Count == 0)
            {
                return new List<DocuWareDialog>();
            }
            return dialogs.Dialog.Where(x => types.Contains(x.Type.ToString())).Select(x => new DocuWareDialog { Id = x.Id, DisplayName = x.DisplayName, Type = x.Type.ToString() }).ToList();
        }
    }
}
