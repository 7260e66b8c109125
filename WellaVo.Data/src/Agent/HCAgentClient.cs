/*
 * Sends one text command, optionally followed by binary blobs, to an agent and returns its reply.
 * Each call opens a fresh TCP connection, plain or TLS according to static settings.
 * HCAgentCommand holds the command templates and builds the blob marker. The public ExecuteCommand
 * escapes parameter spaces, fills the template and appends the marker when blobs exist, then hands
 * off to the transport overload, which picks the plain or TLS writer. Both writers send a
 * length-prefixed UTF-8 command, then each blob with its own length, then read until the agent
 * closes the stream. The static host, port, encryption flag and ReadTimeout must be set before the
 * first call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using Newtonsoft.Json;

namespace WellaVo.Data.Agent
{
    /// <summary>
    /// Command templates. The first word names the command, and each {n} takes one space-escaped
    /// parameter through string.Format.
    /// </summary>
    public static class HCAgentCommand
    {
        /// <summary>
        /// Replaces every space inside a parameter, so spaces in the sent text only separate
        /// arguments; "My Firm" goes out as "My%_%Firm".
        /// </summary>
        public const string SpaceEscapeSymbol = "%_%";
        /// <summary>
        /// Marker template; GetBlobParameter replaces # with the blob count.
        /// </summary>
        public const string Blob = "{BLOB=#}";
        public const string Synchronize = "Synchronize {0} {1} {2} {3}";
        public const string TranslateTextCommand = "TranslateText {0} {1} {2}";
        public const string ProvisionClient = "ProvisionClient {0} {1}";
        public const string GetSqlUsername = "GetSqlUsername {0}";
        public const string ProvisionServer = "ProvisionServer {0} {1}";
        public const string IsServerProvisioned = "IsServerProvisioned {0} {1}";
        public const string SendNumberSeriesWarning = "SendNumberSeriesWarning {0} {1} {2} {3}";
        public const string SendDocumentEmail = "SendDocumentEmail {0} {1} {2}";
        public const string SendOfferEmail = "SendOfferEmail {0} {1} {2}";
        public const string ReadXmlPayment = "ReadXmlPayment {0}";
        public const string UploadXmlFiles = "UploadXmlFiles {0} {1}";
        public const string GetEncryptedBlobGlobalSettings = "CmdGetEncryptedBlobGlobalSettings {0}";
        public const string GetStringValueGlobalSettings = "CmdGetStringValueGlobalSettings {0}";
        public const string GetBlobGlobalSettings = "CmdGetBlobGlobalSettings {0}";
        public const string GetGlobalUserSetting = "CmdGetGlobalUserSetting {0} {1} {2}";
        public const string GetVersion = "CmdGetVersion {0}";
        public const string CmdUpdateCompanyName = "CmdUpdateCompanyName {0} {1}";
        public const string CmdCheckApplicationVersion = "CmdCheckApplicationVersion";
        public const string CmdGetApplicationSetup = "CmdGetApplicationSetup {0}";
        public const string CmdGetResource = "CmdGetResource {0} {1} {2}";
        public const string CmdCreateZeroInvoiceCommand = "CmdCreateZeroInvoiceCommand {0} {1}";
        public const string ExportDEPCommand = "ExportDEPCommand {0} {1} {2} {3}";
        public const string CmdSignReceipt = "CmdSignReceipt {0} {1}";
        public const string CmdCancelBooking = "CmdCancelBooking {0} {1} {2}";
        public const string DatabaseListByLogin = "DatabaseListByLogin {0}";
        public const string CmdMapUser = "CmdMapUser {0}";
        public const string CmdAddDomain = "AddDomain {0}";
        public const string CmdVerifyDomain = "VerifyDomain {0}";
        public const string CmdRemoveDomain = "RemoveDomain {0}";
        public const string CmdListDomains = "ListDomains {0}";
        public const string CmdUpdateDomainSettings = "UpdateDomainSettings {0} {1}";
        public const string CmdExecuteLoginCommand = "CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}";
        /// <summary>
        /// ChangeLoginPassword through CmdAllDatabaseUserCountersData have no placeholders, so
        /// string.Format leaves them unchanged whatever parameters are passed.
        /// </summary>
        public const string ChangeLoginPassword = "ChangeLoginPassword";
        public const string DoLoginExists = "DoLoginExists";
        public const string IsEnabledLogin = "IsEnabledLogin";
        public const string CreateLogin = "CreateLogin";
        public const string EnableDbLogin = "EnableDbLogin";
        public const string CanAlterLogin = "CanAlterLogin";
        public const string UpdateUser = "UpdateUser";
        public const string DropLogin = "DropLogin";
        public const string CmdAllDatabaseUserCountersData = "AllDatabaseUserCountersData";
        public const string CmdGetAllUsersForDatabaseNetwork = "CmdGetAllUsersForDatabaseNetwork {0}";

        /// <summary>
        /// Fills in the count: 2 gives "{BLOB=2}" and 0 gives "{BLOB=0}". The result is identical
        /// to the marker ExecuteCommand checks for, so a caller-placed marker is not added twice.
        /// </summary>
        public static string GetBlobParameter(int blobCount)
        {
            return Blob.Replace("#", blobCount.ToString());
        }
    }

    public class HCAgentClient
    {
        public const string CompaniesSeparator = "~!{<[?*?]>}!~";
        public const string CompanyWithDatabaseSeparator = "~=-_-=~";

        /// <summary>
        /// Connection settings are static, so every client instance in the process shares them.
        /// Each call opens its own TcpClient to AgentHostname:AgentPort.
        /// </summary>
        public static string AgentHostname { get; set; }

        public static int AgentPort { get; set; }

        /// <summary>
        /// When true, every call goes through ExecuteSslCommand instead of the plain writer.
        /// </summary>
        public static bool AgentEncrypted { get; set; }

        /// <summary>
        /// Seconds
        /// </summary>
        public static int ReadTimeout { get; set; }

        /// <summary>
        /// Filled only by a CmdGetResource call, and only on the instance that made it; that call
        /// returns "ok". It is null when the agent signals no resource.
        /// </summary>
        public byte[] Resource { get; set; }

        /// <summary>
        /// Sends the command text as is, with no formatting or marker. The null argument binds to
        /// the private two-argument transport overload.
        /// </summary>
        string ExecuteCommand(string command)
        {
            return ExecuteCommand(command, null);
        }

        /// <summary>
        /// Builds the final text and sends it. Parameters are rewritten in place in the caller's
        /// array, and a null element throws before anything is sent. Example: CmdUpdateCompanyName
        /// with { "New Co", "db1" } becomes "CmdUpdateCompanyName New%_%Co db1".
        /// </summary>
        public string ExecuteCommand(string command, List<byte[]> blobs, params string[] parameters)
        {
            // With no parameters the template goes out unformatted, braces included.
            bool replaceWithServerValues = parameters != null && parameters.Length > 0;
            var commandText = command;

            if (replaceWithServerValues)
            {
                //backslashing spaces for additional information, like Domain Name, this is client to agent to process information protocol
                for (int i = 0; i < parameters.Length; i++)
                {
                    parameters[i] = parameters[i].Replace(" ", HCAgentCommand.SpaceEscapeSymbol);
                }
                // string.Format throws FormatException if the template refers to more parameters
                // than were given; extra parameters are ignored.
                commandText = string.Format(command, parameters);
            }

            // Without blobs no marker is appended; the command goes straight to the transport.
            if (blobs == null || blobs.Count == 0)
            {
                return ExecuteCommand(commandText);
            }

            // The marker is rebuilt from the real blob count and searched for in the text. With 2
            // blobs, "CmdMapUser {BLOB=2}" stays unchanged, while "AddDomain x" becomes "AddDomain
            // x {BLOB=2}".
            var blobParameter = HCAgentCommand.GetBlobParameter(blobs.Count);

            if (commandText.IndexOf(blobParameter) == -1)
                commandText = commandText + " " + blobParameter;

            return ExecuteCommand(commandText, blobs);
        }

        /// <summary>
        /// Transport entry point. It treats null blobs as none, opens a new connection and
        /// dispatches to the TLS or plain writer. The connection is disposed after the reply is
        /// read, and connection or I/O exceptions reach the caller.
        /// </summary>
        string ExecuteCommand(string command, List<byte[]> blobs)
        {
            if (blobs == null)
            {
                blobs = new List<byte[]>();
            }

            var result = "fail";
            using (var client = new TcpClient(AgentHostname, AgentPort))
            {
                if (AgentEncrypted)
                {
                    result = ExecuteSslCommand(client, command, blobs);
                }
                else
                {
                    result = ExecuteCommand(client, command, blobs);
                }

                return result;
            }
        }

        /// <summary>
        /// TLS exchange. It writes a 4-byte little-endian length and the UTF-8 command through
        /// BinaryWriter, then each blob as a 4-byte BitConverter length followed by its bytes, then
        /// reads the reply.
        /// </summary>
        string ExecuteSslCommand(TcpClient client, string command, List<byte[]> blobs)
        {
            string result;
            using (var stream = client.GetStream())
            {
                // ReadTimeout is in seconds and is converted to milliseconds here. NetworkStream
                // rejects 0 and other non-positive values except infinite, so ReadTimeout must be
                // set to a positive value first.
                stream.ReadTimeout = ReadTimeout * 1000;

                var sslStream = new SslStream(stream, false, ValidateCert);
                // Expects AgentHostname as the certificate name, offers no client certificate,
                // allows TLS 1.0 to 1.2 and checks revocation; ValidateCert decides acceptance.
                sslStream.AuthenticateAsClient(AgentHostname, null, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, true);
                // leaveOpen is true, so disposing the writer here flushes it without closing
                // sslStream, which is still needed for the blobs and the reply.
                using (var writer = new BinaryWriter(sslStream, Encoding.UTF8, true))
                {
                    var commandBytes = Encoding.UTF8.GetBytes(command);
                    
                    writer.Write(commandBytes.Length);
                    writer.Write(commandBytes, 0, commandBytes.Length);
                }

                // Blobs go out in list order, each as its length then its bytes, matching the
                // count in the {BLOB=n} marker.
                foreach (var blob in blobs)
                {
                    var blobLength = BitConverter.GetBytes(blob.Length);
                    sslStream.Write(blobLength, 0, blobLength.Length);
                    sslStream.Write(blob, 0, blob.Length);
                }

                sslStream.Flush();
                // CmdGetResource replies with framed binary data, not text, so the reply is read
                // into Resource and the method returns "ok".
                if (StringCompareCommands(command, HCAgentCommand.CmdGetResource))
                {
                    Resource = ReadResource(sslStream);
                    result = "ok";
                }
                else
                {
                    result = string.Empty;
                    var buffer = new byte[1024];
                    List<byte> results = new List<byte>();

                    int numBytesRead = 0;
                    // The reply has no length prefix. Reading stops only when the agent closes the
                    // connection (Read returns 0), or an IOException is raised when the read
                    // timeout expires.
                    while ((numBytesRead = sslStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        for (int i = 0; i < numBytesRead; i++)
                        {
                            results.Add(buffer[i]);
                        }
                    }

                    // Trailing NUL characters are stripped from the decoded reply.
                    result = Encoding.UTF8.GetString(results.ToArray()).TrimEnd('\0');
                }
            }

            return result;
        }

        /// <summary>
        /// Plain-TCP version of ExecuteSslCommand with the same framing. Here the writer wraps the
        /// NetworkStream directly and stays in scope until the reply is read, because disposing it
        /// closes the stream.
        /// </summary>
        string ExecuteCommand(TcpClient client, string command, List<byte[]> blobs)
        {
            string result;
            using (var stream = client.GetStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    byte[] commandBytes = System.Text.Encoding.UTF8.GetBytes(command);
                    writer.Write(commandBytes.Length);
                    writer.Write(commandBytes, 0, commandBytes.Length);
                    // Set before any read, so it bounds the wait for the reply.
                    stream.ReadTimeout = ReadTimeout * 1000;
                    foreach (var blob in blobs)
                    {
                        var blobLength = BitConverter.GetBytes(blob.Length);
                        stream.Write(blobLength, 0, blobLength.Length);
                        stream.Write(blob, 0, blob.Length);
                    }
                    stream.Flush();

                    if (StringCompareCommands(command, HCAgentCommand.CmdGetResource))
                    {
                        Resource = ReadResource(stream);
                        result = "ok";
                    }
                    else
                    {
                        result = string.Empty;
                        var buffer = new byte[1024];
                        List<byte> results = new List<byte>();

                        int numBytesRead;
                        while ((numBytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Keeps only the numBytesRead valid bytes of each 1024-byte chunk.
                            results.AddRange(buffer.Take(numBytesRead));
                            buffer = new byte[1024];
                        }

                        result = Encoding.UTF8.GetString(results.ToArray()).TrimEnd('\0');
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Compares only the first space-delimited word of each command, ignoring case.
        /// "CmdGetResource a b c" matches "CmdGetResource {0} {1} {2}"; escaped parameter spaces
        /// cannot move the split.
        /// </summary>
        static bool StringCompareCommands(string firstCommand, string secondCommand)
        {
            var firstCommandSep = firstCommand.IndexOf(' ');
            var secondCommandSep = secondCommand.IndexOf(' ');

            var firstCommandOnly = firstCommand.Substring(0, firstCommandSep != -1 ? firstCommandSep : firstCommand.Length);
            var secondCommandOnly = secondCommand.Substring(0, secondCommandSep != -1 ? secondCommandSep : secondCommand.Length);

            return string.Compare(firstCommandOnly, secondCommandOnly, true) == 0;
        }

        /// <summary>
        /// Accepts the server certificate only when no policy errors are reported. A name mismatch
        /// or an untrusted chain makes AuthenticateAsClient throw AuthenticationException.
        /// </summary>
        bool ValidateCert(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Reads a 4-byte value; anything below 1 means no resource and returns null. Otherwise it
        /// reads a 4-byte byte count and then that many bytes, both integers decoded by
        /// BitConverter in machine byte order. Example: header 1, count 5, then five bytes yields a
        /// 5-byte array.
        /// </summary>
        byte[] ReadResource(Stream input)
        {
            var length = BitConverter.ToInt32(ReadStreamData(input, 4), 0);
            if (length < 1)
                return null;

            var lengthOfResource = BitConverter.ToInt32(ReadStreamData(input, 4), 0);
            return ReadStreamData(input, lengthOfResource);
        }

        /// <summary>
        /// Returns null for a null stream. Otherwise it blocks until exactly howManyBytes have
        /// arrived. Every Read lands at buffer offset 0, so each chunk is appended to the
        /// MemoryStream and copied back into buffer in order at the end.
        /// </summary>
        byte[] ReadStreamData(Stream inputStream, int howManyBytes)
        {
            if (inputStream == null)
                return null;

            var buffer = new byte[howManyBytes];

            using (MemoryStream memoryStream = new MemoryStream(howManyBytes))
            {
                int bytesRead = inputStream.Read(buffer, 0, howManyBytes);
                memoryStream.Write(buffer, 0, bytesRead);
                while (howManyBytes - bytesRead > 0)
                {
                    int numberOfBytes = inputStream.Read(buffer, 0, howManyBytes - bytesRead);
                    // A zero-byte Read means the stream closed before the requested count arrived.
                    if (numberOfBytes == 0)
                        throw new EndOfStreamException();
                    bytesRead += numberOfBytes;
                    memoryStream.Write(buffer, 0, numberOfBytes);
                }

                memoryStream.Seek(0, SeekOrigin.Begin);

                memoryStream.Read(buffer, 0, howManyBytes);

                return buffer;
            }
        }
    }
}
