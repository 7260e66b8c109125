namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Builds the DocuWare web client addresses that the program opens in its browser panes: a
    /// result list or document viewer for a search in a file cabinet, and a search dialog. The
    /// parameters, the login included, travel encrypted with the DocuWare passphrase (AES, key
    /// SHA-256 of the passphrase, IV in front) in the "ep" argument.
    /// </summary>
    public static class DocuWareUrlIntegrationHelper
    {
        /// <summary>
        /// Searches column (a field in brackets, or the full-text marker) for any of the texts;
        /// returns null when the address or passphrase is missing.
        /// </summary>
        public static string GetDocuwareUrlIntegration(string userName, string password, List<string> searchText, string fileCabinetId, string passphrase, bool isDocumentViewer, string column)
        {
            var query = string.Join(" OR ", (searchText ?? new List<string>()).Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => string.Format("{0}=\"{1}\"", column, x.Replace("\"", "\\\""))));
            var parameters = new Dictionary<string, string>
            {
                { "p", isDocumentViewer ? "V" : "RL" },
                { "fc", fileCabinetId },
                { "q", query },
            };
            return Build(userName, password, passphrase, null, parameters);
        }

        public static string GetSearchDialog(string userName, string password, string fileCabinetId, string dialogId, string organisationName, string passphrase)
        {
            var parameters = new Dictionary<string, string>
            {
                { "p", "SD" },
                { "fc", fileCabinetId },
                { "dlg", dialogId },
            };
            return Build(userName, password, passphrase, organisationName, parameters);
        }

        private static string Build(string userName, string password, string passphrase, string organisationName, Dictionary<string, string> parameters)
        {
            var baseAddress = DocuwareConnectionHelper.PrepareDocuWareUrl();
            if (string.IsNullOrWhiteSpace(baseAddress) || string.IsNullOrWhiteSpace(passphrase))
            {
                return null;
            }

            parameters["lc"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("User={0}\nPwd={1}", userName, password)));
            var text = string.Join("&", parameters.Where(x => !string.IsNullOrEmpty(x.Value)).Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            var organisation = string.IsNullOrWhiteSpace(organisationName) ? string.Empty : Uri.EscapeDataString(organisationName) + "/";
            return baseAddress.TrimEnd('/') + "/WebClient/" + organisation + "Integration?ep=" + Uri.EscapeDataString(Encrypt(text, passphrase));
        }

        private static string Encrypt(string text, string passphrase)
        {
            using (var aes = Aes.Create())
            using (var sha = SHA256.Create())
            using (var output = new MemoryStream())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(passphrase));
                aes.GenerateIV();
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var stream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    stream.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }
    }
}
