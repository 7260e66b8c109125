/*
 * Thin wrappers that turn typed arguments into agent commands. Each one creates a new
 * HCAgentClient and passes it a template from HCAgentCommand, the parameters and any blobs. Each
 * returns the agent's raw reply text, except GetVersionModules, which parses the reply as JSON.
 * Spaces inside parameters are escaped before sending. Where blobs go along, the {BLOB=n} marker
 * is passed as the last format argument, so it fills the template's last slot.
 */
using System.Collections.Generic;
using WellaVo.Data.Models;
using Newtonsoft.Json;

namespace WellaVo.Data.Agent
{
    public static class AgentCommands
    {
        public static string UpdateCompanyName(string companyName, string database)
        {
            return new HCAgentClient().ExecuteCommand(HCAgentCommand.CmdUpdateCompanyName, null, new[] { companyName, database });
        }

        public static string GetEncryptedBlobGlobalSettings(string setupFieldName)
        {
            return new HCAgentClient().ExecuteCommand(HCAgentCommand.GetEncryptedBlobGlobalSettings, null, new[] { setupFieldName });
        }

        public static string GetStringValueGlobalSettings(string setupFieldName)
        {
            return new HCAgentClient().ExecuteCommand(HCAgentCommand.GetStringValueGlobalSettings, null, new[] { setupFieldName });
        }

        public static string GetBlobGlobalSettings(string setupFieldName)
        {
            return new HCAgentClient().ExecuteCommand(HCAgentCommand.GetBlobGlobalSettings, null, new[] { setupFieldName });
        }

        public static string GetGlobalUserSetting(string dbName, string setupFieldName)
        {
            // The template's third slot is sent as the fixed text "0".
            return new HCAgentClient().ExecuteCommand(HCAgentCommand.GetGlobalUserSetting, null, new[] { dbName, setupFieldName, "0" });
        }

        public static List<ApplicationVersionModule> GetVersionModules(string companyName)
        {
            // JsonConvert throws if the reply is not a JSON array of ApplicationVersionModule.
            return JsonConvert.DeserializeObject<List<ApplicationVersionModule>>(new HCAgentClient().ExecuteCommand(HCAgentCommand.GetVersion, null, companyName));
        }

        public static string SendEmailCommand(string database, int bookingId, List<byte[]> douments)
        {
            // douments must not be null, because Count is read here. With zero documents the text
            // carries {BLOB=0} and nothing follows the command.
            var blobParameter = HCAgentCommand.GetBlobParameter(douments.Count);
            var client = new HCAgentClient();
            return client.ExecuteCommand(HCAgentCommand.SendOfferEmail, douments, database, bookingId.ToString(), blobParameter);
        }

        public static string SendCancelBookingNotigication(string database, int bookingId, string message)
        {
            var client = new HCAgentClient();
            
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(message);
            var blobs = new List<byte[]>();
            // An empty message sends no blob and the marker becomes {BLOB=0}; "Sorry" gives one
            // 5-byte blob and {BLOB=1}. A null message throws in GetBytes.
            if (buffer.Length > 0)
            {
                blobs.Add(buffer);
            }
            var blobParameter = HCAgentCommand.GetBlobParameter(blobs.Count);

            return client.ExecuteCommand(HCAgentCommand.CmdCancelBooking, blobs, database, bookingId.ToString(), blobParameter);
        }

        public static string DatabaseListByLogin(string login)
        {
            var client = new HCAgentClient();
            return client.ExecuteCommand(HCAgentCommand.DatabaseListByLogin, null, login);
        }

        public static string SendUserMappings(List<byte[]> blobs)
        {
            // The marker is the only format argument, so three mapping blobs give "CmdMapUser
            // {BLOB=3}".
            var blobParameter = HCAgentCommand.GetBlobParameter(blobs.Count);
            var client = new HCAgentClient();
            return client.ExecuteCommand(HCAgentCommand.CmdMapUser, blobs, blobParameter);
        }

        public static string GetSqlUsername(string login)
        {
            var client = new HCAgentClient();
            return client.ExecuteCommand(HCAgentCommand.GetSqlUsername, null, login);
        }

    }
}
