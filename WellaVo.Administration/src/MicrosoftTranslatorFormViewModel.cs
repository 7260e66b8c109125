/*
 * Edits one Setup row that holds translator connection settings as an encrypted JSON blob.
 * InitModel picks the row by the name in Parameters[0], decrypts and deserializes it into
 * Settings, or starts from a new instance. It then copies those fields into bindable properties
 * and applies the Rental/Own key rules. The SelectedType and Key setters keep IsKeyReadOnly and
 * IsKeyValid in step as the user edits. SaveChanges copies the properties back into Settings,
 * serializes and encrypts them into BlobValue, then calls the base save.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Data.TranslationService;
using Newtonsoft.Json;
using System.Text;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MicrosoftTranslatorFormViewModel : FormViewModelBase<Setup>
    {
        private string key;
        private string selectedType;
        /// <summary>
        /// The deserialized blob; the properties below are edited copies of its fields and are
        /// written back only by SetValues.
        /// </summary>
        private MicrosoftTranslatorSettings settings;
        private List<string> connectionTypes;
        private string translatorURL;
        private string endpoint;
        private bool isKeyReadOnly;
        private bool isKeyValid;

        public MicrosoftTranslatorFormViewModel()
        {
            // The two choices offered; SelectedType compares against these names
            // case-insensitively.
            ConnectionTypes = new List<string>
            {
                "Rental",
                "Own"
            };
        }

        public MicrosoftTranslatorSettings Settings
        {
            get
            {
                return settings;
            }
            set
            {
                if (Equals(settings, value))
                {
                    return;
                }
                settings = value;
                OnPropertyChanged(nameof(Settings));
            }
        }

        public List<string> ConnectionTypes
        {
            get
            {
                return connectionTypes;
            }
            set
            {
                if (Equals(connectionTypes, value))
                {
                    return;
                }
                connectionTypes = value;
                OnPropertyChanged(nameof(ConnectionTypes));
            }
        }

        public string SelectedType
        {
            get
            {
                return selectedType;
            }

            set
            {
                if (selectedType == value)
                {
                    return;
                }
                selectedType = value;
                OnPropertyChanged(nameof(SelectedType));

                // Order matters here. Clearing Key first drives IsKeyValid to false through the
                // Key setter, and the next lines then make the key read-only and valid, since
                // Rental needs no key of its own.
                if (string.Compare(value, "Rental", true) == 0)
                {
                    Key = string.Empty;
                    IsKeyReadOnly = true;
                    IsKeyValid = true;
                }

                // Own makes the key editable and marks it invalid until the Key setter next
                // receives a non-empty value; the Key text already present is kept. A value
                // matching neither name changes neither flag.
                if (string.Compare(value, "Own", true) == 0)
                {
                    IsKeyReadOnly = false;
                    IsKeyValid = false;
                }
            }
        }

        public string TranslatorURL
        {
            get
            {
                return translatorURL;
            }
            set
            {
                if (translatorURL == value)
                {
                    return;
                }
                translatorURL = value;
                OnPropertyChanged(nameof(TranslatorURL));
            }
        }

        public string Endpoint
        {
            get
            {
                return endpoint;
            }
            set
            {
                if (endpoint == value)
                {
                    return;
                }
                endpoint = value;
                OnPropertyChanged(nameof(Endpoint));
            }
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                if (key == value)
                {
                    return;
                }
                key = value;
                OnPropertyChanged(nameof(Key));

                // Validity only means non-empty here, so a key of " " counts as valid although
                // IsModelValid rejects it as blank.
                if (string.IsNullOrEmpty(value))
                {
                    IsKeyValid = false;
                }
                else
                {
                    IsKeyValid = true;
                }
            }
        }

        public bool IsKeyReadOnly
        {
            get
            {
                return isKeyReadOnly;
            }
            set
            {
                if (isKeyReadOnly == value)
                {
                    return;
                }
                isKeyReadOnly = value;
                OnPropertyChanged(nameof(IsKeyReadOnly));
            }
        }

        public bool IsKeyValid
        {
            get
            {
                return isKeyValid;
            }
            set
            {
                if (isKeyValid == value)
                {
                    return;
                }
                isKeyValid = value;
                OnPropertyChanged(nameof(IsKeyValid));
            }
        }

        public override void InitModel()
        {
            // Expects the Setup name as a string in the first parameter; the lookup ignores case,
            // and a matching row must exist because EditObject is dereferenced next.
            var selectedItem = Parameters[0] as string;
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(selectedItem, x.Name, true) == 0);

            if (EditObject.BlobValue != null)
            {
                // The blob holds the UTF-8 bytes of the encrypted text, and decrypting it yields
                // the JSON for MicrosoftTranslatorSettings.
                string val = new Crypto().Decrypt(Encoding.UTF8.GetString(EditObject.BlobValue));
                Settings = JsonConvert.DeserializeObject<MicrosoftTranslatorSettings>(val);
                InitializeFields();
            }
            else
            {
                // With no stored blob, the fields come from a new default instance.
                Settings = new MicrosoftTranslatorSettings();
                InitializeFields();
            }
            // Reapplies the key rules after InitializeFields, which sets Key after SelectedType
            // and so can undo them. For example, a stored Rental entry with a key still ends up
            // with an empty, read-only key. Any other type, including none, takes the else branch,
            // which makes the key editable and sets IsKeyValid to false.
            if (string.Compare(SelectedType, "Rental", true) == 0)
            {
                Key = string.Empty;
                IsKeyReadOnly = true;
                IsKeyValid = true;
            }
            else
            {
                IsKeyReadOnly = false;
                IsKeyValid = false;
            }
        }

        public override void SaveChanges()
        {
            // SetValues must run first so the serialized JSON reflects the edited properties
            // rather than the values that were loaded.
            SetValues();
            string output = JsonConvert.SerializeObject(Settings);
            // The reverse of InitModel: JSON, then Crypto.Encrypt, then UTF-8 bytes.
            EditObject.BlobValue = Encoding.UTF8.GetBytes(new Crypto().Encrypt(output));
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Rental needs an endpoint and a URL but no key. The SelectedType blank check inside
            // each branch cannot fail, because a branch is entered only when SelectedType equals
            // its name.
            if (string.Compare("Rental", SelectedType, true) == 0)
            {
                if (string.IsNullOrWhiteSpace(SelectedType) || string.IsNullOrWhiteSpace(Endpoint) || string.IsNullOrWhiteSpace(TranslatorURL))
                {
                    return false;
                }
                // Validation also clears Key for Rental, so a later SetValues stores a null key.
                // Because this goes through the Key setter, it also sets IsKeyValid to false.
                Key = null;
            }
            // Own additionally needs a non-blank key.
            if (string.Compare("Own", SelectedType, true) == 0)
            {
                if (string.IsNullOrWhiteSpace(SelectedType) || string.IsNullOrWhiteSpace(Key) || string.IsNullOrWhiteSpace(Endpoint) || string.IsNullOrWhiteSpace(TranslatorURL))
                {
                    return false;
                }
            }
            // A type matching neither name, including null, passes with no field checks.
            return true;
        }

        private void InitializeFields()
        {
            // Guards against a null deserialization result, such as the JSON text "null"; the
            // properties are then left as they were.
            if (Settings == null)
            {
                return;
            }
            SelectedType = Settings.ConnectionType;
            TranslatorURL = Settings.TranslatorURL;
            Endpoint = Settings.Endpoint;
            Key = Settings.Key;
        }

        /// <summary>
        /// Copies the four edited properties into the Settings instance set in InitModel, which
        /// must therefore have run first.
        /// </summary>
        private void SetValues()
        {
            Settings.ConnectionType = SelectedType;
            Settings.TranslatorURL = TranslatorURL;
            Settings.Endpoint = Endpoint;
            Settings.Key = Key;
        }
    }
}
