/*
 * Base view model for a company edit form, built on one shared Entity Framework context. InitModel
 * loads or creates the company and attaches its open finance record, main contact, primary
 * address, logo, advisor link, other addresses, bank accounts, tag discounts and subscriptions,
 * and exposes them as bindable properties and Prism commands. Sub-dialogs opened through
 * FormController receive the same context, and afterwards lists are rebuilt from the context's
 * Local caches, so unsaved edits show at once. SaveChanges adds entities or writes new dated
 * versions according to DataAction, then handles number series, logo and advisor before the base
 * save. Address checks are asynchronous: OnVerifyAddressCommand starts a geocode request and
 * MapAction_MapActionFinish writes the result back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Text;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls.Map;
using System.Windows.Input;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using System.IO;
using System.ComponentModel;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Category = WellaVo.Data.Models.Category;

namespace WellaVo.MasterData
{
    /// <summary>
    /// NonShared makes the composition container create a separate instance for every import, so
    /// each open form keeps its own selections, flags and loaded entities.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public abstract class CompanyFormViewModelBase : FormViewModelBase<Company>
    {
        /// <summary>
        /// Key of the number series for debitor numbers. SetFinanceNo and StoreFinanceNo use it,
        /// and it is also the argument placed into the two number-series notification format
        /// strings in CheckForMandatoryData.
        /// </summary>
        protected const string NrSeriesEntityDebitorName = "DebitorNo";
        /// <summary>
        /// Localized texts are looked up once, when the instance is constructed. errorMessage is
        /// shown by CheckModel when the remote rename of the master company fails. The two
        /// number-series messages are format strings that receive NrSeriesEntityDebitorName.
        /// </summary>
        protected readonly string errorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FailChangeCompanyName");
        protected readonly string countriesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CountriesRequiredNotificationMessage");
        protected readonly string currenciesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CurrenciesRequiredNotificationMessage");
        protected readonly string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        protected readonly string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");
        protected readonly string invalidSubscriptionMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidSubscriptionMessage");

        
        /// <summary>
        /// enableFinanceHistory backs the CanExecute of DisplayFinanceHistory through the
        /// EnableFinanceHistory property.
        /// </summary>
        protected bool enableFinanceHistory;                                   // Indication if history button should be enabled
        /// <summary>
        /// Read by the CanExecute lambda of VerifyAddressCommand. It is true from the start of
        /// OnVerifyAddressCommand until the map callback finishes or no address was entered.
        /// </summary>
        protected bool isBusy;
        /// <summary>
        /// The two flags are set by SetFinanceNo when it fills an empty creditor or debitor number
        /// while loading. StoreFinanceNo only requests the number again at save when its flag is
        /// set.
        /// </summary>
        protected bool creditorNoAdded;
        protected bool debitorNoAdded;
        /// <summary>
        /// Link row that ties the company, through its ResourceGuid, to the stored logo file. It
        /// stays null when no logo is stored. LoadLogo fills it, and StoreLogo creates it or
        /// removes it.
        /// </summary>
        protected FilecabinetUsage fileCabinetUsage;

        //Financial
        protected string financialText;
        protected string financialErrorToolTip;
        /// <summary>
        /// Fixed rating choices, exposed to the view through CustomerRatings.
        /// </summary>
        public readonly string[] Ratings = new string[] { "A", "B", "C" };

        /// <summary>
        /// Geocoding helper. Its results arrive through the MapActionFinish event, which the
        /// constructor wires to MapAction_MapActionFinish.
        /// </summary>
        protected MapAction action = new MapAction();
        /// <summary>
        /// Copied into the bindable SalutationNames collection in InitModel.
        /// </summary>
        protected string[] salutationNames = new[] { "Mr.", "Mrs.", "Ms. and Miss / Herr", "Frau" };

        /// <summary>
        /// Taken from DbContext.GetCurrentCompany in InitModel. The id decides IsMainCompany, and
        /// together with the name it lets CheckModel detect a rename of the master company.
        /// </summary>
        protected string masterCompanyName;
        protected int masterCompanyId;
        /// <summary>
        /// The advisor link for this customer. It is the open link loaded from the database, or a
        /// new link dated today. StoreAdvisor turns it into a dated history row at save.
        /// </summary>
        protected CustomerToCompanyLink advisor;
        /// <summary>
        /// Each command's CanExecute predicate reads a selection property. The setters of those
        /// properties call RaiseCanExecuteChanged, so buttons re-evaluate when the selection
        /// changes. Deleting is blocked for the shipping address and for the main bank account.
        /// </summary>
        public CompanyFormViewModelBase()
        {
            UpdateFinanceCommand = new DelegateCommand(OnUpdateFinanceCommand);
            DisplayFinanceHistory = new DelegateCommand(OnDisplayFinanceHistory, () => EnableFinanceHistory);
            UploadImageCommand = new DelegateCommand(OnUploadImageCommand);
            DownloadImageCommand = new DelegateCommand(OnDownloadImageCommand);
            RemoveImageCommand = new DelegateCommand(OnRemoveImageCommand);
            AddContactCommand = new DelegateCommand(OnAddContactCommand);
            UpdateContactCommand = new DelegateCommand(OnUpdateContactCommand, () => SelectedSecondaryContact != null);
            DeleteContactCommand = new DelegateCommand(OnDeleteContactCommand, () => SelectedSecondaryContact != null);
            DeleteCompanyAddressCommand = new DelegateCommand(OnDeleteCompanyAddressCommand,
                    () => SelectedCompanyAddress != null && !SelectedCompanyAddress.IsShippingAddress);
            UpdateCompanyAddressCommand = new DelegateCommand(OnUpdateCompanyAddressCommand, () => SelectedCompanyAddress != null);
            AddCompanyAddressCommand = new DelegateCommand(OnAddCompanyAddressCommand);
            VerifyAddressCommand = new DelegateCommand(OnVerifyAddressCommand, () => !isBusy);
            AddSubscriptionCommand = new DelegateCommand(OnAddSubscriptionCommand);
            UpdateSubscriptionCommand = new DelegateCommand(OnUpdateSubscriptionCommand, () => SelectedSubscription != null);
            DeleteSubscriptionCommand = new DelegateCommand(OnDeleteSubscriptionCommand, () => SelectedSubscription != null);

            // Subscribed before any verify request can be made, so every geocode result reaches
            // MapAction_MapActionFinish.
            action.MapActionFinish += new EventHandler<MapActionEventArgs>(MapAction_MapActionFinish);
            AddTagDiscountCommand = new DelegateCommand(OnAddTagDiscountCommand);
            EditTagDiscountCommand = new DelegateCommand(OnEditTagDiscountCommand, () => SelectedTagDiscount != null);
            DeleteTagDiscountCommand = new DelegateCommand(OnDeleteTagDiscountCommand, () => SelectedTagDiscount != null);
            AddBankAccountCommand = new DelegateCommand(OnAddBankAccountCommand);
            EditBankAccountCommand = new DelegateCommand(OnEditBankAccountCommand, () => SelectedBankAccount != null);
            DeleteBankAccountCommand = new DelegateCommand(OnDeleteBankAccountCommand, () => SelectedBankAccount != null && !SelectedBankAccount.IsMain);

        }

        #region LocalizedTexts
        /// <summary>
        /// True for null, empty or whitespace. This also covers the case where Contact is null,
        /// because FirstName then returns null.
        /// </summary>
        public bool IsFirstNameInvalid
        {
            get { return string.IsNullOrWhiteSpace(FirstName); }
        }

        public bool IsLastNameInvalid
        {
            get { return string.IsNullOrWhiteSpace(LastName); }
        }

        /// <summary>
        /// Reads and writes through to Contact.FirstName, so it has no backing field. Changing it
        /// recomputes the display name of the primary address and the company through GetName. For
        /// example, first name "X" and last name "Y" give "X Y". The setter needs Contact and
        /// CompanyAddress to be non-null, and InitModel ensures both.
        /// </summary>
        public string FirstName
        {
            get
            {
                return Contact?.FirstName;
            }

            set
            {
                if (string.Equals(FirstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                string firstName = null;
                SetProperty(ref firstName, value);
                Contact.FirstName = value;
                CompanyAddress.Name = GetName();
                Company.Name = GetName();
                OnPropertyChanged(() => IsFirstNameInvalid);
                OnPropertyChanged("IsFirstNameInvalid");
            }
        }

        /// <summary>
        /// Mirrors FirstName for Contact.LastName, with the same name recomputation and the same
        /// need for Contact and CompanyAddress.
        /// </summary>
        public string LastName
        {
            get
            {
                return Contact?.LastName;
            }

            set
            {
                if (string.Equals(LastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                string lastName = null;
                SetProperty(ref lastName, value);
                Contact.LastName = value;
                CompanyAddress.Name = GetName();
                Company.Name = GetName();
                OnPropertyChanged(() => IsLastNameInvalid);
                OnPropertyChanged("IsLastNameInvalid");
            }
        }

        /// <summary>
        /// InitModel and the bank account commands assign the context's Local collection here.
        /// Accounts added or removed on that context therefore appear without copying.
        /// </summary>
        private ObservableCollection<CompanyBankAccount> bankAccounts;
        public ObservableCollection<CompanyBankAccount> BankAccounts
        {
            get
            {
                return bankAccounts;
            }

            set
            {
                if (Equals(bankAccounts, value))
                {
                    return;
                }

                bankAccounts = value;
                OnPropertyChanged("BankAccounts");
            }
        }

        /// <summary>
        /// Name of the current thread culture, for example "de-DE", for bindings that need a
        /// culture string.
        /// </summary>
        public string Culture
        {
            get
            {
                return CultureInfo.CurrentCulture.Name;
            }
        }

        /// <summary>
        /// Command properties in this class follow one pattern. Assigning the same instance is
        /// ignored; any other value raises PropertyChanged under the property's name. The
        /// constructor assigns each of them once.
        /// </summary>
        private DelegateCommand verifyAddressCommand;
        public DelegateCommand VerifyAddressCommand
        {
            get
            {
                return verifyAddressCommand;
            }

            set
            {
                if (Equals(verifyAddressCommand, value))
                {
                    return;
                }

                verifyAddressCommand = value;
                OnPropertyChanged("VerifyAddressCommand");
            }
        }


        private ICommand uploadImageCommand;
        public ICommand UploadImageCommand
        {
            get
            {
                return uploadImageCommand;
            }

            set
            {
                if (Equals(uploadImageCommand, value))
                {
                    return;
                }

                uploadImageCommand = value;
                OnPropertyChanged("UploadImageCommand");
            }
        }

        private ICommand downloadImageCommand;
        public ICommand DownloadImageCommand
        {
            get
            {
                return downloadImageCommand;
            }

            set
            {
                if (Equals(downloadImageCommand, value))
                {
                    return;
                }

                downloadImageCommand = value;
                OnPropertyChanged("DownloadImageCommand");
            }
        }

        private ICommand removeImageCommand;
        public ICommand RemoveImageCommand
        {
            get
            {
                return removeImageCommand;
            }

            set
            {
                if (Equals(removeImageCommand, value))
                {
                    return;
                }

                removeImageCommand = value;
                OnPropertyChanged("RemoveImageCommand");
            }
        }

        private ICommand displayFinanceHistory;
        public ICommand DisplayFinanceHistory
        {
            get
            {
                return displayFinanceHistory;
            }

            set
            {
                if (Equals(displayFinanceHistory, value))
                {
                    return;
                }

                displayFinanceHistory = value;
                OnPropertyChanged("DisplayFinanceHistory");
            }
        }

        private ICommand updateFinanceCommand;
        public ICommand UpdateFinanceCommand
        {
            get
            {
                return updateFinanceCommand;
            }

            set
            {
                if (Equals(updateFinanceCommand, value))
                {
                    return;
                }

                updateFinanceCommand = value;
                OnPropertyChanged("UpdateFinanceCommand");
            }
        }

        private DelegateCommand addContactCommand;
        public DelegateCommand AddContactCommand
        {
            get
            {
                return addContactCommand;
            }

            set
            {
                if (Equals(addContactCommand, value))
                {
                    return;
                }

                addContactCommand = value;
                OnPropertyChanged("AddContactCommand");
            }
        }

        private DelegateCommand updateContactCommand;
        public DelegateCommand UpdateContactCommand
        {
            get
            {
                return updateContactCommand;
            }

            set
            {
                if (Equals(updateContactCommand, value))
                {
                    return;
                }

                updateContactCommand = value;
                OnPropertyChanged("UpdateContactCommand");
            }
        }

        private DelegateCommand deleteContactCommand;
        public DelegateCommand DeleteContactCommand
        {
            get
            {
                return deleteContactCommand;
            }

            set
            {
                if (Equals(deleteContactCommand, value))
                {
                    return;
                }

                deleteContactCommand = value;
                OnPropertyChanged("DeleteContactCommand");
            }
        }

        private DelegateCommand addTagDiscountCommand;
        public DelegateCommand AddTagDiscountCommand
        {
            get
            {
                return addTagDiscountCommand;
            }

            set
            {
                if (Equals(addTagDiscountCommand, value))
                {
                    return;
                }

                addTagDiscountCommand = value;
                OnPropertyChanged("AddTagDiscountCommand");
            }
        }

        private DelegateCommand editTagDiscountCommand;
        public DelegateCommand EditTagDiscountCommand
        {
            get
            {
                return editTagDiscountCommand;
            }

            set
            {
                if (Equals(editTagDiscountCommand, value))
                {
                    return;
                }

                editTagDiscountCommand = value;
                OnPropertyChanged("EditTagDiscountCommand");
            }
        }

        private DelegateCommand deleteTagDiscountCommand;
        public DelegateCommand DeleteTagDiscountCommand
        {
            get
            {
                return deleteTagDiscountCommand;
            }

            set
            {
                if (Equals(deleteTagDiscountCommand, value))
                {
                    return;
                }

                deleteTagDiscountCommand = value;
                OnPropertyChanged("DeleteTagDiscountCommand");
            }
        }

        /// <summary>
        /// Changing the selection re-evaluates the edit and delete tag-discount commands, whose
        /// CanExecute requires a selection.
        /// </summary>
        protected TagDiscountLink selectedTagDiscount;
        public TagDiscountLink SelectedTagDiscount
        {
            get
            {
                return selectedTagDiscount;
            }

            set
            {
                if (Equals(selectedTagDiscount, value))
                {
                    return;
                }

                SetProperty(ref selectedTagDiscount, value);
                EditTagDiscountCommand.RaiseCanExecuteChanged();
                DeleteTagDiscountCommand.RaiseCanExecuteChanged();
            }
        }

        private List<TagVM> tagItemsList;
        public List<TagVM> TagItemsList
        {
            get
            {
                return tagItemsList;
            }

            set
            {
                if (Equals(tagItemsList, value))
                {
                    return;
                }

                tagItemsList = value;
                OnPropertyChanged("TagItemsList");
            }
        }

        private ObservableCollection<TagDiscountLink> tagDiscountList;
        public ObservableCollection<TagDiscountLink> TagDiscountList
        {
            get
            {
                return tagDiscountList;
            }

            set
            {
                if (Equals(tagDiscountList, value))
                {
                    return;
                }

                tagDiscountList = value;
                OnPropertyChanged("TagDiscountList");
            }
        }

        /// <summary>
        /// Image and HasImage are computed from Logo, so they are announced together with Logo.
        /// </summary>
        private Filecabinet logo;
        public Filecabinet Logo
        {
            get
            {
                return logo;
            }

            set
            {
                if (Equals(logo, value))
                {
                    return;
                }

                logo = value;
                OnPropertyChanged("Image");
                OnPropertyChanged("HasImage");
                OnPropertyChanged("Logo");
            }
        }


        /// <summary>
        /// Separate from Logo, so hiding the picture does not discard the loaded file. StoreLogo
        /// deletes the stored file at save when this is false.
        /// </summary>
        private bool displayLogo;
        public bool DisplayLogo
        {
            get
            {
                return displayLogo;
            }

            set
            {
                if (displayLogo == value)
                {
                    return;
                }

                displayLogo = value;
                OnPropertyChanged("Image");
                OnPropertyChanged("HasImage");
                OnPropertyChanged("DisplayLogo");
            }
        }

        private string noImageText;
        public string NoImageText
        {
            get
            {
                return noImageText;
            }

            set
            {
                if (string.Equals(noImageText, value, StringComparison.Ordinal))
                {
                    return;
                }

                noImageText = value;
                OnPropertyChanged("NoImageText");
            }
        }

        private ObservableCollection<PaymentTerms> paymentTerms;
        public ObservableCollection<PaymentTerms> PaymentTerms
        {
            get
            {
                return paymentTerms;
            }

            set
            {
                if (Equals(paymentTerms, value))
                {
                    return;
                }

                paymentTerms = value;
                OnPropertyChanged("PaymentTerms");
            }
        }

        private ObservableCollection<Category> discountTypes;
        public ObservableCollection<Category> DiscountTypes
        {
            get
            {
                return discountTypes;
            }

            set
            {
                if (Equals(discountTypes, value))
                {
                    return;
                }

                discountTypes = value;
                OnPropertyChanged("DiscountTypes");
            }
        }

        private ObservableCollection<Category> maritalStatus;
        public ObservableCollection<Category> MaritalStatus
        {
            get
            {
                return maritalStatus;
            }

            set
            {
                if (Equals(maritalStatus, value))
                {
                    return;
                }

                maritalStatus = value;
                OnPropertyChanged("MaritalStatus");
            }
        }

        private ObservableCollection<CompanyContact> contactList;
        public ObservableCollection<CompanyContact> ContactList
        {
            get
            {
                return contactList;
            }

            set
            {
                if (Equals(contactList, value))
                {
                    return;
                }

                contactList = value;
                OnPropertyChanged("ContactList");
            }
        }

        /// <summary>
        /// Null when there is no Logo or when DisplayLogo is false. Otherwise it is the raw file
        /// bytes.
        /// </summary>
        public byte[] Image
        {
            get
            {
                if (Logo == null || !DisplayLogo)
                {
                    return null;
                }

                return Logo.FileContent;
            }
        }

        // Property that is used to bind image button content.
        public bool HasImage
        {
            get
            {
                return Image != null;
            }
        }

        /// <summary>
        /// Localized tab caption, filled by SetTexts.
        /// </summary>
        public string Financial
        {
            get
            {
                return financialText;
            }

            set
            {
                if (string.Equals(financialText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref financialText, value);
            }
        }

        public string FinancialErrorToolTip
        {
            get
            {
                return financialErrorToolTip;
            }

            set
            {
                if (string.Equals(financialErrorToolTip, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref financialErrorToolTip, value);
            }
        }

        /// <summary>
        /// Also re-evaluates DisplayFinanceHistory's CanExecute. The cast succeeds because the
        /// constructor assigns a DelegateCommand to that property.
        /// </summary>
        public bool EnableFinanceHistory
        {
            get
            {
                return enableFinanceHistory;
            }

            set
            {
                if (enableFinanceHistory == value)
                {
                    return;
                }

                enableFinanceHistory = value;
                OnPropertyChanged("EnableFinanceHistory");
                (DisplayFinanceHistory as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The selected non-main contact in ContactList. Its setter re-evaluates the update and
        /// delete contact commands.
        /// </summary>
        protected CompanyContact selectedSecondaryContact;
        public CompanyContact SelectedSecondaryContact
        {
            get
            {
                return selectedSecondaryContact;
            }

            set
            {
                if (Equals(selectedSecondaryContact, value))
                {
                    return;
                }

                SetProperty(ref selectedSecondaryContact, value);
                UpdateContactCommand.RaiseCanExecuteChanged();
                DeleteContactCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Evaluated through CategoryEnums on every read, so bindings get the invoice-type
        /// categories without a stored field.
        /// </summary>
        public ObservableCollection<Category> InvoiceDeliveryMethod
        {
            get
            {
                return CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.InvoiceType);
            }
        }

        public ObservableCollection<Category> CreditNoteDeliveryMethod
        {
            get
            {
                return CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.CreditNoteType);
            }
        }

        /// <summary>
        /// True when the current Finance entity fails Entity Framework validation. It is
        /// re-announced when Finance is replaced and after the finance dialog closes.
        /// </summary>
        public bool ToFillIn
        {
            get
            {
                return !IsFinanceValid();
            }
        }

        /// <summary>
        /// Alias for EditObject, which InitModel either creates or finds by EditObjectId.
        /// </summary>
        public Company Company
        {
            get
            {
                return EditObject;
            }
        }

        /// <summary>
        /// The company's finance record that has no ThruDate, or a new one when none exists.
        /// Replacing it also refreshes ToFillIn.
        /// </summary>
        private CompanyFinance finance;
        public CompanyFinance Finance
        {
            get
            {
                return finance;
            }

            set
            {
                if (Equals(finance, value))
                {
                    return;
                }

                finance = value;
                OnPropertyChanged("ToFillIn");
                OnPropertyChanged("Finance");
            }
        }

        /// <summary>
        /// The primary address being edited. It is dated by FromDate/ThruDate and gets a new
        /// version on edit in SaveChanges.
        /// </summary>
        private CompanyAddress companyAddress;
        public CompanyAddress CompanyAddress
        {
            get
            {
                return companyAddress;
            }

            set
            {
                if (Equals(companyAddress, value))
                {
                    return;
                }

                companyAddress = value;
                OnPropertyChanged("CompanyAddress");
            }
        }

        /// <summary>
        /// Gets the contact that represents a company.
        /// </summary>
        private CompanyContact contact;
        /// <summary>
        /// FirstName, LastName and their validity flags read through Contact, so all of them are
        /// announced when Contact is replaced.
        /// </summary>
        public CompanyContact Contact
        {
            get
            {
                return contact;
            }

            set
            {
                if (Equals(contact, value))
                {
                    return;
                }

                contact = value;
                OnPropertyChanged("FirstName");
                OnPropertyChanged("IsFirstNameInvalid");
                OnPropertyChanged("LastName");
                OnPropertyChanged("IsLastNameInvalid");
                OnPropertyChanged("Contact");
            }
        }

        private Currency currency;
        /// <summary>
        /// InitModel sets this from Finance.Currency. Its write-back therefore assigns the same
        /// object when loading, and the write-back is skipped when that currency is null.
        /// </summary>
        public Currency Currency
        {
            get
            {
                return currency;
            }

            set
            {
                if (Equals(currency, value))
                {
                    return;
                }

                currency = value;
                // The General tab's choice is the open finance record's currency.
                if (Finance != null && value != null)
                {
                    Finance.Currency = value;
                    Finance.CurrencyId = value.Id;
                }
                OnPropertyChanged("Currency");
            }
        }

        private Currency masterCompanyCurrency;
        /// <summary>
        /// The master company's currency. InitModel uses it as CreditSaldoCurrency for a finance
        /// record it has to create, so it must be non-null in that case.
        /// </summary>
        public Currency MasterCompanyCurrency
        {
            get
            {
                return masterCompanyCurrency;
            }

            set
            {
                if (Equals(masterCompanyCurrency, value))
                {
                    return;
                }

                masterCompanyCurrency = value;
                OnPropertyChanged("MasterCompanyCurrency");
            }
        }

        /// <summary>
        /// Each read queries the database again. The ordered list itself is discarded: the query
        /// only loads rows into the context, and Local, the tracked observable collection, is
        /// returned. Currencies and Countries below work the same way.
        /// </summary>
        public ObservableCollection<Language> Languages
        {
            get
            {
                DbContext.Language.OrderBy(x => x.Code).ToList();
                return DbContext.Language.Local;
            }
        }

        public ObservableCollection<Currency> Currencies
        {
            get
            {
                DbContext.Currency.OrderBy(x => x.Name).ToList();
                return DbContext.Currency.Local;
            }
        }

        public ObservableCollection<Country> Countries
        {
            get
            {
                DbContext.Country.OrderBy(x => x.Name).ToList();
                return DbContext.Country.Local;                
            }
        }

        public string[] CustomerRatings
        {
            get
            {
                return Ratings;
            }
        }

        private string header;
        public string Header
        {
            get
            {
                return header;
            }

            set
            {
                if (string.Equals(header, value, StringComparison.Ordinal))
                {
                    return;
                }

                header = value;
                OnPropertyChanged("Header");
            }
        }

        private string companyAddressLabel;
        public string CompanyAddressLabel
        {
            get
            {
                return companyAddressLabel;
            }

            set
            {
                if (string.Equals(companyAddressLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                companyAddressLabel = value;
                OnPropertyChanged("CompanyAddressLabel");
            }
        }

        private string logoLabel;
        public string LogoLabel
        {
            get
            {
                return logoLabel;
            }

            set
            {
                if (string.Equals(logoLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                logoLabel = value;
                OnPropertyChanged("LogoLabel");
            }
        }

        private List<AcademicTitles> academicTitles;
        // List of academic titles used for initial population
        public List<AcademicTitles> AcademicTitles
        {
            get
            {
                return academicTitles;
            }

            set
            {
                if (Equals(academicTitles, value))
                {
                    return;
                }

                academicTitles = value;
                OnPropertyChanged("AcademicTitles");
            }
        }

        private List<Advisor> advisors;
        public List<Advisor> Advisors
        {
            get
            {
                return advisors;
            }

            set
            {
                if (Equals(advisors, value))
                {
                    return;
                }

                advisors = value;
                OnPropertyChanged("Advisors");
            }
        }

        /// <summary>
        /// The advisor picked in the view. StoreAdvisor reads it at save and does nothing when it
        /// is null.
        /// </summary>
        private Advisor selectedAdvisor;
        public Advisor SelectedAdvisor
        {
            get
            {
                return selectedAdvisor;
            }

            set
            {
                if (Equals(selectedAdvisor, value))
                {
                    return;
                }

                selectedAdvisor = value;
                OnPropertyChanged("SelectedAdvisor");
            }
        }

        // provider from which to load map data
        public MapProviderBase MapProvider
        {
            // A new provider instance is created on every read.
            get
            {
                return new OpenStreetMapProvider();
            }
        }

        /// <summary>
        /// AddressToMap dereferences AddressMap and AddressMapLayer whenever the address has
        /// non-zero coordinates, so both must be assigned before that happens.
        /// </summary>
        private RadMap addressMap;
        public RadMap AddressMap
        {
            get
            {
                return addressMap;
            }

            set
            {
                if (Equals(addressMap, value))
                {
                    return;
                }

                addressMap = value;
                OnPropertyChanged("AddressMap");
            }
        }

        private VisualizationLayer addressMapLayer;
        public VisualizationLayer AddressMapLayer
        {
            get
            {
                return addressMapLayer;
            }

            set
            {
                if (Equals(addressMapLayer, value))
                {
                    return;
                }

                addressMapLayer = value;
                OnPropertyChanged("AddressMapLayer");
            }
        }

        private ObservableCollection<string> mapItems;
        public ObservableCollection<string> MapItems
        {
            get
            {
                return mapItems;
            }

            set
            {
                if (Equals(mapItems, value))
                {
                    return;
                }

                mapItems = value;
                OnPropertyChanged("MapItems");
            }
        }

        private Location location;
        public Location Location
        {
            get
            {
                return location;
            }

            set
            {
                if (Equals(location, value))
                {
                    return;
                }

                location = value;
                OnPropertyChanged("Location");
            }

        }

        private double baseZoomLevel;
        public double BaseZoomLevel
        {
            get
            {
                return baseZoomLevel;
            }

            set
            {
                if (baseZoomLevel == value)
                {
                    return;
                }

                baseZoomLevel = value;
                OnPropertyChanged("BaseZoomLevel");
            }
        }

        private ObservableCollection<string> salutationNameList;
        // Contains international salutation texts
        public ObservableCollection<string> SalutationNames
        {
            get
            {
                return salutationNameList;
            }

            set
            {
                if (Equals(salutationNameList, value))
                {
                    return;
                }

                salutationNameList = value;
                OnPropertyChanged("SalutationNames");
            }

        }

        private ObservableCollection<string> companiesNames;
        public ObservableCollection<string> CompaniesNames
        {
            get
            {
                return companiesNames;
            }

            set
            {
                if (Equals(companiesNames, value))
                {
                    return;
                }

                companiesNames = value;
                OnPropertyChanged("CompaniesNames");
            }
        }

        #endregion LocalizedTexts

        #region CompanyAddressCommands
        private DelegateCommand addCompanyAddressCommand;
        public DelegateCommand AddCompanyAddressCommand
        {
            get
            {
                return addCompanyAddressCommand;
            }

            set
            {
                if (Equals(addCompanyAddressCommand, value))
                {
                    return;
                }

                addCompanyAddressCommand = value;
                OnPropertyChanged("AddCompanyAddressCommand");
            }
        }

        private DelegateCommand updateCompanyAddressCommand;
        public DelegateCommand UpdateCompanyAddressCommand
        {
            get
            {
                return updateCompanyAddressCommand;
            }

            set
            {
                if (Equals(updateCompanyAddressCommand, value))
                {
                    return;
                }

                updateCompanyAddressCommand = value;
                OnPropertyChanged("UpdateCompanyAddressCommand");
            }
        }

        private DelegateCommand deleteCompanyAddressCommand;
        public DelegateCommand DeleteCompanyAddressCommand
        {
            get
            {
                return deleteCompanyAddressCommand;
            }

            set
            {
                if (Equals(deleteCompanyAddressCommand, value))
                {
                    return;
                }

                deleteCompanyAddressCommand = value;
                OnPropertyChanged("DeleteCompanyAddressCommand");
            }
        }

        /// <summary>
        /// Current (no ThruDate), non-primary addresses of the company. RefreshCompanyAddresses
        /// rebuilds the collection from Local after every address dialog.
        /// </summary>
        private ObservableCollection<CompanyAddress> companyAddresses;
        public ObservableCollection<CompanyAddress> CompanyAddresses
        {
            get
            {
                return companyAddresses;
            }

            set
            {
                if (Equals(companyAddresses, value))
                {
                    return;
                }

                companyAddresses = value;
                OnPropertyChanged("CompanyAddresses");
            }
        }

        /// <summary>
        /// Changing the selection re-evaluates the update and delete address commands. Delete
        /// additionally requires the address not to be the shipping address.
        /// </summary>
        protected CompanyAddress selectedCompanyAddress;
        public CompanyAddress SelectedCompanyAddress
        {
            get
            {
                return selectedCompanyAddress;
            }

            set
            {
                if (Equals(selectedCompanyAddress, value))
                {
                    return;
                }

                SetProperty(ref selectedCompanyAddress, value);
                UpdateCompanyAddressCommand.RaiseCanExecuteChanged();
                DeleteCompanyAddressCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion CompanyAddressCommands

        #region CompanyBankAccountCommands
        private DelegateCommand addBankAccountCommand;
        public DelegateCommand AddBankAccountCommand
        {
            get
            {
                return addBankAccountCommand;
            }

            set
            {
                if (Equals(addBankAccountCommand, value))
                {
                    return;
                }

                addBankAccountCommand = value;
                OnPropertyChanged("AddBankAccountCommand");
            }
        }

        private DelegateCommand editBankAccountCommand;
        public DelegateCommand EditBankAccountCommand
        {
            get
            {
                return editBankAccountCommand;
            }

            set
            {
                if (Equals(editBankAccountCommand, value))
                {
                    return;
                }

                editBankAccountCommand = value;
                OnPropertyChanged("EditBankAccountCommand");
            }
        }

        private DelegateCommand deleteBankAccountCommand;
        public DelegateCommand DeleteBankAccountCommand
        {
            get
            {
                return deleteBankAccountCommand;
            }

            set
            {
                if (Equals(deleteBankAccountCommand, value))
                {
                    return;
                }

                deleteBankAccountCommand = value;
                OnPropertyChanged("DeleteBankAccountCommand");
            }
        }

        /// <summary>
        /// Delete additionally requires the account not to be marked IsMain, so the main account
        /// cannot be removed through this view.
        /// </summary>
        protected CompanyBankAccount selectedBankAccount;
        // Selected company bank account
        public CompanyBankAccount SelectedBankAccount
        {
            get
            {
                return selectedBankAccount;
            }

            set
            {
                if (Equals(selectedBankAccount, value))
                {
                    return;
                }

                SetProperty(ref selectedBankAccount, value);
                EditBankAccountCommand.RaiseCanExecuteChanged();
                DeleteBankAccountCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion CompanyBankAccountCommands

        /// <summary>
        /// True when the edited company is the master company. In that case InitModel skips loading
        /// discount types and tag discounts.
        /// </summary>
        private bool isMainCompany;
        public bool IsMainCompany
        {
            get
            {
                return isMainCompany;
            }

            set
            {
                if (isMainCompany == value)
                {
                    return;
                }

                isMainCompany = value;
                OnPropertyChanged("IsMainCompany");
            }
        }

        private DelegateCommand addSubscriptionCommand;
        public DelegateCommand AddSubscriptionCommand
        {
            get
            {
                return addSubscriptionCommand;
            }

            set
            {
                if (Equals(addSubscriptionCommand, value))
                {
                    return;
                }

                addSubscriptionCommand = value;
                OnPropertyChanged("AddSubscriptionCommand");
            }
        }

        private DelegateCommand updateSubscriptionCommand;
        public DelegateCommand UpdateSubscriptionCommand
        {
            get
            {
                return updateSubscriptionCommand;
            }

            set
            {
                if (Equals(updateSubscriptionCommand, value))
                {
                    return;
                }

                updateSubscriptionCommand = value;
                OnPropertyChanged("UpdateSubscriptionCommand");
            }
        }

        private DelegateCommand deleteSubscriptionCommand;
        public DelegateCommand DeleteSubscriptionCommand
        {
            get
            {
                return deleteSubscriptionCommand;
            }

            set
            {
                if (Equals(deleteSubscriptionCommand, value))
                {
                    return;
                }

                deleteSubscriptionCommand = value;
                OnPropertyChanged("DeleteSubscriptionCommand");
            }
        }

        /// <summary>
        /// A copy of this customer's subscriptions. The subscription commands rebuild it from the
        /// context's Local cache after each dialog.
        /// </summary>
        private ObservableCollection<Subscription> subscriptions;
        public ObservableCollection<Subscription> Subscriptions
        {
            get
            {
                return subscriptions;
            }

            set
            {
                if (Equals(subscriptions, value))
                {
                    return;
                }

                subscriptions = value;
                OnPropertyChanged("Subscriptions");
            }
        }

        protected Subscription selectedSubscription;
        public Subscription SelectedSubscription
        {
            get
            {
                return selectedSubscription;
            }

            set
            {
                if (Equals(selectedSubscription, value))
                {
                    return;
                }

                SetProperty(ref selectedSubscription, value);
                UpdateSubscriptionCommand.RaiseCanExecuteChanged();
                DeleteSubscriptionCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Builds a random client number from a new Guid. BitConverter.ToUInt32 reads only the
        /// first four bytes of the array, so the result is a decimal string from 0 to 4294967295,
        /// without padding. The number is random rather than sequential, and nothing here checks it
        /// for uniqueness.
        /// </summary>
        public static string GenerateClientNo()
        {
            var clientNo = BitConverter.ToUInt32(Guid.NewGuid().ToByteArray().Take(8).ToArray(), 0);
            return clientNo.ToString();
        }

        #region Methods

        /// <summary>
        /// Merges two sources into one pick list: active caregiver companies first, then employees
        /// without a LeaveDate. Ids come from different tables and can repeat, so each Advisor
        /// carries a Type that tells them apart. Both tables are filtered in the database and fully
        /// materialized.
        /// </summary>
        protected List<Advisor> LoadAdvisors()
        {
            List<Advisor> result = new List<Advisor>();
            List<Company> careGiverList = DbContext.Company.Where(x => x.IsCareGiver && x.IsActive).ToList();
            List<Employee> employeeList = DbContext.Employee.Where(x => x.LeaveDate == null).ToList();
            foreach (var careGiver in careGiverList)
            {
                var advisor = new Advisor
                {
                    Name = careGiver.Name,
                    AdvisorId = careGiver.Id,
                    Type = AdvisorTypeEnum.Company
                };
                result.Add(advisor);
            }
            foreach (var employee in employeeList)
            {
                var advisor = new Advisor
                {
                    Name = employee.FullName,
                    AdvisorId = employee.Id,
                    Type = AdvisorTypeEnum.Employee
                };
                result.Add(advisor);

            }
            return result;
        }

        /// <summary>
        /// Stores advisor id.
        /// </summary>
        protected void StoreAdvisor()
        {
            // With no selection, the advisor link is left exactly as loaded or created.
            if (SelectedAdvisor == null)
            {
                return;
            }
            // Applies the selection to the link before its tracking state is checked below.
            SelectedAdvisor.SetAdvisorId(advisor);
            // A tracked link that is unchanged after the pick and already stored means nothing was
            // edited, so no new history row is written.
            if (DbContext.Entry(advisor).State == System.Data.Entity.EntityState.Unchanged && advisor.Id != 0)
                return;
            // Dated versioning: the link now starts today and is open-ended. If no loaded link for
            // this customer still carries the previous FromDate, the link is added as a new row.
            // The customer's other open link, if there is one, is then closed as of yesterday, so
            // the two periods do not overlap.
            advisor.CustomerId = Company.Id;
            advisor.Customer = Company;
            var oldDate = advisor.FromDate;
            advisor.FromDate = DateTime.Today;
            advisor.ThruDate = null;
            // ToList loads the whole link table and searches it in memory. The lookup therefore
            // sees the in-memory values of tracked rows, not only the stored ones.
            var existingAdvisor = DbContext.CustomerToCompanyLink.ToList().Find(x => x.CustomerId == advisor.CustomerId && x.FromDate == oldDate);
            if (existingAdvisor == null)
            {
                DbContext.CustomerToCompanyLink.Add(advisor);
                var oldAdvisor = DbContext.CustomerToCompanyLink.ToList().Find(x => x.CustomerId == advisor.CustomerId && !x.ThruDate.HasValue);
                if (oldAdvisor != null)
                {
                    oldAdvisor.ThruDate = DateTime.Today.AddDays(-1);
                }
            }
        }

        /// <summary>
        /// Order matters here. The company must exist before the advisor, finance, contacts and
        /// addresses are bound to its Id. Finance must be set before SetFinanceNo,
        /// EnableFinanceHistory and Currency. Contacts must be loaded into Local before
        /// InitCompanyContact and ReloadContactList read it. CompanyAddress must be set before
        /// AddressToMap.
        /// </summary>
        public override void InitModel()
        {
            SetTexts();
            AcademicTitles = DbContext.AcademicTitles.ToList();
           
            Advisors = LoadAdvisors();
            MaritalStatus = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.MaritalStatus);
            MasterCompanyCurrency = DbContext.GetMasterCompanyCurrency();
            var currentCompany = DbContext.GetCurrentCompany();
            masterCompanyName = currentCompany.Name;
            masterCompanyId = currentCompany.Id;
            // Stays false until SaveChanges sets it to true.
            DialogResult = false;
            if (DataAction == DataAction.New)
            {
                // A new company has Id 0 until it is saved. The children created below hold that 0
                // and the Company navigation property, which carries the relation.
                EditObject = new Company
                {
                    IsActive = true,
                    ClientNo = GenerateClientNo()
                };
                advisor = new CustomerToCompanyLink { CustomerId = Company.Id, FromDate = DateTime.Today };
            }
            else
            {
                EditObject = DbContext.Company.Find(EditObjectId);
                // Only the customer's open link pointing at a company or an employee is taken.
                // SingleOrDefault throws if more than one such link exists.
                this.advisor = DbContext.CustomerToCompanyLink.SingleOrDefault(x => x.ThruDate == null && (x.Company != null || x.EmployeeId != null) && x.CustomerId == EditObjectId);
                if (advisor == null)
                {
                    advisor = new CustomerToCompanyLink();
                    advisor.CustomerId = Company.Id;
                    advisor.FromDate = DateTime.Today;
                }
                // && binds tighter than ||. An advisor matches either as the link's employee (name
                // compared case-insensitively, id equal to EmployeeId) or as its company (name, id
                // equal to CompanyId). When the link's Employee is null its name is null, and the
                // comparison fails unless the advisor's name is also null.
                SelectedAdvisor = Advisors.SingleOrDefault(x =>
                    string.Compare(advisor.Employee?.FullName, x.Name, true) == 0 && x.AdvisorId == advisor.EmployeeId ||
                    string.Compare(advisor.Company?.Name, x.Name, true) == 0 && x.AdvisorId == advisor.CompanyId
                    );
                // Loads the company's bank accounts into Local, which becomes BankAccounts further
                // down.
                DbContext.CompanyBankAccount.Where(x => x.CompanyId == EditObject.Id).Load();
            }

            // Loads every finance row and filters in memory. For a new company, Company.Id is 0,
            // so only rows with CompanyId 0 could match.
            var finance = DbContext.CompanyFinance.ToList().FirstOrDefault(x => x.CompanyId == Company.Id && !x.ThruDate.HasValue);

            if (finance == null)
            {
                finance = new CompanyFinance();
                finance.Company = Company;
                finance.CompanyId = Company.Id;
                finance.CreditSaldoCurrency = MasterCompanyCurrency;
                finance.CreditSaldoCurrencyId = MasterCompanyCurrency.Id;
            }
            Finance = finance;

            // The logo link is keyed by this Guid, so it must exist before LoadLogo queries by it.
            if (Company.ResourceGuid == null)
            {
                Company.ResourceGuid = Guid.NewGuid();
            };

            // Must run after Finance is assigned, because it writes creditor and debitor numbers
            // into Finance.
            SetFinanceNo();

            BankAccounts = DbContext.CompanyBankAccount.Local;
           
            // A company that is not yet saved (finance CompanyId 0) has no history. Otherwise the
            // flag is true if any finance row exists for the company, and this count includes the
            // open record.
            EnableFinanceHistory = Finance.CompanyId == 0 ? false : DbContext.CompanyFinance.Where(x => x.CompanyId == Company.Id).ToList().Count > 0;

            // Load contacts
            DbContext.CompanyContact.Where(x => x.CompanyId == Company.Id).Include(x => x.SkillLinks.Select(z => z.Skill)).Load();
            // Reads only Local, which is why the contact load above has to happen first.
            InitCompanyContact();
            // With no stored main contact, a new active main contact bound to the company is
            // created. SaveChanges adds it for a new company.
            if (Contact == null)
            {
                Contact = new CompanyContact
                {
                    IsMainContact = true,
                    CompanyId = Company.Id,
                    Company = Company,
                    IsActive = true
                
                };
            }
            ReloadContactList();

            // Load the active CompanyAddress for the Company.
            CompanyAddress primaryAddress = DbContext.CompanyAddress.ToList().Where(x => x.CompanyId == Company.Id && x.IsPrimaryAddress).OrderByDescending(x => x.FromDate).FirstOrDefault();
            // A new primary address defaults to being the shipping address. Its 0/0 coordinates
            // are treated by AddressToMap as having no position.
            if (primaryAddress == null)
            {
                primaryAddress = new CompanyAddress();
                primaryAddress.IsPrimaryAddress = true;
                primaryAddress.FromDate = DateTime.Today;
                primaryAddress.IsShippingAddress = true;
                primaryAddress.CompanyId = Company.Id;
                primaryAddress.Company = Company;
                primaryAddress.Latitude = 0;
                primaryAddress.Longitude = 0;
                primaryAddress.Name = Company.Name;
            }
            CompanyAddress = primaryAddress;
                       
            LoadLogo();
            
            // PaymentTerms is the tracked Local collection, so terms added on this context appear
            // in it.
            DbContext.PaymentTerms.Load();
            PaymentTerms = DbContext.PaymentTerms.Local;
            
            // Queried from the database, not from Local. Rooms are included, so the address
            // dialogs have them without lazy loading.
            CompanyAddresses = new ObservableCollection<CompanyAddress>(DbContext.CompanyAddress.Where(x => x.CompanyId == EditObject.Id && x.ThruDate == null && x.IsPrimaryAddress == false).Include(
                x => x.Rooms).ToList());
            // Goes through the Currency setter. Finance is already set, so the setter writes the
            // value back to Finance when it is non-null.
            Currency = Finance.Currency;

            AddressToMap();

            SalutationNames = new ObservableCollection<string>(salutationNames);

            
            // Names of all companies, including the current one, for the view's name list.
            var companies = DbContext.Company.Select(x => x.Name).ToList();
            CompaniesNames = new ObservableCollection<string>(companies);
            IsMainCompany = Company.Id == masterCompanyId;
            if (!IsMainCompany)
            {
                DiscountTypes = EnumConstants.DiscountTypes;
                InitilalizeTagDiscount();
            }
            // Materialized with ToList, so the subscriptions are tracked and later show up in
            // Subscription.Local for the rebuild after each dialog.
            var subscriptions = DbContext.Subscription.Where(x => x.CustomerId == EditObject.Id).ToList();
            Subscriptions = new ObservableCollection<Subscription>(subscriptions);
        }

        /// <summary>
        /// Looks only at Local, so callers must load contacts first. SingleOrDefault throws if two
        /// tracked main contacts exist for the company.
        /// </summary>
        protected virtual void InitCompanyContact()
        {
            Contact = DbContext.CompanyContact.Local.SingleOrDefault(x => x.CompanyId == Company.Id && x.IsMainContact == true);
        }

        /// <summary>
        /// Rebuilt from Local, so contacts added in a dialog appear before saving and deleted ones
        /// drop out. Entity Framework's Local does not contain entities marked Deleted.
        /// </summary>
        protected virtual void ReloadContactList()
        {
            ContactList = new ObservableCollection<CompanyContact>(
                DbContext.CompanyContact.Local.Where(x => x.CompanyId == EditObject.Id && x.IsMainContact == false));
        }



        /// <summary>
        /// The DataAction decides how the main entities enter the context. The steps that follow it
        /// run for every action, and indexing happens only after a successful base save.
        /// </summary>
        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.New:
                    
                    // Add the new company.
                    DbContext.Company.Add(Company);

                    // Add the company contact to the EF context.
                    Contact.CompanyId = CompanyAddress.CompanyId = Finance.CompanyId = Company.Id;
                    Contact.Company = Finance.Company = CompanyAddress.Company = Company;
                    DbContext.CompanyContact.Add(Contact);

                    // Add the company address.
                    DbContext.CompanyAddress.Add(CompanyAddress);

                    break;
                case DataAction.Edit:
                    // A changed primary address is saved as a new version from today instead of
                    // being overwritten in place, unless a loaded address for the company still
                    // carries the previous FromDate. The old open address is then closed as of
                    // yesterday. An unchanged address writes nothing.
                    if (DbContext.Entry(CompanyAddress).State != System.Data.Entity.EntityState.Unchanged)
                    {
                        var oldDate = CompanyAddress.FromDate;
                        CompanyAddress.FromDate = DateTime.Today;
                        CompanyAddress.ThruDate = null;
                        var existingAddress = DbContext.CompanyAddress.ToList().Find(x => x.CompanyId == CompanyAddress.CompanyId && x.FromDate == oldDate);
                        if (existingAddress == null)
                        {
                            DbContext.CompanyAddress.Add(CompanyAddress);
                            var oldAddress = DbContext.CompanyAddress.ToList().Find(
                                x => x.CompanyId == CompanyAddress.CompanyId && !x.ThruDate.HasValue);
                            if (oldAddress != null)
                            {
                                oldAddress.ThruDate = DateTime.Today.AddDays(-1);
                            }
                        }
                    }
                    break;
                case DataAction.Delete:
                    DbContext.Company.Remove(Company);
                    break;
                default:
                    break;
            }
            
            // Runs for every action. It marks the primary address as shipping address when no open
            // shipping address is tracked.
            SetDefaultShippingAddress();
            StoreFinanceNo();
            // Set before the base save runs.
            this.DialogResult = true;
            
            // Also runs for Delete, where it removes the logo file and its link.
            StoreLogo();
            if (DataAction != DataAction.Delete)
            {
                StoreAdvisor();
                // The main contact takes over the company's language on every save other than a
                // delete.
                Contact.LanguageId = Company.LanguageId;
            }
            base.SaveChanges();
            // HasError reflects the base save, so the indexing calls below run only after a
            // successful write.
            if (HasError)
                return;
            // The new company's data is sent to the document index only when the rights flag in
            // ApplicationSettings is set. A delete marks the entry as deleted under the same flag.
            if (DataAction == DataAction.New && ApplicationSettings.HasDocuWareRights)
            {
                UploadIndexData(DocuwareFieldsType.Company, EditObject, DbContext);
            }
            if (DataAction == DataAction.Delete && ApplicationSettings.HasDocuWareRights)
            {
                SetDeletedStatus(DocuwareFieldsType.Company, EditObject);
            }
        }

        /// <summary>
        /// Fills the captions from resources. CompanyAddressLabel joins two of them with a space:
        /// if Company resolves to "Company" and Address to "Address", the label is "Company
        /// Address".
        /// </summary>
        protected virtual void SetTexts()
        {
            Financial = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Financial");
            NoImageText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoImageText");
            FinancialErrorToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FinancialNotFilledError");
            Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Company");
            var address = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Address");
            CompanyAddressLabel = string.Format("{0} {1}", Header, address);
            LogoLabel = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Picture");
        }

        protected bool IsFinanceValid()
        {
            // Uses the context's validation of the Finance entry, which applies the entity's data
            // annotations.
            return DbContext.Entry(Finance).GetValidationResult().IsValid;
        }

        /// <summary>
        /// Reconciles the logo with its link row. A visible logo without a link adds both the file
        /// and the link; a hidden logo, or a deleted company, removes both. A logo that already has
        /// a link is only modified in place through the tracked Logo.
        /// </summary>
        protected void StoreLogo()
        {
            if (Logo == null)
            {
                return;
            }

            // The link uses the company's ResourceGuid and the table name "Company", which
            // LoadLogo matches case-insensitively.
            if (DataAction != DataAction.Delete && fileCabinetUsage == null && DisplayLogo)
            {
                fileCabinetUsage = new FilecabinetUsage
                {
                    TableGuid = EditObject.ResourceGuid,
                    TableName = "Company",
                    ResourceId = Logo.Id,
                    Resource = Logo
                };

                DbContext.FileCabinet.Add(Logo);
                DbContext.FilecabinetUsage.Add(fileCabinetUsage);
            }

            if (DataAction == DataAction.Delete || DisplayLogo == false)
            {
                if (fileCabinetUsage != null)
                {
                    // The file row is looked up by the link's ResourceId, so the link and the file
                    // it points to are removed together.
                    Filecabinet resourceToBeDeleted = DbContext.FileCabinet.Find(fileCabinetUsage.ResourceId);
                    DbContext.FilecabinetUsage.Remove(fileCabinetUsage);
                    DbContext.FileCabinet.Remove(resourceToBeDeleted);
                }
            }
        }

        /// <summary>
        /// Loads the link for this company, matching the table name case-insensitively, then the
        /// file it points to. Both lookups are done in Local after loading. SingleOrDefault throws
        /// if duplicates are tracked. With no link, Logo and DisplayLogo are left unchanged.
        /// </summary>
        protected void LoadLogo()
        {
            DbContext.FilecabinetUsage.Where(x => x.TableGuid == EditObject.ResourceGuid && string.Compare("company", x.TableName, true) == 0).Load();
            fileCabinetUsage = DbContext.FilecabinetUsage.Local.SingleOrDefault(x => x.TableGuid == EditObject.ResourceGuid && string.Compare("company", x.TableName, true) == 0);
            if (fileCabinetUsage == null)
            {
                return;
            }

            DbContext.FileCabinet.Where(x => x.Id == fileCabinetUsage.ResourceId).Load();
            Logo = DbContext.FileCabinet.Local.SingleOrDefault(x => x.Id == fileCabinetUsage.ResourceId);
            DisplayLogo = Logo == null ? false : true;
        }

        /// <summary>
        /// Only hides the picture. The stored file and its link are deleted when StoreLogo runs
        /// during save.
        /// </summary>
        protected void OnRemoveImageCommand()
        {
            DisplayLogo = false;
            OnPropertyChanged(() => Image);
        }

        /// <summary>
        /// Writes the logo bytes to a file the user picks, suggesting the original file name and
        /// asking before an existing file is overwritten. Nothing happens when no logo is shown or
        /// the dialog is cancelled.
        /// </summary>
        protected void OnDownloadImageCommand()
        {
            if (Logo == null || !DisplayLogo)
            {
                return;
            }

            var dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.FileName = Logo.OriginalFileName;
            dialog.OverwritePrompt = true;
            dialog.CreatePrompt = false;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            using (var stream = dialog.OpenFile())
            {
                stream.Write(Logo.FileContent, 0, Logo.FileContent.Length);
            }
        }

        /// <summary>
        /// Reads the chosen file completely into the logo. An existing Logo object is reused, so an
        /// already-stored file row is updated rather than a new one added. The MIME type is derived
        /// from the file extension.
        /// </summary>
        protected void OnUploadImageCommand()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = false;
            dialog.Filter = "Image Files(*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;)|*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;";
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK && dialog.CheckFileExists)
            {
                return;
            }

            var mimeType = System.Web.MimeMapping.GetMimeMapping(dialog.FileName);

            if (Logo == null)
            {
                Logo = new Filecabinet();
            }

            Logo.OriginalFileName = Path.GetFileName(dialog.FileName);
            Logo.FileContent = File.ReadAllBytes(dialog.FileName);
            Logo.MimeFileType = mimeType;
            DisplayLogo = true;
            OnPropertyChanged(() => Image);
            // Setting DisplayLogo does not announce a change when it was already true, so Image
            // and HasImage are raised here explicitly.
            OnPropertyChanged(() => HasImage);
        }

        /// <summary>
        /// Prepares a new address dated today with zero coordinates. The dialog works on the shared
        /// context and also receives the current shipping address. The address joins the list only
        /// when the dialog confirms, and the list is then rebuilt from Local.
        /// </summary>
        protected void OnAddCompanyAddressCommand()
        {
            var companyAddress = new CompanyAddress
            {
                Company = Company,
                CompanyId = Company.Id,
                FromDate = DateTime.Today,
                Latitude = 0,
                Longitude = 0
            };
            CompanyAddress shippingAddress = GetShippingAddress();
            var controller = new FormController<CompanyAddress, CompanyAddressForm>(companyAddress, DataAction.New, DbContext, shippingAddress);
            if (controller.ShowDialog())
            {
                CompanyAddresses.Add(companyAddress);
                RefreshCompanyAddresses();
            }
        }

        protected void OnDeleteCompanyAddressCommand()
        {
            
            // The selection is captured before the dialog, so the same object is removed
            // afterwards even if the selection changes meanwhile.
            var address = SelectedCompanyAddress;
            CompanyAddress shippingAddress = GetShippingAddress();
            var controller = new FormController<CompanyAddress, CompanyAddressForm>(SelectedCompanyAddress, DataAction.Delete, DbContext, shippingAddress);
            if (controller.ShowDialog())
            {
                CompanyAddresses.Remove(address);
                RefreshCompanyAddresses();
            }
            
        }

        protected void OnUpdateCompanyAddressCommand()
        {
            CompanyAddress shippingAddress = GetShippingAddress();
            var controller = new FormController<CompanyAddress, CompanyAddressForm>(SelectedCompanyAddress, DataAction.Edit, DbContext, shippingAddress);
            if (controller.ShowDialog())
            {
                RefreshCompanyAddresses();
            }
        }

        /// <summary>
        /// Uses Local rather than the database, so it reflects unsaved additions and removals from
        /// the address dialogs. It keeps the filter from InitModel: current and non-primary
        /// addresses only.
        /// </summary>
        protected void RefreshCompanyAddresses()
        {
            var result = DbContext.CompanyAddress.Local.Where(x => x.CompanyId == EditObject.Id && x.ThruDate == null && x.IsPrimaryAddress == false).ToList();
            CompanyAddresses = new ObservableCollection<CompanyAddress>(result);

        }

        /// <summary>
        /// Two steps: first a template dialog (without the context), then, if confirmed, a
        /// subscription dialog for this customer and the chosen template's Id. The list is rebuilt
        /// from Local either way. Afterwards the first subscription whose SubscriptionTemplateId
        /// equals the previously selected subscription's Id becomes selected.
        /// </summary>
        protected void OnAddSubscriptionCommand()
        {
            var subscriptionTemplate = new SubscriptionTemplate();
            var selectedId = SelectedSubscription;
            var templateController = new FormController<SubscriptionTemplate, CompanySubscriptionTemplateForm>(0, DataAction.New, null, subscriptionTemplate);
            var result = templateController.ShowDialog();
            if (result)
            {
                var controller = new FormController<Subscription, CompanySubscriptionForm>(0, DataAction.New, DbContext, EditObject.Id, subscriptionTemplate.Id);
                controller.ShowDialog();
            }
            Subscriptions = new ObservableCollection<Subscription>(DbContext.Subscription.Local.Where(x => x.CustomerId == EditObject.Id));
            if (selectedId != null)
            {
                SelectedSubscription = Subscriptions.FirstOrDefault(x => x.SubscriptionTemplateId == selectedId.Id);
            }
        }

        /// <summary>
        /// The subscription dialog edits the selection on the shared context. The list is then
        /// rebuilt from Local whatever the dialog returned.
        /// </summary>
        protected void OnUpdateSubscriptionCommand()
        {
            var controller = new FormController<Subscription, CompanySubscriptionForm>(SelectedSubscription, DataAction.Edit, DbContext, EditObject.Id);
            controller.ShowDialog();
            Subscriptions = new ObservableCollection<Subscription>(DbContext.Subscription.Local.Where(x => x.CustomerId == EditObject.Id));
        }

        protected void OnDeleteSubscriptionCommand()
        {
            var controller = new FormController<Subscription, CompanySubscriptionForm>(SelectedSubscription, DataAction.Delete, DbContext, EditObject.Id);
            controller.ShowDialog();
            Subscriptions = new ObservableCollection<Subscription>(DbContext.Subscription.Local.Where(x => x.CustomerId == EditObject.Id));

        }

        /// <summary>
        /// Control for adding a new CompanyBankAccount.
        /// </summary>
        protected void OnAddBankAccountCommand()
        {
            // The selection is remembered by ResourceGuid and searched again after the dialog.
            // SingleOrDefault throws if two accounts share the Guid.
            Guid? guid = SelectedBankAccount?.ResourceGuid;

            var controller = new FormController<CompanyBankAccount, CompanyBankAccountForm>(0, DataAction.New, DbContext, EditObject);
            controller.ShowDialog();
            // After InitModel, BankAccounts already holds this same Local instance, so the setter
            // returns early. The Local collection itself reports the items that were added.
            BankAccounts = DbContext.CompanyBankAccount.Local;
            if (guid != null)
                SelectedBankAccount = BankAccounts.SingleOrDefault(x => x.ResourceGuid.Equals(guid.Value));

        }

        /// <summary>
        /// Control for editing an existing CompanyBankAccount.
        /// </summary>
        protected void OnEditBankAccountCommand()
        {
            Guid? guid = SelectedBankAccount?.ResourceGuid;
            var controller = new FormController<CompanyBankAccount, CompanyBankAccountForm>(SelectedBankAccount, DataAction.Edit, DbContext, EditObject);
            controller.ShowDialog();
            BankAccounts = DbContext.CompanyBankAccount.Local;
            if (guid != null)
                SelectedBankAccount = BankAccounts.SingleOrDefault(x => x.ResourceGuid.Equals(guid.Value));
            // The assignment above raises nothing when the instance is unchanged, so the property
            // is announced explicitly to rebind.
            OnPropertyChanged(() => BankAccounts);
        }

        /// <summary>
        /// Control for deleting an existing CompanyBankAccount.
        /// </summary>
        protected void OnDeleteBankAccountCommand()
        {
            Guid? guid = SelectedBankAccount?.ResourceGuid;

            var controller = new FormController<CompanyBankAccount, CompanyBankAccountForm>(SelectedBankAccount, DataAction.Delete, DbContext, EditObject);
            controller.ShowDialog();
            BankAccounts = DbContext.CompanyBankAccount.Local;
            if (guid != null)
                SelectedBankAccount = BankAccounts.SingleOrDefault(x => x.ResourceGuid.Equals(guid.Value));
            OnPropertyChanged(() => BankAccounts);
        }

        protected void OnAddTagDiscountCommand()
        {
            Guid? guid = SelectedTagDiscount?.ResourceGuid;

            var controller = new FormController<TagDiscountLink, TagDiscountForm>(0, DataAction.New, DbContext, EditObject);
            controller.ShowDialog();
            // Copies every tracked tag-discount link in Local, not only this company's, into a new
            // collection. The previous selection is then searched by ResourceGuid.
            TagDiscountList = new ObservableCollection<TagDiscountLink>(DbContext.TagDiscountLink.Local);
            if (guid != null)
                SelectedTagDiscount = TagDiscountList.SingleOrDefault(x => x.ResourceGuid.Equals(guid.Value));
        }

        protected void OnEditTagDiscountCommand()
        {
            Guid? guid = SelectedTagDiscount?.ResourceGuid;
            // Edit and delete pass both the selected link's Id and the entity itself. They require
            // a selection, which the command's CanExecute enforces.
            var controller = new FormController<TagDiscountLink, TagDiscountForm>(SelectedTagDiscount.Id, DataAction.Edit, DbContext, EditObject, SelectedTagDiscount);
            controller.ShowDialog();
            TagDiscountList = new ObservableCollection<TagDiscountLink>(DbContext.TagDiscountLink.Local);
            if (guid != null)
                SelectedTagDiscount = TagDiscountList.SingleOrDefault(x => x.ResourceGuid.Equals(guid.Value));
        }

        protected void OnDeleteTagDiscountCommand()
        {
            Guid? guid = SelectedTagDiscount?.ResourceGuid;

            var controller = new FormController<TagDiscountLink, TagDiscountForm>(SelectedTagDiscount.Id, DataAction.Delete, DbContext, EditObject, SelectedTagDiscount);
            controller.ShowDialog();
            TagDiscountList = new ObservableCollection<TagDiscountLink>(DbContext.TagDiscountLink.Local);
            if (guid != null)
                SelectedTagDiscount = TagDiscountList.SingleOrDefault(x => x.ResourceGuid.Equals(guid.Value));
        }

        /// <summary>
        /// Builds one TagVM for each tag and each level string that TagVM.GetLevels returns for it:
        /// a tag yielding two levels adds two items. The list is cleared and refilled, not
        /// replaced. Afterwards the company's discount links are loaded and copied from Local.
        /// </summary>
        protected void InitilalizeTagDiscount()
        {
            if (TagItemsList == null)
                TagItemsList = new List<TagVM>();
            else
                TagItemsList.Clear();

            DbContext.Tag.Include(x => x.Type).Load();
            foreach (var tag in DbContext.Tag.Local)
            {
                foreach (string lvl in TagVM.GetLevels(tag.Levels))
                {
                    TagVM item = new TagVM(tag, lvl);
                    // Each item is given the context so it can load its own items.
                    item.SetItems(DbContext);
                    TagItemsList.Add(item);
                }
            }
            DbContext.TagDiscountLink.Where(x => x.CompanyId == EditObjectId).Load();
            TagDiscountList = new ObservableCollection<TagDiscountLink>(DbContext.TagDiscountLink.Local);
            OnPropertyChanged("TagItemsList");
            OnPropertyChanged("TagDiscountList");
        }

        /// <summary>
        /// The open shipping address of the company as tracked in Local, or the primary address
        /// when none is tracked. SingleOrDefault throws if two open shipping addresses are tracked.
        /// </summary>
        protected CompanyAddress GetShippingAddress()
        {
            return DbContext.CompanyAddress.Local.SingleOrDefault(x => x.IsShippingAddress && x.CompanyId == EditObject.Id && x.ThruDate == null) ?? CompanyAddress;
        }

        /// <summary>
        /// Positive coordinates take priority and are reverse-geocoded. Otherwise address, city and
        /// country must be set, and the text "Address, City, Country" with an optional ", Zipcode"
        /// is geocoded. Coordinates of zero or below, such as a negative longitude, fall through to
        /// the text branch. When neither branch applies, the user is alerted and the busy flag is
        /// cleared at once.
        /// </summary>
        protected void OnVerifyAddressCommand()
        {
            bool isEntered = false;
            isBusy = true;
            
            if (CompanyAddress.Latitude != null && CompanyAddress.Longitude != null && CompanyAddress.Latitude > 0 && CompanyAddress.Longitude > 0)
            {
                action.ReverseGeocodeAddress((decimal)CompanyAddress.Latitude, (decimal)CompanyAddress.Longitude);
                isEntered = true;
            }
            else if (!String.IsNullOrWhiteSpace(CompanyAddress.Address) && !String.IsNullOrWhiteSpace(CompanyAddress.City) &&
            CompanyAddress.CountryId > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(CompanyAddress.Address);
                sb.Append(", ");
                sb.Append(CompanyAddress.City);
                sb.Append(", ");
                // The combo sets CountryId only, so the name is taken from the country list.
                sb.Append(Countries.First(x => x.Id == CompanyAddress.CountryId).Name);
                if (CompanyAddress.Zipcode != null)
                {
                    sb.Append(", ");
                    sb.Append(CompanyAddress.Zipcode);
                }
                
                action.GeocodeAddress(sb.ToString());
                isEntered = true;
            }
            if (!isEntered)
            {
                MessageService.ShowAlertMessage("Please enter address.");
                isBusy = false;
            }
        }

        /// <summary>
        /// Runs when the geocoder finishes. Errors are shown to the user. A single result is
        /// applied directly; several results open a choice dialog, and the picked one is applied
        /// only when confirmed. No results changes nothing. For every outcome the map is refreshed
        /// and the busy flag is cleared.
        /// </summary>
        protected void MapAction_MapActionFinish(object sender, MapActionEventArgs e)
        {
            switch (e.MapActionType)
            {
                case MapActionTypeEnum.ErrorOccured:
                    MessageService.ShowErrorBox(e.Error);
                    break;
                case MapActionTypeEnum.Geocode:
                case MapActionTypeEnum.GetAdressfromLocation:
                    if (e.GeocodeResults.Count > 0)
                    {
                        if (e.GeocodeResults.Count > 1)
                        {
                            FormController<ApiAddress, CompanyAddressChooseForm> controller = new FormController<ApiAddress, CompanyAddressChooseForm>(new ApiAddress(), DataAction.New, DbContext, e.GeocodeResults);
                            var result = controller.ShowDialog();
                            if(result)
                            {
                                SetAddressFromResponse(controller.FormReturnValue as ApiAddress, e.MapActionType);
                            }                                                    
                        }
                        else
                        {
                            var result = e.GeocodeResults[0];                            
                            SetAddressFromResponse(result, e.MapActionType);
                        }
                       
                    }
                    break;
            }
            AddressToMap();
            isBusy = false;
        }

        /// <summary>
        /// Only forward geocoding writes coordinates. After a reverse lookup the entered
        /// coordinates are kept and only the text fields change. Address and City are always
        /// overwritten, while the zip code is overwritten only when the response has one.
        /// </summary>
        protected void SetAddressFromResponse(ApiAddress response, MapActionTypeEnum mapActionType)
        {
            if (mapActionType == MapActionTypeEnum.Geocode)
            {
                CompanyAddress.Latitude = Convert.ToDecimal(response.Latitude);
                CompanyAddress.Longitude = Convert.ToDecimal(response.Longitude);
                VerifyAddressCommand.RaiseCanExecuteChanged();
            }
            CompanyAddress.Address = response.Address;
            var country = response.Country;
            // The returned country is matched case-insensitively against several name and code
            // columns. If nothing matches, the address keeps its previous country.
            var transCountry = Countries.ToList().Find(x => String.Compare(x.Name, country, true) == 0 || String.Compare(x.Code, country, true) == 0 
            || String.Compare(x.BgName, country, true) == 0 || String.Compare(x.DeName, country, true) == 0  || String.Compare(x.IVR, country, true) == 0);
            if (transCountry != null)
            {
                CompanyAddress.Country = transCountry;
                CompanyAddress.CountryId = transCountry.Id;
            }
            CompanyAddress.City = response.City;
            if (!String.IsNullOrWhiteSpace(response.Zipcode))
                CompanyAddress.Zipcode = response.Zipcode;
        }

        /// <summary>
        /// Shows the address as one map point centred at a fixed zoom of 17. No point is shown
        /// without an address, when either coordinate is null, or when both are zero. A point with
        /// only one zero coordinate, for example 0 and 5, is still shown.
        /// </summary>
        protected void AddressToMap()
        {
            if (CompanyAddress == null || (CompanyAddress.Latitude == null || CompanyAddress.Longitude == null) || (CompanyAddress.Latitude == 0.0m && CompanyAddress.Longitude == 0.0m))
            {
                return;
            }

            var locations = new List<Location>();
            var lat = Convert.ToDouble(CompanyAddress.Latitude);
            var lon = Convert.ToDouble(CompanyAddress.Longitude);
            var location = new Location(lat, lon);
            locations.Add(location);

            AddressMapLayer.ItemsSource = locations;
            AddressMap.Center = location;
            
            AddressMap.ZoomLevel = 17;
        }

        /// <summary>
        /// The base check covers the edited company. This loop also reports pending additions,
        /// deletions or modifications of the primary address, the main contact, the bank accounts
        /// and the listed subscriptions.
        /// </summary>
        public override bool HasChanges()
        {
            if (base.HasChanges())
            {
                return true;
            }

            foreach (var entry in DbContext.ChangeTracker.Entries())
            {
                if (entry.Entity == CompanyAddress ||
                    BankAccounts.Contains(entry.Entity) || Subscriptions.Contains(entry.Entity) ||
                    entry.Entity == Contact)
                {
                    if (entry.State == System.Data.Entity.EntityState.Added || entry.State == System.Data.Entity.EntityState.Deleted ||
                        entry.State == System.Data.Entity.EntityState.Modified)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns error message containing all errors on Company Details tab, as well as
        /// errors on the Financial tab.
        /// </summary> 
        public override string GetNotificationErrorMessage()
        {
            // Important, you must call validation methods in following order to work correctly.
            DbEntityValidationResult databaseEntityResult = DbContext.Entry(Company).GetValidationResult();
            // The address and finance entries are validated the same way, and all three results
            // feed the message built below.
            DbEntityValidationResult addressEntityResult = DbContext.Entry(CompanyAddress).GetValidationResult();
            DbEntityValidationResult financeEntityResult = DbContext.Entry(Finance).GetValidationResult();

            // Builds a message grouped by tab. With company errors A and address errors B, the
            // first line reads "<General> <Tab>: A, B", and finance errors follow on a separate
            // "<Financial> <Tab>: ..." line. The texts in angle brackets are localized.
            StringBuilder result = new StringBuilder();
            if (databaseEntityResult.ValidationErrors.Count > 0 || addressEntityResult.ValidationErrors.Count > 0)
            {
                result.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:General")).Append(" ");
                result.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Tab")).Append(": ");
                result.Append(this.FormatNotificationError(databaseEntityResult.ValidationErrors));
                // The separator is added only when both groups have errors. Otherwise the address
                // part, which may be empty, follows directly.
                if (addressEntityResult.ValidationErrors.Count > 0 && databaseEntityResult.ValidationErrors.Count > 0)
                {
                    result.Append(", ").AppendLine(this.FormatNotificationError(addressEntityResult.ValidationErrors));
                }
                else
                {
                    result.AppendLine(this.FormatNotificationError(addressEntityResult.ValidationErrors));
                }
            }

            // An extra blank line separates the finance section from the General section.
            if (financeEntityResult.ValidationErrors.Count > 0)
            {
                result.Append(Environment.NewLine);
                result.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Financial")).Append(" ");
                result.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Tab")).Append(": ");
                result.AppendLine(this.FormatNotificationError(financeEntityResult.ValidationErrors));
            }

            return result.ToString();
        }

        /// <summary>
        /// Each validation message is used as a resource key. "Name" is dropped. "CompanyName"
        /// becomes the first-name and last-name captions, each followed by ", ". Any other message
        /// is looked up under "WellaVo.Resources:Strings:" and separated by ", " except after the
        /// last error. For example, errors Street and City give "&lt;Street&gt;, &lt;City&gt;".
        /// </summary>
        protected string FormatNotificationError(IEnumerable<DbValidationError> errorCollection)
        {
            List<DbValidationError> errors = new List<DbValidationError>(errorCollection);
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < errors.Count; i++)
            {
                if (String.Compare(errors[i].ErrorMessage, "Name", true) == 0)
                {
                    continue;
                }
                else if (String.Compare(errors[i].ErrorMessage, "CompanyName", true) == 0)
                {
                    result.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FirstName")).Append(", ");
                    result.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LastName")).Append(", ");
                }
                else
                {
                    result.Append(LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", errors[i].ErrorMessage)));
                    if (i < errors.Count - 1)
                    {
                        result.Append(", ");
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// A rename of the master company during an edit is first pushed to the remote settings
        /// service. If that call fails, the user is alerted and entity validation is skipped. The
        /// compare is case-sensitive, so a change in capitalization alone also counts as a rename.
        /// </summary>
        protected virtual bool CheckModel()
        {
            bool remoteValid = true;
            if (DataAction == Infrastructure.DataAction.Edit && masterCompanyId == EditObject.Id && String.Compare(EditObject.Name, masterCompanyName) != 0)
            {
                remoteValid = WebApiClient.Instance.UpdateCompanyNameGlobalSettings(DbContext.GetDatabaseName(), EditObject.Name);
            }
            if (!remoteValid)
            {
                MessageService.ShowAlertMessage(errorMessage);
                return false;
            }
            bool result = true;
            // The non-short-circuit & validates the company, contact, address and finance entries
            // even after one fails, so the validation results of all of them are produced.
            result &= DbContext.Entry(EditObject).GetValidationResult().IsValid & DbContext.Entry(Contact).GetValidationResult().IsValid;
            result &= DbContext.Entry(CompanyAddress).GetValidationResult().IsValid;
            result &= DbContext.Entry(Finance).GetValidationResult().IsValid;

            return result;
        }

        protected virtual void ShowNotifications()
        {
            var errorMessage = GetNotificationErrorMessage();
            // Any previous alert with the same key is closed before the new one is shown, so
            // repeated failed saves do not stack alerts.
            NotificationService.CloseAlert("InvalidData");
            NotificationService.ShowNotification(errorMessage, "NotificationInvalidData", "InvalidData");
        }

        /// <summary>
        /// When validation fails, the grouped error notification is shown before false is returned.
        /// </summary>
        protected override bool IsModelValid()
        {
            bool result = CheckModel();
            if (!result)
            {
                ShowNotifications();
                return result;
            }
            return result;
        }

        /// <summary>
        /// Collects blocking messages before the form is used: no countries, no currencies, an
        /// expired debitor number series, or no open debitor series. The Countries and Currencies
        /// getters query the database for this check.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!Countries.Any())
            {
                NotificationMessages.Add(countriesRequiredNotificationMessage);
            }

            if (!Currencies.Any())
            {
                NotificationMessages.Add(currenciesRequiredNotificationMessage);
            }

            if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(DbContext, NrSeriesEntityDebitorName))
            {
                NotificationMessages.Add(String.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityDebitorName));
            }

            if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(DbContext, NrSeriesEntityDebitorName))
            {
                NotificationMessages.Add(String.Format(noOpenNumberSeries, NrSeriesEntityDebitorName));
            }
        }

        /// <summary>
        /// Each contact command remembers the selected contact's ResourceGuid, runs the dialog,
        /// rebuilds the list from Local and selects the contact with that Guid again. A contact
        /// that was deleted is no longer found, so the selection becomes null.
        /// </summary>
        protected void OnDeleteContactCommand()
        {
            var selectedId = SelectedSecondaryContact?.ResourceGuid;
            this.DisplayContactDialog(SelectedSecondaryContact, DataAction.Delete);
            this.ReloadContactList();
            if (selectedId != null)
            {
                SelectedSecondaryContact = ContactList.FirstOrDefault(x => x.ResourceGuid.HasValue && selectedId.Equals(x.ResourceGuid.Value));
            }
        }

        protected virtual void OnUpdateContactCommand()
        {
            var selectedId = SelectedSecondaryContact?.ResourceGuid;
            this.DisplayContactDialog(SelectedSecondaryContact, DataAction.Edit);
            this.ReloadContactList();
            if (selectedId != null)
            {
                SelectedSecondaryContact = ContactList.FirstOrDefault(x => x.ResourceGuid.HasValue && selectedId.Equals(x.ResourceGuid.Value));
            }
            // Company addresses are also rebuilt from Local after the contact dialog.
            RefreshCompanyAddresses();
        }

        protected void OnAddContactCommand()
        {
            var selectedId = SelectedSecondaryContact?.ResourceGuid;
            CompanyContact newContact = new CompanyContact { CompanyId = EditObject.Id, Company = EditObject, IsActive=true };
            this.DisplayContactDialog(newContact, DataAction.New);
            this.ReloadContactList();
            if (selectedId != null)
            {
                SelectedSecondaryContact = ContactList.FirstOrDefault(x => x.ResourceGuid.HasValue && selectedId.Equals(x.ResourceGuid.Value));
            }
            RefreshCompanyAddresses();
        }

        /// <summary>
        /// Does nothing here, so the contact commands only reload the lists unless a derived class
        /// overrides this.
        /// </summary>
        protected virtual void DisplayContactDialog(CompanyContact contact, DataAction action)
        {
            return;
        }

        /// <summary>
        /// After the finance dialog, history becomes available once any finance row of this company
        /// is tracked in Local, and ToFillIn is re-evaluated.
        /// </summary>
        protected virtual void OnUpdateFinanceCommand()
        {
            DisplayFinanceForm(DataAction.Edit);

            List<CompanyFinance> cfl = new List<CompanyFinance>(DbContext.CompanyFinance.Local.Where(x => x.CompanyId == Company.Id));
            EnableFinanceHistory = cfl.Count > 0;
            OnPropertyChanged(() => ToFillIn);
        }
        protected void OnDisplayFinanceHistory()
        {
            DisplayFinanceForm(DataAction.FinanceHistory);
        }

        /// <summary>
        /// Does nothing here. The finance and history commands depend on a derived class overriding
        /// it.
        /// </summary>
        protected virtual void DisplayFinanceForm(DataAction action)
        {
            return;
        }

        /// <summary>
        /// Stores a new debitor no, from the NumberSeries table
        /// </summary>
        protected virtual void StoreFinanceNo()
        {
            if (Finance == null)
            {
                return;
            }

            // Each loop tries at most twice. The first exception sets retry and repeats the
            // attempt; a second exception is rethrown. A success clears retry, so the second loop
            // also starts with one retry available.
            var retry = false;
            do
            {
                try
                {
                    if (!String.IsNullOrWhiteSpace(Finance.DebitorNo) && debitorNoAdded)
                    {
                        // Commits the number reserved at load. An error is retried once; a second
                        // one is passed on.
                        Finance.DebitorNo = NumberSeriesDatabaseHelper.GetNumberSeries(true, false, DbContext, NrSeriesEntityDebitorName, true);
                    }

                    retry = false;
                }
                catch
                {
                    if (retry)
                        throw;
                    retry = true;
                }
            }
            while (retry);
            // The creditor number is handled the same way, under the literal series name
            // "CreditorNo", and only when SetFinanceNo filled it at load.
            do
            {
                try
                {
                    if (!String.IsNullOrWhiteSpace(Finance.CreditorNo) && creditorNoAdded)
                    {
                        Finance.CreditorNo = NumberSeriesDatabaseHelper.GetNumberSeries(true, false, DbContext, "CreditorNo", true);
                    }

                    retry = false;
                }
                catch
                {
                    if (retry)
                        throw;
                    retry = true;
                }
            }
            while (retry);
        }

        /// <summary>
        /// Method that determines if the name is either Business name or person name.
        /// If its person name need to be merged in one string.
        /// </summary>
        /// <returns>Company name with no changes or Merged company first and last name.</returns>
        protected string GetName()
        {
            string name = FirstName;
            if (string.IsNullOrWhiteSpace(name))
            {
                name = LastName;
            }
            else if(!string.IsNullOrWhiteSpace(LastName))
            {
                name = name + " " + LastName;
            }
            return name;
        }

        /// <summary>
        /// Method that check if the CreditorNo and DebitorNo are sent from server to store in db.
        /// </summary>
        protected virtual void SetFinanceNo()
        {
            if (Company.IsCareGiver || Company.IsSupplier)
            {
                if (String.IsNullOrWhiteSpace(Finance?.CreditorNo))
                {
                    Finance.CreditorNo = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "CreditorNo", true);
                    creditorNoAdded = true;
                }
            }
            if (Company.IsCareRecipient || Company.IsClient)
            {
                if (String.IsNullOrWhiteSpace(Finance?.DebitorNo))
                {
                    Finance.DebitorNo = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, NrSeriesEntityDebitorName, true);
                    debitorNoAdded = true;
                }
            }
        }

        /// <summary>
        /// Only when no open shipping address for the company is tracked in Local does the primary
        /// address become the shipping address. For a new company this looks for CompanyId 0.
        /// </summary>
        private void SetDefaultShippingAddress()
        {
            if(DbContext.CompanyAddress.Local.FirstOrDefault(x=>x.IsShippingAddress && x.ThruDate == null && x.CompanyId == EditObject.Id) != null)
            {
                return;
            }
            CompanyAddress.IsShippingAddress = true;
        }

        #endregion
    }
}
