/*
 * Collects a sender, recipient, subject and body, and sends one test email through the SMTP
 * settings passed in, to prove they work. The caller supplies the settings as the first parameter;
 * InitModel then builds the localized prompt shown to the user. Field errors reach the UI through
 * IDataErrorInfo: the indexer checks each named property by reflection, while IsModelValid applies
 * the same email and non-blank rules to all four fields at once. SaveChanges does the actual send,
 * and any failure from the SMTP client propagates to the caller.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using WellaVo.Data.Helpers;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CheckSmtpCredentialsFormViewModel : FormViewModelBase<SmtpCredentials>, INotifyPropertyChanged, IDataErrorInfo {
        private SmtpCredentials _settings;
        private string _checkEmailText;
        private string _sender;
        private string _recipient;
        private string _subject;
        private string _body;
        private string _error;

        public SmtpCredentials Settings {
            get => _settings;
            set {
                if (Equals(_settings, value)) {
                    return;
                }
                _settings = value;
                NotifyPropertyChanged(nameof(Settings));
            }
        }

        public string CheckEmailText {
            get => _checkEmailText;
            set {
                if (string.Equals(_checkEmailText, value, StringComparison.Ordinal)) {
                    return;
                }
                _checkEmailText = value;
                NotifyPropertyChanged(nameof(CheckEmailText));
            }
        }

        public override void InitModel() {
            Settings = Parameters[0] as SmtpCredentials;
            string invalidText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidUsernameOrPassword", null, null);
            string checkText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Check", null, null);
            // Joins the localized "Check" and "invalid username or password" strings with one
            // space, in that order.
            CheckEmailText = string.Format("{0} {1}", checkText, invalidText);
        }

        /// <summary>
        /// The credentials are attached only when both username and password are non-blank;
        /// otherwise the client sends without them. SSL is turned on only when AuthenticationType
        /// equals "STARTTLS" ignoring case, so any other value, blank included, sends unencrypted.
        /// The client is disposed by the using block even when Send throws.
        /// </summary>
        public override void SaveChanges() {
            using (var client = new SmtpClient(Settings.Host, Settings.Port)) {
                if (!string.IsNullOrWhiteSpace(Settings.Username) && !string.IsNullOrWhiteSpace(Settings.Password)) {
                    client.Credentials = new NetworkCredential(Settings.Username, Settings.Password);
                }
                if (!string.IsNullOrWhiteSpace(Settings.AuthenticationType) && string.Compare("STARTTLS", Settings.AuthenticationType, true) == 0) {
                    client.EnableSsl = true;
                }
                // The message is built from the bound fields at call time, so it reflects what the
                // user typed last.
                var message = new MailMessage(Sender, Recipient, Subject, Body);
                client.Send(message);
            }
        }

        public string Sender {
            get => _sender;
            set {
                if (string.Equals(_sender, value, StringComparison.Ordinal)) {
                    return;
                }
                _sender = value;
                NotifyPropertyChanged(nameof(Sender));
            }
        }

        public string Recipient {
            get => _recipient;
            set {
                if (string.Equals(_recipient, value, StringComparison.Ordinal)) {
                    return;
                }
                _recipient = value;
                NotifyPropertyChanged(nameof(Recipient));
            }
        }

        public string Subject {
            get => _subject;
            set {
                if (string.Equals(_subject, value, StringComparison.Ordinal)) {
                    return;
                }
                _subject = value;
                NotifyPropertyChanged(nameof(Subject));
            }
        }

        public string Body {
            get => _body;
            set {
                if (string.Equals(_body, value, StringComparison.Ordinal)) {
                    return;
                }
                _body = value;
                NotifyPropertyChanged(nameof(Body));
            }
        }

        /// <summary>
        /// Always false: nothing entered here is meant to be kept as a pending change.
        /// </summary>
        public override bool HasChanges() {
            return false;
        }

        /// <summary>
        /// All four fields must pass: a non-blank body and subject, and an email-shaped sender and
        /// recipient.
        /// </summary>
        protected override bool IsModelValid() {
            return !string.IsNullOrWhiteSpace(Body) && !string.IsNullOrWhiteSpace(Subject) && IsEmail(Sender) && IsEmail(Recipient);
        }

        public string Error {
            get => _error;
            set {
                if (string.Equals(_error, value, StringComparison.Ordinal)) {
                    return;
                }
                _error = value;
                NotifyPropertyChanged(nameof(Error));
            }
        }

        /// <summary>
        /// Looks the property up by name through reflection; a property that is not a string reads
        /// as null and so counts as empty. Sender and Recipient are checked for email shape first,
        /// so a blank address reports the invalid-email text, not the required text. Other blank
        /// fields return the property name followed by the localized "is required" text; for
        /// example, an empty Subject gives "Subject" plus that text. An empty string means no
        /// error.
        /// </summary>
        public string this[string columnName] {
            get {
                string value = GetType().GetProperty(columnName).GetValue(this) as string;
                if (string.Compare(columnName, "Sender", true) == 0 || string.Compare(columnName, "Recipient", true) == 0) {
                    if (!IsEmail(value)) {
                        return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidEmail", null, null);
                    }
                }
                if (string.IsNullOrWhiteSpace(value)) {
                    return string.Format("{0} {1}", columnName, LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:IsRequired", null, null));
                }
                return string.Empty;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event declared in this class, so bindings listening on this interface get
        /// every change made by the setters here.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Blank input fails before the regex runs. The pattern wants word characters, dots or
        /// hyphens before the "@". After it comes a domain of word characters or hyphens, then
        /// optional dotted labels, ending in a dot and at least two word characters. A final
        /// one-letter label such as ".c" therefore fails, and so does any address with a plus sign
        /// or spaces. A new Regex is built on every call.
        /// </summary>
        private bool IsEmail(string text) {
            if (string.IsNullOrWhiteSpace(text)) {
                return false;
            }
            var regex = new Regex("^([\\w\\.\\-]+)@([\\w\\-]+)((\\.[\\w\\-]+)*\\.(\\w){2,})$");
            return regex.IsMatch(text);
        }
    }
}
