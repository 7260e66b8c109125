/*
 * Edits an email template kept in a Setup row as UTF-8 XML. Its Template elements each carry a
 * subject attribute and a CDATA body, for English, German and Bulgarian in that order. InitModel
 * loads the language list and selects English. It then either parses the stored XML into the six
 * text properties or, when the blob is empty, builds a skeleton document chosen by the setting
 * name. IsModelValid requires at least one body and one subject and copies filled text into blank
 * languages. SaveChanges writes the six values back into the same Template nodes and serializes
 * the whole document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Xml;
using WellaVo.Data;
using WPFLocalizeExtension.Extensions;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class ReasonTemplateFormViewModel : FormViewModelBase<Setup>
    {
        /// <summary>
        /// Holds the Template elements of xmlDoc in document order. Indexes 0, 1 and 2 are read and
        /// written as en, de and bg; the Language attribute is never consulted.
        /// </summary>
        private XmlNodeList xmlList;
        /// <summary>
        /// Kept from InitModel so that SaveChanges rewrites the loaded document and preserves its
        /// root element and any other content.
        /// </summary>
        private XmlDocument xmlDoc;
        private string valueEn;
        private string valueDe;
        private string valueBg;
        private string subjectEn;
        private string subjectDe;
        private string subjectBg;
        private Language   selectedLanguage;
        private List<Language> languages;
        /// <summary>
        /// After SetVisibility runs for the code en, de or bg, exactly one of these three flags is
        /// true.
        /// </summary>
        private bool visibilityEn;
        private bool visibilityDe;
        private bool visibilityBg;
        /// <summary>
        /// The text setters set these flags to true when their text is non-empty.
        /// </summary>
        private bool isEnValueValid;
        private bool isEnSubjectValid;
        private bool isDeValueValid;
        private bool isDeSubjectValid;
        private bool isBgValueValid;
        private bool isBgSubjectValid;


        public List<Language> Languages
        {
            get
            {
                return languages;
            }
            set
            {
                if (Equals(languages, value))
                {
                    return;
                }
                languages = value;
                OnPropertyChanged(nameof(Languages));
            }
        }

        public Language SelectedLanguage
        {
            get
            {
                return selectedLanguage;
            }

            set
            {
                if (Equals(selectedLanguage, value))
                {
                    return;
                }
                selectedLanguage = value;
                OnPropertyChanged(nameof(SelectedLanguage));

                // Every change of language, including the first one in InitModel, updates the
                // three visibility flags.
                SetVisibility();
            }
        }

        public bool VisibilityEn
        {
            get
            {
                return visibilityEn;
            }
            set
            {
                if (visibilityEn == value)
                {
                    return;
                }
                visibilityEn = value;
                OnPropertyChanged(nameof(VisibilityEn));
            }
        }

        public bool VisibilityDe
        {
            get
            {
                return visibilityDe;
            }
            set
            {
                if (visibilityDe == value)
                {
                    return;
                }
                visibilityDe = value;
                OnPropertyChanged(nameof(VisibilityDe));
            }
        }

        public bool VisibilityBg
        {
            get
            {
                return visibilityBg;
            }
            set
            {
                if (visibilityBg == value)
                {
                    return;
                }
                visibilityBg = value;
                OnPropertyChanged(nameof(VisibilityBg));
            }
        }

        public string ValueEn
        {
            get
            {
                return valueEn;
            }

            set
            {
                if (valueEn == value)
                {
                    return;
                }

                // The check uses IsNullOrEmpty, so whitespace-only text sets the flag to true even
                // though IsModelValid treats it as blank. The flag is set before the field, so its
                // notification is raised before the one for ValueEn.
                if (string.IsNullOrEmpty(value))
                {
                    IsEnValueValid = false;
                }
                else
                {
                    IsEnValueValid = true;
                }

                valueEn = value;
                OnPropertyChanged(nameof(ValueEn));
            }
        }

        public bool IsEnValueValid
        {
            get
            {
                return isEnValueValid;
            }
            set
            {
                if (isEnValueValid == value)
                {
                    return;
                }
                isEnValueValid = value;
                OnPropertyChanged(nameof(IsEnValueValid));
            }
        }

        public string SubjectEn
        {
            get
            {
                return subjectEn;
            }

            set
            {
                if (subjectEn == value)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    IsEnSubjectValid = false;
                }
                else
                {
                    IsEnSubjectValid = true;
                }
                subjectEn = value;
                OnPropertyChanged(nameof(SubjectEn));
            }
        }

        public bool IsEnSubjectValid
        {
            get
            {
                return isEnSubjectValid;
            }
            set
            {
                if (isEnSubjectValid == value)
                {
                    return;
                }
                isEnSubjectValid = value;
                OnPropertyChanged(nameof(IsEnSubjectValid));
            }
        }

        public string ValueDe
        {
            get
            {
                return valueDe;
            }
            set
            {
                if (valueDe == value)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    IsDeValueValid = false;
                }
                else
                {
                    IsDeValueValid = true;
                }

                valueDe = value;
                OnPropertyChanged(nameof(ValueDe));
            }
        }

        public bool IsDeValueValid
        {
            get
            {
                return isDeValueValid;
            }
            set
            {
                if (isDeValueValid == value)
                {
                    return;
                }
                isDeValueValid = value;
                OnPropertyChanged(nameof(IsDeValueValid));
            }
        }

        public string SubjectDe
        {
            get
            {
                return subjectDe;
            }
            set
            {
                if (subjectDe == value)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    IsDeSubjectValid = false;
                }
                else
                {
                    IsDeSubjectValid = true;
                }

                subjectDe = value;
                OnPropertyChanged(nameof(SubjectDe));
            }
        }

        public bool IsDeSubjectValid
        {
            get
            {
                return isDeSubjectValid;
            }
            set
            {
                if (isDeSubjectValid == value)
                {
                    return;
                }
                isDeSubjectValid = value;
                OnPropertyChanged(nameof(IsDeSubjectValid));
            }
        }

        public string ValueBg
        {
            get
            {
                return valueBg;
            }

            set
            {
                if (valueBg == value)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    IsBgValueValid = false;
                }
                else
                {
                    IsBgValueValid = true;
                }

                valueBg = value;
                OnPropertyChanged(nameof(ValueBg));
            }
        }

        public bool IsBgValueValid
        {
            get
            {
                return isBgValueValid;
            }
            set
            {
                if (isBgValueValid == value)
                {
                    return;
                }
                isBgValueValid = value;
                OnPropertyChanged(nameof(IsBgValueValid));
            }
        }

        public string SubjectBg
        {
            get
            {
                return subjectBg;
            }

            set
            {
                if (subjectBg == value)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    IsBgSubjectValid = false;
                }
                else
                {
                    IsBgSubjectValid = true;
                }

                subjectBg = value;
                OnPropertyChanged(nameof(SubjectBg));
            }
        }

        public bool IsBgSubjectValid
        {
            get
            {
                return isBgSubjectValid;
            }

            set
            {
                if (isBgSubjectValid == value)
                {
                    return;
                }
                isBgSubjectValid = value;
                OnPropertyChanged(nameof(IsBgSubjectValid));
            }
        }
        

        public override void InitModel()
        {
            // A separate short-lived context loads the languages; ToList materializes them before
            // the context is disposed.
            using (var context = new WellaVoDbContext())
            {
                Languages = context.Language.ToList();
            }

            // Expects a language with code en. Selecting it runs SetVisibility, so the English
            // fields start visible.
            SelectedLanguage = Languages.FirstOrDefault(x => string.Compare(x.Code, "en", true) == 0);
            var selectedItem = Parameters[0] as string;
            var xmlValue = string.Empty;
            xmlDoc = new XmlDocument();
           

            // The Setup row is matched case-insensitively on the name in Parameters[0]. A matching
            // row must exist, since BlobValue is read next.
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(selectedItem, x.Name, true) == 0);

            if (EditObject.BlobValue != null)
            {
                xmlValue = Encoding.UTF8.GetString(EditObject.BlobValue);
            }

            // A null or whitespace-only blob means no template is stored yet, so a skeleton is
            // built instead of parsing.
            if (!string.IsNullOrWhiteSpace(xmlValue))
            {
                xmlDoc.LoadXml(xmlValue);
                // Needs at least three Template elements, each with a lowercase subject attribute,
                // because the lookups below rely on both.
                xmlList = xmlDoc.GetElementsByTagName("Template");

                // A body written by SaveChanges is a CDATA section as the first child. For any
                // other kind of first node the as cast yields null, which selects the fallback
                // branch.
                var tempEn = xmlList[0].FirstChild as XmlCDataSection;
                var tempDe = xmlList[1].FirstChild as XmlCDataSection;
                var tempBg = xmlList[2].FirstChild as XmlCDataSection;

                if (tempEn != null)
                {
                    ValueEn = tempEn.InnerText;
                    SubjectEn = xmlList[0].Attributes["subject"].InnerText;
                }
                else
                {
                    // Handles bodies stored as plain or escaped text. InnerText is trimmed and
                    // literal CDATA markers are removed, so escaped text reading "<![CDATA[Hi]]>"
                    // becomes "Hi".
                    ValueEn = xmlList[0].InnerText.Trim().Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
                    SubjectEn = xmlList[0].Attributes["subject"].InnerText;
                }

                if (tempDe != null)
                {
                    ValueDe = tempDe.InnerText;
                    SubjectDe = xmlList[1].Attributes["subject"].InnerText;
                }
                else
                {
                    ValueDe = xmlList[1].InnerText.Trim().Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
                    SubjectDe = xmlList[1].Attributes["subject"].InnerText;
                }

                if (tempBg != null)
                {
                    ValueBg = tempBg.InnerText;
                    SubjectBg = xmlList[2].Attributes["subject"].InnerText;
                }
                else
                {
                    ValueBg = xmlList[2].InnerText.Trim().Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
                    SubjectBg = xmlList[2].Attributes["subject"].InnerText;
                }
            }
            else
            {
                // On this skeleton path the value and subject properties are not set, and xmlList
                // receives three Template nodes with no body.
                SelectXmlSetting(selectedItem);
            }
        }

        public override void SaveChanges()
        {
            // Bodies are written as CDATA sections, so their markup is stored without escaping.
            // Note that de goes to index 1 and bg to index 2, matching InitModel.
            var cdataEn = xmlDoc.CreateCDataSection(ValueEn);
            var cdataBg = xmlDoc.CreateCDataSection(ValueBg);
            var cdataDe = xmlDoc.CreateCDataSection(ValueDe);


            // Clearing the old body text first keeps the appended CDATA from sitting next to the
            // previous content.
            xmlList[0].InnerText = string.Empty;
            xmlList[1].InnerText = string.Empty;
            xmlList[2].InnerText = string.Empty;

            // Requires each node to already have a subject attribute; both the parsed and the
            // skeleton documents supply one.
            xmlList[0].Attributes["subject"].InnerText = SubjectEn;
            xmlList[1].Attributes["subject"].InnerText = SubjectDe;
            xmlList[2].Attributes["subject"].InnerText = SubjectBg;

            xmlList[0].AppendChild(cdataEn);
            xmlList[1].AppendChild(cdataDe);
            xmlList[2].AppendChild(cdataBg);

            // Serializes the whole document, root included, back to UTF-8 bytes; on the skeleton
            // path this is the newly built document.
            EditObject.BlobValue = Encoding.UTF8.GetBytes(xmlDoc.OuterXml);
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Rejects the input only when all three bodies or all three subjects are blank. For
            // example, a single German body with a single English subject passes.
            if ((string.IsNullOrWhiteSpace(ValueEn) && string.IsNullOrWhiteSpace(ValueDe) && string.IsNullOrWhiteSpace(ValueBg)) || (string.IsNullOrWhiteSpace(SubjectEn) && string.IsNullOrWhiteSpace(SubjectDe) && string.IsNullOrWhiteSpace(SubjectBg)))
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SubjectAndTemplateError", null, null));
                return false;
            }

            // Backing fields are passed by ref, so the copied text bypasses the setters: no
            // PropertyChanged is raised and the validity flags stay as they were. Bodies and
            // subjects are filled independently.
            SetValueToEmptyLanguages(ref valueEn, ref valueDe, ref valueBg);
            SetValueToEmptyLanguages(ref subjectEn, ref subjectDe, ref subjectBg);
            return true;
        }

        private void CreateXmlTemplate(string templateTag,string subject)
        {
            // Expects the fresh XmlDocument from InitModel. An XML document may have only one root
            // element, so a second call on the same document would throw.
            var root = xmlDoc.CreateElement(templateTag);
            xmlDoc.AppendChild(root);
            var templates = xmlDoc.CreateElement("Templates");
            root.AppendChild(templates);

            // Builds the en, de and bg Template elements in that order, matching the indexes used
            // elsewhere. All three get the same default subject and no body.
            var templateEn = xmlDoc.CreateElement("Template");
            templateEn.SetAttribute("Language", "en");
            templateEn.SetAttribute("subject", subject);
            templates.AppendChild(templateEn);

            var templateDe = xmlDoc.CreateElement("Template");
            templateDe.SetAttribute("Language", "de");
            templateDe.SetAttribute("subject", subject);
            templates.AppendChild(templateDe);

            var templateBg = xmlDoc.CreateElement("Template");
            templateBg.SetAttribute("Language", "bg");
            templateBg.SetAttribute("subject", subject);
            templates.AppendChild(templateBg);

            // Refreshed so SaveChanges finds the three new nodes at indexes 0, 1 and 2.
            xmlList = xmlDoc.GetElementsByTagName("Template");
        }

        private void SetVisibility()
        {
            // Codes match case-insensitively; any other code leaves all three flags unchanged.
            if (string.Compare(SelectedLanguage.Code, "bg", true) == 0)
            {
                VisibilityBg = true;
                VisibilityDe = false;
                VisibilityEn = false;
            }
            else if (string.Compare(SelectedLanguage.Code, "de", true) == 0)
            {
                VisibilityBg = false;
                VisibilityDe = true;
                VisibilityEn = false;
            }
            else if (string.Compare(SelectedLanguage.Code, "en", true) == 0)
            {
                VisibilityBg = false;
                VisibilityDe = false;
                VisibilityEn = true;
            }
        }

        /// <summary>
        /// Fills blanks in priority order English, German, Bulgarian, taking the first non-blank
        /// text as the source for each blank slot. For example, en blank, de "Hallo" and bg blank
        /// gives "Hallo" in all three, while en "Hi", de blank and bg "Zdr" fills only de, with
        /// "Hi". When all three are blank, nothing changes.
        /// </summary>
        private void SetValueToEmptyLanguages(ref string english, ref string german, ref string bulgarian)
        {
            if (!string.IsNullOrWhiteSpace(english) && !string.IsNullOrWhiteSpace(german) && !string.IsNullOrWhiteSpace(bulgarian))
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(english))
            {
                if (string.IsNullOrWhiteSpace(german) || string.IsNullOrWhiteSpace(bulgarian))
                {
                    if (string.IsNullOrWhiteSpace(german))
                    {
                        german = english;
                    }

                    if (string.IsNullOrWhiteSpace(bulgarian))
                    {
                        bulgarian = english;
                    }
                }
            }

            // If english was non-blank, the block above has already filled both other slots, so
            // this block only acts when english was blank.
            if (!string.IsNullOrWhiteSpace(german))
            {
                if (string.IsNullOrWhiteSpace(english) || string.IsNullOrWhiteSpace(bulgarian))
                {
                    if (string.IsNullOrWhiteSpace(english))
                    {
                        english = german;
                    }

                    if (string.IsNullOrWhiteSpace(bulgarian))
                    {
                        bulgarian = german;
                    }
                }
            }
            // This block only acts when both english and german were blank, which leaves bulgarian
            // as the sole source.
            if (!string.IsNullOrWhiteSpace(bulgarian))
            {
                if (string.IsNullOrWhiteSpace(english) || string.IsNullOrWhiteSpace(german))
                {
                    if (string.IsNullOrWhiteSpace(english))
                    {
                        english = bulgarian;
                    }

                    if (string.IsNullOrWhiteSpace(german))
                    {
                        german = bulgarian;
                    }
                }
            }
        }

        private void SelectXmlSetting(string selectedSettingName)
        {
            // Maps the setting name to the root tag and default subject of the skeleton. The
            // switch is case-sensitive, unlike the Setup lookup, so a name that differs only in
            // case falls to the default. Bracketed parts such as [DocumentNo] are stored verbatim
            // in the subject.
            switch (selectedSettingName)
            {
                case "NumberSeriesWarningEmailTemplate":
                    CreateXmlTemplate("NumberSeriesWarningEmailTemplate", "Number Series Warning");
                    break;
                case "CreditNoteMailService.EmailTemplate":
                    CreateXmlTemplate("CreditNoteEmailTemplate", "Credit Note Reminder");
                    break;
                case "InvoiceMailService.ReminderEmailTemplate":
                    CreateXmlTemplate("InvoiceEmailTemplate", "Invoice Reminder");
                    break;
                case "SendDocumentCreditNote.EmailTemplate":
                    CreateXmlTemplate("EmailTemplate", "Credit note [DocumentNo]");
                    break;
                case "SendDocumentInvoice.EmailTemplate":
                    CreateXmlTemplate("EmailTemplate", "Invoice [DocumentNo]");
                    break;
                case "SendDocumentOffer.CustomerEmailTemplate":
                    CreateXmlTemplate("EmailTemplate", "Offer [BookingTitle]");
                    break;
                case "SendDocumentOffer.EmailTemplate":
                    CreateXmlTemplate("EmailTemplate", "Offer [DocumentNo]");
                    break;
                case "SendDocumentOrder.EmailTemplate":
                    CreateXmlTemplate("EmailTemplate", "Order [DocumentNo]");
                    break;
                case "SendDocumentVehicle.EmailTemplate":
                    CreateXmlTemplate("EmailTemplate", "Vehicle [DocumentNo]");
                    break;
                default:
                    // Names not listed get a generic root and an empty subject in all three
                    // languages, which IsModelValid rejects until a subject is entered.
                    CreateXmlTemplate("EmailTemplate", string.Empty);
                    break;
            }
        }
    }
}
