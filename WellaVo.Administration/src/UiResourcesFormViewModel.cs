/*
 * Five exported view models each edit one Setup row for an administration form, and a new instance
 * is created per import. Each InitModel finds its row by a case-insensitive name match, taken
 * either from the first entry of Parameters or from a fixed name. It keeps that row in EditObject
 * and unpacks its Value or BlobValue into bindable properties that raise change notifications.
 * Most forms pack the properties back into the same row in SaveChanges before calling the base
 * class, so InitModel must run first on each instance; the commission-number form writes its row
 * in IsModelValid instead. The stored formats differ per form: an XML resource blob, a language
 * code, a True/False string, a semicolon-separated hour pair and an encrypted blob.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml;

namespace WellaVo.Administration
{
    #region UiResourcesFormViewModel
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class UiResourcesFormViewModel : FormViewModelBase<Setup>
    {
        /// <summary>
        /// Live list of every Value element in xmlDoc in document order. Positions 0 to 5 map to
        /// CareGiver en/de/bg, then CareRecipient en/de/bg.
        /// </summary>
        private XmlNodeList xmlList;
        private XmlDocument xmlDoc;
        private string careGiverEn;
        private string careGiverDe;
        private string careGiverBg;
        private string careRecipientEn;
        private string careRecipientDe;
        private string careRecipientBg;

        public string CareGiverEn
        {
            get { return careGiverEn; }
            set
            {
                if (careGiverEn == value)
                {
                    return;
                }

                careGiverEn = value;
                OnPropertyChanged("CareGiverEn");
            }
        }
        public string CareGiverDe
        {
            get { return careGiverDe; }
            set
            {
                if (careGiverDe == value)
                {
                    return;
                }

                careGiverDe = value;
                OnPropertyChanged("CareGiverDe");
            }
        }
        public string CareGiverBg
        {
            get { return careGiverBg; }
            set
            {
                if (careGiverBg == value)
                {
                    return;
                }

                careGiverBg = value;
                OnPropertyChanged("CareGiverBg");
            }
        }
        public string CareRecipientEn
        {
            get { return careRecipientEn; }
            set
            {
                if (careRecipientEn == value)
                {
                    return;
                }

                careRecipientEn = value;
                OnPropertyChanged("CareRecipientEn");
            }
        }
        public string CareRecipientDe
        {
            get { return careRecipientDe; }
            set
            {
                if (careRecipientDe == value)
                {
                    return;
                }

                careRecipientDe = value;
                OnPropertyChanged("CareRecipientDe");
            }
        }
        public string CareRecipientBg
        {
            get { return careRecipientBg; }
            set
            {
                if (careRecipientBg == value)
                {
                    return;
                }

                careRecipientBg = value;
                OnPropertyChanged("CareRecipientBg");
            }
        }

        public UiResourcesFormViewModel()
        {
        }

        public override void InitModel()
        {
            string xml = string.Empty;
            // A first parameter that is not a string becomes null, and the comparison then matches
            // only a row whose Name is null.
            var paramVal = Parameters[0] as string;
            xmlDoc = new XmlDocument();

            // The name comparison ignores case, so "abc" finds a row named "ABC". A matching row
            // must exist, because EditObject is dereferenced on the next line.
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(paramVal, x.Name, true) == 0);
            if (EditObject.BlobValue != null)
            {
                xml = System.Text.Encoding.UTF8.GetString(EditObject.BlobValue);
            }
            if (!string.IsNullOrWhiteSpace(xml))
            {
                xmlDoc.LoadXml(xml);
                // Nesting is ignored and only document order counts. The stored XML needs at least
                // six Value elements, each with a Text attribute; otherwise the index or the
                // Attributes lookup yields null and the read throws.
                xmlList = xmlDoc.GetElementsByTagName("Value");
                CareGiverEn = xmlList[0].Attributes["Text"].Value;
                CareGiverDe = xmlList[1].Attributes["Text"].Value;
                CareGiverBg = xmlList[2].Attributes["Text"].Value;
                CareRecipientEn = xmlList[3].Attributes["Text"].Value;
                CareRecipientDe = xmlList[4].Attributes["Text"].Value;
                CareRecipientBg = xmlList[5].Attributes["Text"].Value;
            }
            else
            {
                // A null or blank blob starts from a document with the six "Value" elements in
                // that order, for SaveChanges to fill in.
                xmlDoc.LoadXml("<Resources><Resource Name=\"CareGiver\"><Value Language=\"en\" Text=\"\" /><Value Language=\"de\" Text=\"\" /><Value Language=\"bg\" Text=\"\" /></Resource>"
                    + "<Resource Name=\"CareRecipient\"><Value Language=\"en\" Text=\"\" /><Value Language=\"de\" Text=\"\" /><Value Language=\"bg\" Text=\"\" /></Resource></Resources>");
                xmlList = xmlDoc.GetElementsByTagName("Value");
            }
        }

        /// <summary>
        /// Uses the xmlList and xmlDoc built in InitModel, so it must follow that call on the same
        /// instance.
        /// </summary>
        public override void SaveChanges()
        {
            // Writes back into the same nodes that were loaded in InitModel, so any other content
            // of the stored XML survives.
            xmlList[0].Attributes["Text"].Value = CareGiverEn;
            xmlList[1].Attributes["Text"].Value = CareGiverDe;
            xmlList[2].Attributes["Text"].Value = CareGiverBg;
            xmlList[3].Attributes["Text"].Value = CareRecipientEn;
            xmlList[4].Attributes["Text"].Value = CareRecipientDe;
            xmlList[5].Attributes["Text"].Value = CareRecipientBg;
            // OuterXml serializes the whole edited document, which is stored as UTF-8 bytes, the
            // same encoding InitModel decodes.
            EditObject.BlobValue = System.Text.Encoding.UTF8.GetBytes(xmlDoc.OuterXml);
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Every one of the six texts needs at least one non-whitespace character, so a single
            // blank translation blocks the form.
            if (string.IsNullOrWhiteSpace(CareGiverEn) ||
                string.IsNullOrWhiteSpace(CareGiverDe) ||
                string.IsNullOrWhiteSpace(CareGiverBg) ||
                string.IsNullOrWhiteSpace(CareRecipientEn) ||
                string.IsNullOrWhiteSpace(CareRecipientDe) ||
                string.IsNullOrWhiteSpace(CareRecipientBg))
                return false;

            return true;
        }
    }
    #endregion
    #region EmailLanguageFormViewModel
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class EmailLanguageFormViewModel : FormViewModelBase<Setup>
    {
        private string language;
        private System.Collections.Generic.List<Language> possibleLanguages;

        public string Language
        {
            get { return language; }
            set
            {
                if (language == value)
                {
                    return;
                }

                language = value;
                OnPropertyChanged("Language");
            }
        }
        public System.Collections.Generic.List<Language> PosibleLanguages
        {
            get
            {
                return possibleLanguages;
            }

            set
            {
                if (Equals(possibleLanguages, value))
                {
                    return;
                }

                possibleLanguages = value;
                OnPropertyChanged("PosibleLanguages");
            }
        }

        public EmailLanguageFormViewModel()
        {
        }

        public override void InitModel()
        {

            // The row name is fixed here rather than taken from Parameters.
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("SystemEmailLanguage", x.Name, true) == 0);
            PosibleLanguages = DbContext.Language.ToList();
            // SingleOrDefault throws if two listed languages have codes that differ only by case.
            // Language takes the code as spelled in the list, so a stored "EN" against a listed
            // "en" shows "en". A stored value that matches nothing leaves Language null, which
            // IsModelValid rejects until a language is picked.
            var language = PosibleLanguages.SingleOrDefault(x => string.Compare(x.Code, EditObject.Value, true) == 0);
            if (language != null)
            {
                Language = language.Code;
            }
        }

        public override void SaveChanges()
        {
            // Stores the selected code as it is; it is not matched against PosibleLanguages again
            // here.
            EditObject.Value = Language;
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            if (string.IsNullOrWhiteSpace(Language))
            {
                return false;
            }
            return true;
        }
    }
    #endregion
    #region UseCommissionNumberFormViewModel
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class UseCommissionNumberFormViewModel : FormViewModelBase<Setup>
    {
        private bool useCommissionNumber;
        public bool UseCommissionNumber
        {
            get { return useCommissionNumber; }
            set
            {
                if (useCommissionNumber == value)
                {
                    return;
                }

                useCommissionNumber = value;
                OnPropertyChanged("UseCommissionNumber");
            }
        }

        public UseCommissionNumberFormViewModel()
        {
        }

        public override void InitModel()
        {
            var paramVal = Parameters[0] as string;
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(paramVal, x.Name, true) == 0);
            // bool.TryParse accepts "true" or "FALSE" in any case and with surrounding spaces.
            // Other text, such as "1", fails to parse, and the flag stays at its default of false.
            if (!string.IsNullOrWhiteSpace(EditObject.Value))
            {
                if (bool.TryParse(EditObject.Value, out bool value))
                {
                    UseCommissionNumber = value;
                }
            }
        }

        /// <summary>
        /// This class does not override SaveChanges, so EditObject.Value is rewritten only here. A
        /// stored " true " becomes "True", and an unparsable "1" becomes "False". The method
        /// returns true in both branches.
        /// </summary>
        protected override bool IsModelValid()
        {
            //So we just make sure that the object string value is set to True or False
            if (UseCommissionNumber)
            {
                EditObject.Value = bool.TrueString;
            }
            else
            {
                EditObject.Value = bool.FalseString;
            }
            return true;
        }
    }
    #endregion
    #region WorkDayHourFormViewModel
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class WorkDayHourFormViewModel : FormViewModelBase<Setup>
    {
        private int startHour;
        private int endHour;

        public int StartHour
        {
            get { return startHour; }
            set
            {
                if (startHour == value)
                {
                    return;
                }

                startHour = value;
                // IsHoursValid is raised before StartHour so that bindings on it refresh whenever
                // either hour changes.
                OnPropertyChanged("IsHoursValid");
                OnPropertyChanged("StartHour");
            }
        }

        public int EndHour
        {
            get { return endHour; }
            set
            {
                if (endHour == value)
                {
                    return;
                }

                endHour = value;
                OnPropertyChanged("IsHoursValid");
                OnPropertyChanged("EndHour");
            }
        }

        public bool IsHoursValid
        {
            get
            {
                // Only equal hours are rejected. 8 and 17 pass, 8 and 8 fail, and a reversed pair
                // such as 17 and 8 also passes.
                if (StartHour == EndHour)
                    return false;
                return true;
            }
        }

        public override void InitModel()
        {
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("Booking.WorkDayHours", x.Name, true) == 0);
            SetValues();
        }

        public override void SaveChanges()
        {
            // Writes the same "start;end" form that SetValues reads, so 8 and 17 become "8;17".
            EditObject.Value = $"{StartHour.ToString()};{EndHour.ToString()}";
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            if (IsHoursValid)
            {
                return true;
            }
            return false;
        }

        private void SetValues()
        {
            // Value must be non-null and contain a ';', or Split throws or splitArray[1] is out of
            // range. With "8;17" the parts are "8" and "17". A part that fails to parse yields 0,
            // so "8;x" gives hours 8 and 0.
            var splitArray = EditObject.Value.Split(';');
            int.TryParse(splitArray[0], out int startHour);
            int.TryParse(splitArray[1], out int endHour);
            StartHour = startHour;
            EndHour = endHour;
        }
    }
    #endregion
    #region YandexTranslatorFormViewModel
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class YandexTranslatorFormViewModel : FormViewModelBase<Setup>
    {
        private string apiKey;
        private bool isValid;

        public string ApiKey
        {
            get { return apiKey; }
            set
            {
                if (apiKey == value)
                {
                    return;
                }

                apiKey = value;
                OnPropertyChanged("ApiKey");
                // IsValid tracks only emptiness, so an all-space key such as "   " sets IsValid to
                // true while IsModelValid still rejects it.
                if (!string.IsNullOrEmpty(value))
                {
                    IsValid = true;
                }
                else
                {
                    IsValid = false;
                }
            }
        }

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (isValid == value)
                {
                    return;
                }

                isValid = value;
                OnPropertyChanged("IsValid");
            }
        }

        public override void InitModel()
        {
            var paramVal = Parameters[0] as string;
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(paramVal, x.Name, true) == 0);
            // The blob holds the encrypted key as UTF-8 text, which is decoded before decrypting.
            // A null blob leaves the key empty so a first key can be entered.
            if (EditObject.BlobValue != null)
            {
                ApiKey = new Crypto().Decrypt(System.Text.Encoding.UTF8.GetString(EditObject.BlobValue));
            }
        }

        public override void SaveChanges()
        {
            // Reverses InitModel's steps: the key is encrypted first and then encoded to bytes.
            var encryptedApiKey = new Crypto().Encrypt(ApiKey);
            EditObject.BlobValue = System.Text.Encoding.UTF8.GetBytes(encryptedApiKey);
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            if (string.IsNullOrWhiteSpace(ApiKey))
            {
                return false;
            }
            return true;
        }
    }
    #endregion
}
