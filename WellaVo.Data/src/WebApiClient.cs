/*
 * Wraps a remote web API as one shared client: each public method fills an endpoint path template
 * with its arguments, prefixes the base address through BuildApiUrl, and hands the URL to a GET,
 * POST, PUT or DELETE call on HttpClientHelper. Most calls also pass the database name, username
 * and password kept in requestHeaders, so SetRequestHeaders has to run on Instance before them; a
 * few calls send nulls or no credentials and can run first. Results come back typed by the generic
 * argument of HttpClientHelper, or as a plain bool from its non-generic overloads. Every caller
 * reaches the same object through Instance, so the stored headers are shared by all of them.
 */
using System;
using System.Collections.Generic;
using WellaVo.Data.Agent;
using WellaVo.Data.Helpers;
using WellaVo.Data.Models;

namespace WellaVo.Data
{
    public sealed class WebApiClient
    {
        private const string BaseUrlLocalhost = "http://localhost:56458/";
        private const string BaseUrlAzure = "https://webapi.example/";
        private const string BaseUrlAzureDev = "https://webapi-dev.example/";
        /// <summary>
        /// Database and credentials forwarded with most requests. Stays null until
        /// SetRequestHeaders runs, and every method that reads its properties throws a
        /// NullReferenceException before then.
        /// </summary>
        private WebApiRequestHeaders requestHeaders;

        /// <summary>
        /// Built once by the static field initializer; with the constructor private, this is the
        /// only instance, and Instance returns it.
        /// </summary>
        private static readonly WebApiClient instance = new WebApiClient();
        private const string GetLatestApplicationVersionUrl = "api/ApplicationUpdate";
        /// <summary>
        /// Templates are filled with string.Format; each {n} becomes the argument at that position
        /// through its ToString, so a bool becomes True or False and an int its decimal digits.
        /// </summary>
        private const string GetStringValueUrl = "api/globalSettings/gsSetup/getStringValue/{0}";
        private const string GetBlobValueUrl = "api/globalSettings/gsSetup/getBlobValue/{0}";
        private const string GetBlobValueIsEncryptedUrl = "api/globalSettings/gsSetup/getBlobValue/{0}/{1}";
        private const string UpdateBlobValueUrl = "api/globalSettings/gsSetup/UpdateBlobValue/{0}";
        private const string UpdateCompanyNameUrl = "api/globalSettings/gsSetup/UpdateCompanyName/{0}";
        private const string GetUserSettingUrl = "api/globalSettings/gsSetup/GetUserSetting/{0}/{1}/{2}";
        private const string GetVersionModulesUrl = "api/globalSettings/versionModules/{0}";

        /// <summary>
        /// Every relative path is appended to the base address by BuildApiUrl, and none starts with
        /// a slash.
        /// </summary>
        private const string GetAgentAlive = "api/agent/alive/isalive";

        private const string GetApplicationSettingsUrl = "api/agent/settings/applicationSettings";

        private const string SendDocumentEmailUrl = "api/agent/document/sendDocumentEmail/{0}";

        private const string SendOfferEmailUrl = "api/agent/document/sendOfferEmail/{0}";
        private const string CancelBookingUrl = "api/agent/document/cancelBooking/{0}/{1}";

        private const string MapUserToDatabasesUrl = "api/agent/databases/mapUserToDatabases";
        private const string CheckDatabaseExistsUrl = "api/agent/databases/checkDatabaseExists/{0}";
        private const string CompanyWithDatabaseListUrl = "api/agent/databases/companyWithDatabaseList/{0}";
        private const string AllDatabaseUserCountersUrl = "api/agent/databases/allDatabaseUserCounters";
        private const string CreateLoginUrl = "api/agent/logins/createLogin/{0}/{1}/{2}";
        private const string ChangeLoginPasswordUrl = "api/agent/logins/changeLoginPassword/{0}/{1}/{2}/{3}";
        private const string DoLoginExistsUrl = "api/agent/logins/doLoginExists/{0}";
        private const string IsEnabledLoginUrl = "api/agent/logins/isEnabledLogin/{0}";
        private const string CanAlterLoginUrl = "api/agent/logins/canAlterLogin/{0}";
        private const string EnableDbLoginUrl = "api/agent/logins/enableDbLogin/{0}/{1}/{2}";
        private const string UpdateUserUrl = "api/agent/logins/updateUser";
        private const string DropLoginUrl = "api/agent/logins/dropLogin/{0}";
        private const string GetPasswordRestoreEmailUrl = "api/agent/logins/getPasswordRestoreEmail/{0}";
        private const string GetAllUsersForDatabaseNetworkUrl = "api/agent/logins/getAllUsersForDatabaseNetwork/{0}";
        private const string GetSqlUsernameUrl = "api/agent/logins/GetSqlUsername/{0}";

        private const string ListDomainsUrl = "api/agent/domain/listDomains/{0}";
        private const string AddDomainUrl = "api/agent/domain/addDomain";
        private const string VerifyDomainUrl = "api/agent/domain/verifyDomain";
        private const string UpdateDomainSettingsUrl = "api/agent/domain/UpdateDomainSettings/{0}";
        private const string RemoveDomainUrl = "api/agent/domain/removeDomain";

        private const string CreateZeroInvoiceUrl = "api/agent/invoices/createZeroInvoice/{0}";

        private const string SendNumberSeriesWarningUrl = "api/agent/numberSeries/SendNumberSeriesWarning/{0}/{1}/{2}";

        private const string SignReceiptUrl = "api/agent/receipt/signReceipt/{0}";
        private const string TranslateTextUrl = "api/agent/translation/translateText/{0}/{1}";

        private const string ExportDEPUrl = "api/agent/DepExport/export";

        private const string ChangePasswordUrl = "api/agent/userCredentials/changePassword";
        private const string ChangePasswordSendCodeUrl = "api/agent/userCredentials/sendCode";
        private const string ChangePasswordVerifyCodeUrl = "api/agent/userCredentials/verifyCode";
        private const string IsGuestUserUrl = "api/agent/userCredentials/isGuestUser/{0}";
        private const string AzureInviteUserUrl = "api/agent/azureInvitation/inviteUser";

        private const string AddUserToDocuwareGroupUrl = "api/agent/roles/AddUserToDocuwareGroup";

        /// <summary>
        /// Private so no caller can build a second client holding separate headers; the only copy
        /// is Instance.
        /// </summary>
        private WebApiClient()
        {
        }

        /// <summary>
        /// Returns the full URL of the version endpoint without calling it;
        /// GetLatestApplicationVersion requests this same URL.
        /// </summary>
        public string GetApplicationVersionUrl
        {
            get
            {
                return BuildApiUrl(GetLatestApplicationVersionUrl);
            }
        }

        /// <summary>
        /// Returns the single object made by the static initializer, so the same headers reach
        /// every caller.
        /// </summary>
        public static WebApiClient Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Replaces the whole header object rather than changing its fields, so later requests on
        /// the shared Instance use the newest set. Must run before any method that reads
        /// requestHeaders.
        /// </summary>
        public void SetRequestHeaders(string databaseName, string username, string password)
        {
            requestHeaders = new WebApiRequestHeaders
            {
                Username = username,
                Password = password,
                DatabaseName = databaseName
            };
        }

        public string GetLatestApplicationVersion()
        {
            // Sends nulls in place of database and credentials, so this works before
            // SetRequestHeaders.
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(GetLatestApplicationVersionUrl), null, null, null);
        }

        public string GetStringValueGlobalSettings(string fieldName)
        {
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(string.Format(GetStringValueUrl, fieldName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public string GetBlobValueGlobalSettings(string fieldName)
        {
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(string.Format(GetBlobValueUrl, fieldName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public string GetBlobValueGlobalSettings(string fieldName, bool isEncrypted)
        {
            // Example: fieldName Logo and isEncrypted true give
            // api/globalSettings/gsSetup/getBlobValue/Logo/True, since the bool is formatted as
            // True or False.
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(string.Format(GetBlobValueIsEncryptedUrl, fieldName, isEncrypted)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool UpdateBlobValueGlobalSettings(string fieldName, byte[] blobValue)
        {
            // The byte array is the request body; the field name is the only path segment, and the
            // non-generic helper returns just a bool.
            return HttpClientHelper.HttpPut(BuildApiUrl(string.Format(UpdateBlobValueUrl, fieldName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, blobValue);
        }

        public bool UpdateCompanyNameGlobalSettings(string database, string companyName)
        {
            // The database in the path comes from the argument, while the header database comes
            // from requestHeaders; the two can differ.
            return HttpClientHelper.HttpPut(BuildApiUrl(string.Format(UpdateCompanyNameUrl, database)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, companyName);
        }


        public List<ApplicationVersionModule> GetVersionModules(string companyName)
        {
            // The company name fills the path; database and credentials still come from
            // requestHeaders.
            return HttpClientHelper<List<ApplicationVersionModule>>.HttpGet(BuildApiUrl(string.Format(GetVersionModulesUrl, companyName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public List<ValteMexSetting> GetApplicationSettings()
        {
            return HttpClientHelper<List<ValteMexSetting>>.HttpGet(BuildApiUrl(GetApplicationSettingsUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool SendDocumentEmail(string documentType, List<byte[]> blobs)
        {
            // Posts the list of byte arrays as the body; the document type is the only path
            // segment.
            return HttpClientHelper<bool>.HttpPost(BuildApiUrl(string.Format(SendDocumentEmailUrl, documentType)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, blobs);
        }

        public bool SendOfferEmail(int bookingId, List<byte[]> documents)
        {
            return HttpClientHelper<bool>.HttpPost(BuildApiUrl(string.Format(SendOfferEmailUrl, bookingId)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, documents);
        }

        public bool CancelBooking(int bookingId, string message)
        {
            // The message is escaped with Uri.EscapeDataString so spaces, slashes or question
            // marks stay inside one path segment; for example a/b c becomes a%2Fb%20c. The booking
            // id is written as decimal digits.
            return HttpClientHelper<bool>.HttpPut(BuildApiUrl(string.Format(CancelBookingUrl, bookingId, Uri.EscapeDataString(message))), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public string MapUserToDatabases(List<UserObject> users)
        {
            return HttpClientHelper<string>.HttpPost(BuildApiUrl(MapUserToDatabasesUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, users);
        }

        public bool CreateLogin(string loginName, string password, string initiatorLogin)
        {
            // The password is escaped so reserved characters such as / or ? cannot split or end
            // the path; the result is the bool from the non-generic helper.
            return HttpClientHelper.HttpPost(BuildApiUrl(string.Format(CreateLoginUrl, loginName, Uri.EscapeDataString(password), initiatorLogin)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool ChangeLoginPassword(string loginName, string newPassword, string oldPassword, string initiatorLogin)
        {
            // Both passwords are escaped separately; the path order is login, new password, old
            // password, initiator, matching the four placeholders of the template.
            return HttpClientHelper.HttpPut(BuildApiUrl(string.Format(ChangeLoginPasswordUrl, loginName, Uri.EscapeDataString(newPassword), Uri.EscapeDataString(oldPassword), initiatorLogin)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool DoLoginExists(string loginName)
        {
            // DoLoginExists, IsEnabledLogin and CanAlterLogin share one shape: a GET with the
            // login name as the only path segment, reading a bool from the response.
            return HttpClientHelper<bool>.HttpGet(BuildApiUrl(string.Format(DoLoginExistsUrl, loginName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool IsEnabledLogin(string loginName)
        {
            return HttpClientHelper<bool>.HttpGet(BuildApiUrl(string.Format(IsEnabledLoginUrl, loginName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool CanAlterLogin(string loginName)
        {
            return HttpClientHelper<bool>.HttpGet(BuildApiUrl(string.Format(CanAlterLoginUrl, loginName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool EnableDbLogin(string loginName, string initiatorLogin, string enableOrDisable)
        {
            // enableOrDisable is placed as text in the last path segment; which values the server
            // accepts is not checked here.
            return HttpClientHelper.HttpPut(BuildApiUrl(string.Format(EnableDbLoginUrl, loginName, initiatorLogin, enableOrDisable)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool UpdateUser(List<UserObject> userInfo)
        {
            // Sends the whole list as the body of a single PUT; an empty list still makes the
            // request.
            return HttpClientHelper.HttpPut(BuildApiUrl(UpdateUserUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, userInfo);
        }

        public bool DropLogin(string loginName)
        {
            // DELETE with a null body; the login name in the path alone identifies what to drop.
            return HttpClientHelper<bool>.HttpDelete(BuildApiUrl(string.Format(DropLoginUrl, loginName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, null);
        }

        public string GetPasswordRestoreEmail(string username)
        {
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(string.Format(GetPasswordRestoreEmailUrl, username)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public List<UserOfDbNetwork> GetAllUsersForDatabaseNetwork(string databaseName)
        {
            return HttpClientHelper<List<UserOfDbNetwork>>.HttpGet(BuildApiUrl(string.Format(GetAllUsersForDatabaseNetworkUrl, databaseName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public List<CustomDomain> ListDomains(string databaseName)
        {
            return HttpClientHelper<List<CustomDomain>>.HttpGet(BuildApiUrl(string.Format(ListDomainsUrl, databaseName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public CustomDomain AddDomain(CustomDomain customDomain)
        {
            // Returns the domain as the server sends it back, typed as CustomDomain, rather than
            // the argument passed in.
            return HttpClientHelper<CustomDomain>.HttpPost(BuildApiUrl(AddDomainUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, customDomain);
        }

        public CustomDomain VerifyDomain(CustomDomain customDomain)
        {
            return HttpClientHelper<CustomDomain>.HttpPut(BuildApiUrl(VerifyDomainUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, customDomain);
        }

        public CustomDomain UpdateDomainSettings(string databaseName, CustomDomain customDomain)
        {
            return HttpClientHelper<CustomDomain>.HttpPut(BuildApiUrl(string.Format(UpdateDomainSettingsUrl, databaseName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, customDomain);
        }

        public CustomDomain RemoveDomain(CustomDomain customDomain)
        {
            // Unlike DropLogin, this DELETE carries the domain object as its body, and its path
            // has no placeholder.
            return HttpClientHelper<CustomDomain>.HttpDelete(BuildApiUrl(RemoveDomainUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, customDomain);
        }

        public bool CreateZeroInvoice(bool resetEsignatureChain)
        {
            // resetEsignatureChain is formatted into the path, giving createZeroInvoice/True or
            // createZeroInvoice/False.
            return HttpClientHelper.HttpPost(BuildApiUrl(string.Format(CreateZeroInvoiceUrl, resetEsignatureChain)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }


        public bool SendNumberSeriesWarning(string patternName, string currentNumber, string endNumber)
        {
            // All three values are strings, so the numbers arrive in the path exactly as the
            // caller formatted them.
            return HttpClientHelper.HttpPost(BuildApiUrl(string.Format(SendNumberSeriesWarningUrl, patternName, currentNumber, endNumber)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool SignReceipt(int receiptId)
        {
            // PUT with no body; the receipt id in the path is all the server receives besides the
            // headers.
            return HttpClientHelper<bool>.HttpPut(BuildApiUrl(string.Format(SignReceiptUrl, receiptId)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public string TranslateText(string toLanguage, string text)
        {
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(string.Format(TranslateTextUrl, toLanguage, text)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public string GetUserSetting(string databaseName, string settingName, bool isEncrypted)
        {
            // The database comes from the argument, not from requestHeaders, so a setting of
            // another database can be read while the headers name a different one; isEncrypted
            // becomes True or False.
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(string.Format(GetUserSettingUrl, databaseName, settingName, isEncrypted)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool CheckDatabaseExists(string databaseName)
        {
            return HttpClientHelper<bool>.HttpGet(BuildApiUrl(string.Format(CheckDatabaseExistsUrl, databaseName)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool ExportDEP(DepExport depExport)
        {
            // The DepExport object is the POST body; the non-generic helper gives back only a
            // bool.
            return HttpClientHelper.HttpPost(BuildApiUrl(ExportDEPUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, depExport);
        }


        public string GetSqlUsername(string azureActiveDirectoryUsername)
        {
            return HttpClientHelper<string>.HttpGet(BuildApiUrl(string.Format(GetSqlUsernameUrl, azureActiveDirectoryUsername)), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public Dictionary<string, string> CompanyWithDatabaseList(string username)
        {
            // Uses the HttpGet overload that takes only a URL, so no database or credentials go
            // with it and it can run before SetRequestHeaders.
            return HttpClientHelper<Dictionary<string, string>>.HttpGet(BuildApiUrl(string.Format(CompanyWithDatabaseListUrl, username)));
        }


        public List<AppUserMapping> AllDatabaseUserCounters()
        {
            return HttpClientHelper<List<AppUserMapping>>.HttpGet(BuildApiUrl(AllDatabaseUserCountersUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password);
        }

        public bool ChangePassword(PasswordRestoreObject passwordRestoreObject)
        {
            // The three password change calls pass null database and credentials, so they work
            // before SetRequestHeaders; the PasswordRestoreObject body carries everything the
            // server gets.
            return HttpClientHelper.HttpPost(BuildApiUrl(ChangePasswordUrl), null, null, null, passwordRestoreObject);
        }

        public bool ChangePasswordSendCode(PasswordRestoreObject passwordRestoreObject)
        {
            return HttpClientHelper.HttpPost(BuildApiUrl(ChangePasswordSendCodeUrl), null, null, null, passwordRestoreObject);
        }

        public bool ChangePasswordVerifyCode(PasswordRestoreObject passwordRestoreObject)
        {
            return HttpClientHelper.HttpPost(BuildApiUrl(ChangePasswordVerifyCodeUrl), null, null, null, passwordRestoreObject);
        }

        public bool IsGuestUser(string username)
        {
            // Like CompanyWithDatabaseList, this passes only the URL and needs no stored headers.
            return HttpClientHelper<bool>.HttpGet(BuildApiUrl(string.Format(IsGuestUserUrl, username)));
        }

        public bool AzureInviteUser(AzureUserInvitation azureUserInvitation)
        {
            // Unlike the password change calls, this post sends the stored headers, so
            // SetRequestHeaders must come first.
            return HttpClientHelper.HttpPost(BuildApiUrl(AzureInviteUserUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password, azureUserInvitation);
        }

        public bool IsAgentAccessible()
        {
            // Checks only that the alive endpoint answers, through IsApiAlive; no headers are
            // sent, so this can run before SetRequestHeaders.
            return HttpClientHelper.IsApiAlive(BuildApiUrl(GetAgentAlive));
        }

        public bool AddUserToDocuwareGroup(string userName, string docuWareGroupId, bool addOrRemove)
        {
            // Packs the three arguments into one body object; the same endpoint is called whatever
            // addOrRemove is, because the flag travels inside the body.
            var docuWareRoleUserJson = new DocuWareRoleUserJson(userName, docuWareGroupId, addOrRemove);

            return HttpClientHelper.HttpPut(BuildApiUrl(AddUserToDocuwareGroupUrl), requestHeaders.DatabaseName, requestHeaders.Username, requestHeaders.Password,
                docuWareRoleUserJson);
        }

        /// <summary>
        /// Concatenates the base address constant with the relative path. The base ends with a
        /// slash and no path starts with one, so api/agent/alive/isalive yields the base followed
        /// directly by that path with a single separator.
        /// </summary>
        private string BuildApiUrl(string endpoint)
        {
            return BaseUrlAzure + endpoint;
        }
    }
}
