namespace WellaVo.Booking
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure.ResourceLoader;
    using WellaVo.Infrastructure;
    using Microsoft.Practices.Prism.Commands;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.Map;
    using Telerik.Windows.Controls.ScheduleView;
    using WPFLocalizeExtension.Extensions;
    using WellaVo.Data;
    using WellaVo.Data.NumberSeries;
    using System.Data.Entity;
    using Microsoft.Practices.Prism;
    using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
    using Category = WellaVo.Data.Models.Category;

    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CustomBookingDialogViewModel : ViewModelBase, IDataErrorInfo
    {
        private static string notify = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Notify");
        private List<int> selectedSkillIds;
        private ApiAddress address;
        private int pageNumber = 1;
        private CompanyAddress companyAddress;
        private IList<Occurrence> currentBookingOccurrences;
        private bool isReadOnly;
        private DateTime? endDateReccurence;
        private CompanyAddress otherAddress;
        private Currency mainCompanyCurrency;
        private int? oldCustomerId;
        private string customerSearchText;
        private SearchAddressProviderBase searchAddressProviderBase;
        private MapAction mapAction;
        private bool hasChanges;
        private AppointmentDialogViewModel appointmentDialogViewModel;
        private CustomBooking appointment;
        private List<Data.Models.Booking> bookingsForPeriod = new List<Data.Models.Booking>();
        private List<WorkTime> workTimeForPeriod = new List<WorkTime>();
        private string selectedSkillsIdString;
        private Telerik.Windows.Controls.DelegateCommand confirmCommand;
        private Telerik.Windows.Controls.DelegateCommand cancelCommand;
        private DelegateCommand skillSelectionChangedCommand;
        private DelegateCommand<Grid> nextPageCommand;
        private DelegateCommand<Grid> backPageCommand;
        private DelegateCommand contractorEmployeeCheckedCommand;
        private DelegateCommand groupBookingCheckedCommand;
        private DelegateCommand<RadAutoCompleteBox> gotFocusCommand;
        private DelegateCommand<RadAutoCompleteBox> selectionChangedCommand;
        private DelegateCommand locationSelectionChangedCommand;
        private DelegateCommand<KeyEventArgs> searchTextChangedCommand;
        private DelegateCommand datesChangedCommand;

        private ObservableCollection<Skill> skills;
        private ObservableCollection<Skill> selectedSkills = new ObservableCollection<Skill>();
        private ObservableCollection<Company> customers;
        private ObservableCollection<Company> selectedCustomers = new ObservableCollection<Company>();
        private ObservableCollection<CompanyContact> allAdditionalContacts = new ObservableCollection<CompanyContact>();
        private ObservableCollection<CompanyContact> selectedAdditionalContacts = new ObservableCollection<CompanyContact>();
        private ObservableCollection<Company> contractorCompanies;
        private ObservableCollection<Company> selectedContractorCompanies = new ObservableCollection<Company>();
        private ObservableCollection<Employee> contractorEmployees;
        private ObservableCollection<Employee> selectedEmployees = new ObservableCollection<Employee>();
        private ObservableCollection<CompanyAddressRoom> rooms = new ObservableCollection<CompanyAddressRoom>();
        private ObservableCollection<CompanyAddress> companyAddresses = new ObservableCollection<CompanyAddress>();
        private ObservableCollection<ServiceForCompanies> services = new ObservableCollection<ServiceForCompanies>();
        private ObservableCollection<ServiceForCompanies> selectedServices = new ObservableCollection<ServiceForCompanies>();
        private List<Offer> offers = new List<Offer>();
        private int? skillId;
        private WellaVoDbContext context;
        private string customersNameText;
        private int selectedIndex;

        List<string> errors = new List<string>();
        string routeFee = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RouteFee");

        private List<int> customersIdOrigin = new List<int>();
        private List<int> employeesIdOrigin = new List<int>();
        private List<int> contractorsIdOrigin = new List<int>();
        private List<string> servicesNameOrigin = new List<string>();
        private Visibility backButtonVisibility = Visibility.Collapsed;
        private Visibility nextButtonVisibility;
        private Visibility okButtonVisibility = Visibility.Collapsed;
        private Visibility boookingGridVisibility;
        private Visibility offerGridVisibility = Visibility.Collapsed;
        private Visibility summaryGridVisibility = Visibility.Collapsed;
        private Visibility contractorsVisibility = Visibility.Collapsed;
        private Visibility employeesVisibility = Visibility.Collapsed;
        private Visibility companyApproachVisibility = Visibility.Collapsed;
        private List<BookingOfferLink> bookingOffersLink = new List<BookingOfferLink>();
        private Offer offer;
        private ObservableCollection<OfferLineVM> offerLines = new ObservableCollection<OfferLineVM>();

        private ObservableCollection<WellaVo.Infrastructure.ApiAddress> addresses;
        private Category offerStatus = CategoryEnums.GetCategory(CategoryTypeEnum.OfferStatus, (int)OfferStatusEnum.Open);
        private Category paymentMethod = CategoryEnums.GetCategory(CategoryTypeEnum.PaymentMethod, (int)PaymentMethodEnum.Cash);

        private Employee createdBy;
        private Company currentCompany;
        private CompanyContact mainContact;
        private bool isOfferCreated;
        private string notes;
        private string subject;
        private string generalInfoSummary;
        private string contractorsInfoSummary;
        private string offerGeneralInfoSummary;
        private string offerItemsInfoSummary;
        private bool isOtherAddressVisible;

        public CustomBookingDialogViewModel()
        {
            this.ConfirmCommand = new Telerik.Windows.Controls.DelegateCommand(this.OnConfirmed, this.CanExecuteConfirmCommand);
            this.CancelCommand = new Telerik.Windows.Controls.DelegateCommand(this.OnCanceled);
            this.SelectedCustomers = new ObservableCollection<Company>();
            this.SelectedContractorCompanies = new ObservableCollection<Company>();
            this.SkillSelectionChangedCommand = new DelegateCommand(this.OnSkillSelectionChangedCommand);
            this.NextPageCommand = new DelegateCommand<Grid>(this.OnNextPageCommand);
            this.BackPageCommand = new DelegateCommand<Grid>(this.OnBackPageCommand);
            this.ContractorEmployeeCheckedCommand = new DelegateCommand(this.OnContractorEmployeeCheckedCommand);
            this.GroupBookingCheckedCommand = new DelegateCommand(this.OnGroupBookingCheckedCommand);
            this.GotFocusCommand = new DelegateCommand<RadAutoCompleteBox>(this.OnGotFocusCommand);
            this.SelectionChangedCommand = new DelegateCommand<RadAutoCompleteBox>(this.OnSelectionChangedCommand);
            this.LocationSelectionChangedCommand = new DelegateCommand(this.OnLocationSelectionChanged);
            this.SearchTextChangedCommand = new DelegateCommand<KeyEventArgs>(this.OnSearchTextChanged);
            this.DatesChangedCommand = new DelegateCommand(this.OnDatesChangedCommand);
            // The "Other" entry uses Id -1 as a marker that the address is typed by hand; code
            // throughout checks Id -1 for that case and Id above 0 for a stored address.
            otherAddress = new CompanyAddress() { Id = -1, Name = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Other") };
        }

        #region Properties

        public Currency MainCompanyCurrency
        {
            get
            {
                return this.mainCompanyCurrency;
            }
            set
            {
                if (Equals(this.mainCompanyCurrency, value))
                {
                    return;
                }

                this.mainCompanyCurrency = value;
                this.RaisePropertyChanged(nameof(MainCompanyCurrency));
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this.isReadOnly;
            }
            set
            {
                if (this.isReadOnly == value)
                {
                    return;
                }

                this.isReadOnly = value;
                this.RaisePropertyChanged(nameof(ParentIsReadOnly));
                this.RaisePropertyChanged(nameof(IsNotRecurrent));
                this.RaisePropertyChanged(nameof(IsReadOnly));
                this.OnPropertyChanged(() => this.IsReadOnly);
                this.OnPropertyChanged(() => this.ParentIsReadOnly);
                this.OnPropertyChanged(() => this.IsNotRecurrent);
            }
        }

        /// <summary>
        /// Gets the parent form's <c>IsReadOnly</c> state.
        /// </summary>
        public bool ParentIsReadOnly
        {
            get
            {
                if (this.AppointmentDialogViewModel == null)
                {
                    return this.IsReadOnly;
                }

                return this.IsReadOnly || this.AppointmentDialogViewModel.IsReadOnly;
            }
        }

        public bool IsNotRecurrent
        {
            get
            {
                if (this.AppointmentDialogViewModel == null)
                {
                    return !this.IsReadOnly;
                }

                return !this.IsReadOnly && this.AppointmentDialogViewModel.IsNotRecurrent;
            }
        }

        public DateTime? CancelDate
        {
            get
            {
                return this.CurrentBooking?.CancelDate;
            }
            set
            {
                if (this.CancelDate == value)
                {
                    return;
                }

                this.CurrentBooking.CancelDate = value;
                this.OnPropertyChanged(() => this.CancelDate);
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(CancelDate));
            }
        }

        public DateTime CancelLastDateselection
        {
            get
            {
                // The cancel date can be chosen up to one minute before the start.
                return this.ActualStart.AddMinutes(-1);
            }
        }

        public DateTime ActualStart
        {
            get
            {
                if (this.AppointmentDialogViewModel == null)
                {
                    return DateTime.Now;
                }

                return this.AppointmentDialogViewModel.ActualStart;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(this.ActualStart, value))
                {
                    return;
                }

                this.AppointmentDialogViewModel.ActualStart = value;
                this.OnPropertyChanged(() => this.ActualStart);
                this.OnPropertyChanged(() => this.ActualEnd);
                this.OnPropertyChanged(() => this.CancelLastDateselection);
                this.RaisePropertyChanged(nameof(CancelLastDateselection));
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(ActualStart));
            }
        }

        public DateTime ActualEnd
        {
            get
            {
                if (this.AppointmentDialogViewModel == null)
                {
                    return DateTime.Now;
                }

                return this.AppointmentDialogViewModel.ActualEnd;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(this.ActualEnd, value))
                {
                    return;
                }

                this.AppointmentDialogViewModel.ActualEnd = value;
                this.OnPropertyChanged(() => this.ActualStart);
                this.OnPropertyChanged(() => this.ActualEnd);
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(ActualEnd));
            }
        }

        public int? MinCapacity
        {
            get
            {
                return this.CurrentBooking?.MinCapacity;
            }
            set
            {
                if (this.MinCapacity == value)
                {
                    return;
                }

                this.CurrentBooking.MinCapacity = value;
                this.OnPropertyChanged(() => this.MinCapacity);
                this.OnPropertyChanged(() => this.MaxCapacity);
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(MinCapacity));
            }
        }

        public int? MaxCapacity
        {
            get
            {
                return this.CurrentBooking?.MaxCapacity;
            }
            set
            {
                if (this.MaxCapacity == value)
                {
                    return;
                }

                this.CurrentBooking.MaxCapacity = value;
                this.OnPropertyChanged(() => this.MaxCapacity);
                this.OnPropertyChanged(() => this.MinCapacity);
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(MaxCapacity));
            }
        }

        public bool IsGroupBooking
        {
            get
            {
                if (this.CurrentBooking == null)
                {
                    return false;
                }

                return this.CurrentBooking.IsGroupBooking;
            }
            set
            {
                if (this.IsGroupBooking == value)
                {
                    return;
                }

                this.CurrentBooking.IsGroupBooking = value;
                this.OnPropertyChanged(() => this.IsGroupBooking);
                this.OnPropertyChanged(() => this.MaxCapacity);
                this.OnPropertyChanged(() => this.MinCapacity);
                this.OnPropertyChanged(() => this.CancelDate);
                this.OnPropertyChanged(() => this.SelectedCustomers);
                this.CustomerSearchText = null;
                this.RaisePropertyChanged(nameof(IsGroupBooking));
            }
        }

        public string CustomerSearchText
        {
            get
            {
                return this.customerSearchText;
            }
            set
            {
                if (string.Equals(this.customerSearchText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.customerSearchText = value;
                this.RaisePropertyChanged(nameof(CustomerSearchText));
            }
        }

        public SearchAddressProviderBase SearchAddressProviderBase
        {
            get
            {
                return this.searchAddressProviderBase;
            }
            set
            {
                if (Equals(this.searchAddressProviderBase, value))
                {
                    return;
                }

                this.searchAddressProviderBase = value;
                this.RaisePropertyChanged(nameof(SearchAddressProviderBase));
            }
        }

        public MapAction MapAction
        {
            get
            {
                return this.mapAction;
            }
            set
            {
                if (Equals(this.mapAction, value))
                {
                    return;
                }

                this.mapAction = value;
                this.RaisePropertyChanged(nameof(MapAction));
            }
        }

        public bool HasChanges
        {
            get
            {
                return this.hasChanges;
            }
            set
            {
                if (this.hasChanges == value)
                {
                    return;
                }

                this.hasChanges = value;
                this.RaisePropertyChanged(nameof(HasChanges));
            }
        }

        public AppointmentDialogViewModel AppointmentDialogViewModel
        {
            get
            {
                return this.appointmentDialogViewModel;
            }
            set
            {
                if (Equals(this.appointmentDialogViewModel, value))
                {
                    return;
                }

                this.appointmentDialogViewModel = value;
                this.RaisePropertyChanged(nameof(ParentIsReadOnly));
                this.RaisePropertyChanged(nameof(IsNotRecurrent));
                this.RaisePropertyChanged(nameof(ActualStart));
                this.RaisePropertyChanged(nameof(CancelLastDateselection));
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(ActualEnd));
                this.RaisePropertyChanged(nameof(CurrentBookingVM));
                this.RaisePropertyChanged(nameof(UseCompanyApproach));
                this.RaisePropertyChanged(nameof(CurrentBooking));
                this.RaisePropertyChanged(nameof(CancelDate));
                this.RaisePropertyChanged(nameof(MinCapacity));
                this.RaisePropertyChanged(nameof(MaxCapacity));
                this.RaisePropertyChanged(nameof(IsGroupBooking));
                this.RaisePropertyChanged(nameof(IsCompaniesAddress));
                this.RaisePropertyChanged(nameof(IsEmployeesAddress));
                this.RaisePropertyChanged(nameof(AddressText));
                this.RaisePropertyChanged(nameof(AppointmentDialogViewModel));
            }
        }

        public CustomBooking Appointment
        {
            get
            {
                return this.appointment;
            }
            set
            {
                if (Equals(this.appointment, value))
                {
                    return;
                }

                this.appointment = value;
                this.RaisePropertyChanged(nameof(Appointment));
            }
        }

        /// <summary>
        /// Gets the DelegateCommand that confirms the changes made.
        /// </summary>
        public Telerik.Windows.Controls.DelegateCommand ConfirmCommand
        {
            get
            {
                return this.confirmCommand;
            }
            private set
            {
                if (Equals(this.confirmCommand, value))
                {
                    return;
                }

                this.confirmCommand = value;
                this.RaisePropertyChanged(nameof(ConfirmCommand));
            }
        }

        /// <summary>
        /// Gets the DelegateCommand that cancels the changes made.
        /// </summary>
        public Telerik.Windows.Controls.DelegateCommand CancelCommand
        {
            get
            {
                return this.cancelCommand;
            }
            private set
            {
                if (Equals(this.cancelCommand, value))
                {
                    return;
                }

                this.cancelCommand = value;
                this.RaisePropertyChanged(nameof(CancelCommand));
            }
        }

        public DelegateCommand SkillSelectionChangedCommand
        {
            get
            {
                return this.skillSelectionChangedCommand;
            }
            set
            {
                if (Equals(this.skillSelectionChangedCommand, value))
                {
                    return;
                }

                this.skillSelectionChangedCommand = value;
                this.RaisePropertyChanged(nameof(SkillSelectionChangedCommand));
            }
        }

        public DelegateCommand<Grid> NextPageCommand
        {
            get
            {
                return this.nextPageCommand;
            }
            private set
            {
                if (Equals(this.nextPageCommand, value))
                {
                    return;
                }

                this.nextPageCommand = value;
                this.RaisePropertyChanged(nameof(NextPageCommand));
            }
        }

        public DelegateCommand<Grid> BackPageCommand
        {
            get
            {
                return this.backPageCommand;
            }
            private set
            {
                if (Equals(this.backPageCommand, value))
                {
                    return;
                }

                this.backPageCommand = value;
                this.RaisePropertyChanged(nameof(BackPageCommand));
            }
        }

        public DelegateCommand ContractorEmployeeCheckedCommand
        {
            get
            {
                return this.contractorEmployeeCheckedCommand;
            }
            set
            {
                if (Equals(this.contractorEmployeeCheckedCommand, value))
                {
                    return;
                }

                this.contractorEmployeeCheckedCommand = value;
                this.RaisePropertyChanged(nameof(ContractorEmployeeCheckedCommand));
            }
        }

        public DelegateCommand GroupBookingCheckedCommand
        {
            get
            {
                return this.groupBookingCheckedCommand;
            }
            set
            {
                if (Equals(this.groupBookingCheckedCommand, value))
                {
                    return;
                }

                this.groupBookingCheckedCommand = value;
                this.RaisePropertyChanged(nameof(GroupBookingCheckedCommand));
            }
        }

        public DelegateCommand<RadAutoCompleteBox> GotFocusCommand
        {
            get
            {
                return this.gotFocusCommand;
            }
            set
            {
                if (Equals(this.gotFocusCommand, value))
                {
                    return;
                }

                this.gotFocusCommand = value;
                this.RaisePropertyChanged(nameof(GotFocusCommand));
            }
        }

        public DelegateCommand<RadAutoCompleteBox> SelectionChangedCommand
        {
            get
            {
                return this.selectionChangedCommand;
            }
            set
            {
                if (Equals(this.selectionChangedCommand, value))
                {
                    return;
                }

                this.selectionChangedCommand = value;
                this.RaisePropertyChanged(nameof(SelectionChangedCommand));
            }
        }

        public DelegateCommand LocationSelectionChangedCommand
        {
            get
            {
                return this.locationSelectionChangedCommand;
            }
            set
            {
                if (Equals(this.locationSelectionChangedCommand, value))
                {
                    return;
                }

                this.locationSelectionChangedCommand = value;
                this.RaisePropertyChanged(nameof(LocationSelectionChangedCommand));
            }
        }

        public DelegateCommand<KeyEventArgs> SearchTextChangedCommand
        {
            get
            {
                return this.searchTextChangedCommand;
            }
            set
            {
                if (Equals(this.searchTextChangedCommand, value))
                {
                    return;
                }

                this.searchTextChangedCommand = value;
                this.RaisePropertyChanged(nameof(SearchTextChangedCommand));
            }
        }

        public DelegateCommand DatesChangedCommand
        {
            get
            {
                return this.datesChangedCommand;
            }
            set
            {
                if (Equals(this.datesChangedCommand, value))
                {
                    return;
                }

                this.datesChangedCommand = value;
                this.RaisePropertyChanged(nameof(DatesChangedCommand));
            }
        }

        public ObservableCollection<Skill> Skills
        {
            get
            {
                return this.skills;
            }
            set
            {
                if (Equals(this.skills, value))
                {
                    return;
                }

                this.skills = value;
                this.RaisePropertyChanged(nameof(Skills));
            }
        }

        public ObservableCollection<Skill> SelectedSkills
        {
            get
            {
                return this.selectedSkills;
            }
            set
            {
                if (Equals(this.selectedSkills, value))
                {
                    return;
                }

                this.selectedSkills = value;
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(SelectedSkills));
            }
        }

        public ObservableCollection<Company> Customers
        {
            get
            {
                return this.customers;
            }
            set
            {
                if (Equals(this.customers, value))
                {
                    return;
                }

                this.customers = value;
                this.RaisePropertyChanged(nameof(Customers));
            }
        }

        public ObservableCollection<Company> SelectedCustomers
        {
            get
            {
                return this.selectedCustomers;
            }
            set
            {
                if (Equals(this.selectedCustomers, value))
                {
                    return;
                }

                this.selectedCustomers = value;
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(SelectedCustomers));
            }
        }

        public ObservableCollection<CompanyContact> AllAdditionalContacts
        {
            get
            {
                return this.allAdditionalContacts;
            }
            set
            {
                if (Equals(this.allAdditionalContacts, value))
                {
                    return;
                }

                this.allAdditionalContacts = value;
                this.RaisePropertyChanged(nameof(AllAdditionalContacts));
            }
        }

        public ObservableCollection<CompanyContact> SelectedAdditionalContacts
        {
            get
            {
                return this.selectedAdditionalContacts;
            }
            set
            {
                if (Equals(this.selectedAdditionalContacts, value))
                {
                    return;
                }

                this.selectedAdditionalContacts = value;
                this.RaisePropertyChanged(nameof(SelectedAdditionalContacts));
            }
        }

        public ObservableCollection<Company> ContractorCompanies
        {
            get
            {
                return this.contractorCompanies;
            }
            set
            {
                if (Equals(this.contractorCompanies, value))
                {
                    return;
                }

                this.contractorCompanies = value;
                this.RaisePropertyChanged(nameof(ContractorCompanies));
            }
        }

        public ObservableCollection<Company> SelectedContractorCompanies
        {
            get
            {
                return this.selectedContractorCompanies;
            }
            set
            {
                if (Equals(this.selectedContractorCompanies, value))
                {
                    return;
                }

                this.selectedContractorCompanies = value;
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(SelectedContractorCompanies));
            }
        }


        public ObservableCollection<Employee> ContractorEmployees
        {
            get
            {
                return this.contractorEmployees;
            }
            set
            {
                if (Equals(this.contractorEmployees, value))
                {
                    return;
                }

                this.contractorEmployees = value;
                this.RaisePropertyChanged(nameof(ContractorEmployees));
            }
        }

        public ObservableCollection<Employee> SelectedEmployees
        {
            get
            {
                return this.selectedEmployees;
            }
            set
            {
                if (Equals(this.selectedEmployees, value))
                {
                    return;
                }

                this.selectedEmployees = value;
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(SelectedEmployees));
            }
        }

        public ObservableCollection<CompanyAddressRoom> Rooms
        {
            get
            {
                return this.rooms;
            }
            set
            {
                if (Equals(this.rooms, value))
                {
                    return;
                }

                this.rooms = value;
                this.RaisePropertyChanged(nameof(Rooms));
            }
        }

        public ObservableCollection<CompanyAddress> CompanyAddresses
        {
            get
            {
                return this.companyAddresses;
            }
            set
            {
                if (Equals(this.companyAddresses, value))
                {
                    return;
                }

                this.companyAddresses = value;
                this.RaisePropertyChanged(nameof(CompanyAddresses));
            }
        }

        public ObservableCollection<ServiceForCompanies> Services
        {
            get
            {
                return this.services;
            }
            set
            {
                if (Equals(this.services, value))
                {
                    return;
                }

                this.services = value;
                this.RaisePropertyChanged(nameof(Services));
            }
        }

        public ObservableCollection<ServiceForCompanies> SelectedServices
        {
            get
            {
                return this.selectedServices;
            }
            set
            {
                if (Equals(this.selectedServices, value))
                {
                    return;
                }

                this.selectedServices = value;
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(SelectedServices));
            }
        }

        public List<Offer> Offers
        {
            get
            {
                return this.offers;
            }
            set
            {
                if (Equals(this.offers, value))
                {
                    return;
                }

                this.offers = value;
                this.RaisePropertyChanged(nameof(Offers));
            }
        }

        public int? SkillId
        {
            get
            {
                return this.skillId;
            }
            set
            {
                if (this.skillId == value)
                {
                    return;
                }

                this.skillId = value;
                this.RaisePropertyChanged(nameof(SkillId));
            }
        }

        public WellaVoDbContext Context
        {
            get
            {
                return this.context;
            }
            set
            {
                if (Equals(this.context, value))
                {
                    return;
                }

                this.context = value;
                this.RaisePropertyChanged(nameof(Context));
            }
        }

        public string CustomersNameText
        {
            get
            {
                return this.customersNameText;
            }
            set
            {
                if (string.Equals(this.customersNameText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.customersNameText = value;
                this.RaisePropertyChanged(nameof(CustomersNameText));
            }
        }

        public CustomBooking CurrentBookingVM
        {
            get
            {
                return this.AppointmentDialogViewModel?.Occurrence?.Appointment as CustomBooking;
            }
        }

        public Data.Models.Booking CurrentBooking
        {
            get
            {
                return (this.AppointmentDialogViewModel?.Occurrence?.Appointment as CustomBooking)?.Booking;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                if (this.selectedIndex == value)
                {
                    return;
                }

                this.selectedIndex = value;
                this.RaisePropertyChanged(nameof(SelectedIndex));
            }
        }

        public string CareGiverName
        {
            get
            {
                if (!ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
                {
                    return string.Empty;
                }
                return ResourceLoaderProvider.SetupTableResourceLoader.GetText(nameof(SetupTableColumns.CareGiver));
            }
        }

        public string CareRecipientName
        {
            get
            {
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Client");
            }
        }

        public string NotifyCareGiverName
        {
            get
            {
                if (!ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
                {
                    return string.Empty;
                }
                var texst = ResourceLoaderProvider.SetupTableResourceLoader.GetText(nameof(SetupTableColumns.CareGiver));
                return notify + " " + texst;
            }
        }

        public string NotifyCareRecipientName
        {
            get
            {
                if (!ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
                {
                    return string.Empty;
                }
                var texst = ResourceLoaderProvider.SetupTableResourceLoader.GetText(nameof(SetupTableColumns.CareRecipient));
                return notify + " " + texst;
            }
        }

        public Visibility BackButtonVisibility
        {
            get
            {
                return this.backButtonVisibility;
            }
            set
            {
                if (this.backButtonVisibility == value)
                {
                    return;
                }

                this.backButtonVisibility = value;
                this.RaisePropertyChanged(nameof(BackButtonVisibility));
            }
        }

        public Visibility NextButtonVisibility
        {
            get
            {
                return this.nextButtonVisibility;
            }
            set
            {
                if (this.nextButtonVisibility == value)
                {
                    return;
                }

                this.nextButtonVisibility = value;
                this.RaisePropertyChanged(nameof(NextButtonVisibility));
            }
        }

        public Visibility OkButtonVisibility
        {
            get
            {
                return this.okButtonVisibility;
            }
            set
            {
                if (this.okButtonVisibility == value)
                {
                    return;
                }

                this.okButtonVisibility = value;
                this.RaisePropertyChanged(nameof(OkButtonVisibility));
            }
        }

        public Visibility BoookingGridVisibility
        {
            get
            {
                return this.boookingGridVisibility;
            }
            set
            {
                if (this.boookingGridVisibility == value)
                {
                    return;
                }

                this.boookingGridVisibility = value;
                this.RaisePropertyChanged(nameof(BoookingGridVisibility));
            }
        }

        public Visibility OfferGridVisibility
        {
            get
            {
                return this.offerGridVisibility;
            }
            set
            {
                if (this.offerGridVisibility == value)
                {
                    return;
                }

                this.offerGridVisibility = value;
                this.RaisePropertyChanged(nameof(OfferGridVisibility));
            }
        }

        public Visibility SummaryGridVisibility
        {
            get
            {
                return this.summaryGridVisibility;
            }
            set
            {
                if (this.summaryGridVisibility == value)
                {
                    return;
                }

                this.summaryGridVisibility = value;
                this.RaisePropertyChanged(nameof(SummaryGridVisibility));
            }
        }

        public Visibility ContractorsVisibility
        {
            get
            {
                return this.contractorsVisibility;
            }
            set
            {
                if (this.contractorsVisibility == value)
                {
                    return;
                }

                this.contractorsVisibility = value;
                this.RaisePropertyChanged(nameof(ContractorsVisibility));
            }
        }

        public Visibility EmployeesVisibility
        {
            get
            {
                return this.employeesVisibility;
            }
            set
            {
                if (this.employeesVisibility == value)
                {
                    return;
                }

                this.employeesVisibility = value;
                this.RaisePropertyChanged(nameof(EmployeesVisibility));
            }
        }

        public Visibility CompanyApproachVisibility
        {
            get
            {
                return this.companyApproachVisibility;
            }
            set
            {
                if (this.companyApproachVisibility == value)
                {
                    return;
                }

                this.companyApproachVisibility = value;
                this.RaisePropertyChanged(nameof(CompanyApproachVisibility));
            }
        }

        public Offer Offer
        {
            get
            {
                return this.offer;
            }
            set
            {
                if (Equals(this.offer, value))
                {
                    return;
                }

                this.offer = value;
                this.RaisePropertyChanged(nameof(Offer));
            }
        }

        public ObservableCollection<OfferLineVM> OfferLines
        {
            get
            {
                return this.offerLines;
            }
            set
            {
                if (Equals(this.offerLines, value))
                {
                    return;
                }

                this.offerLines = value;
                this.RaisePropertyChanged(nameof(HasOfferLines));
                this.RaisePropertyChanged(nameof(OfferLines));
                this.OnPropertyChanged(() => this.OfferLines);
            }
        }

        public List<BookingOfferLink> BookingOffersLink
        {
            get
            {
                return this.bookingOffersLink;
            }
            set
            {
                if (Equals(this.bookingOffersLink, value))
                {
                    return;
                }

                this.bookingOffersLink = value;
                this.RaisePropertyChanged(nameof(BookingOffersLink));
            }
        }

        public ObservableCollection<WellaVo.Infrastructure.ApiAddress> Addresses
        {
            get
            {
                return this.addresses;
            }
            set
            {
                if (Equals(this.addresses, value))
                {
                    return;
                }

                this.addresses = value;
                this.RaisePropertyChanged(nameof(Addresses));
            }
        }

        public WellaVo.Infrastructure.ApiAddress Address
        {
            get
            {
                return this.address;
            }
            set
            {
                if (Equals(this.address, value))
                {
                    return;
                }

                this.address = value;
                this.RaisePropertyChanged(nameof(Address));
                // Clearing the searched address also clears the booking's coordinates, so no stale
                // location stays on the booking.
                if (value == null)
                {
                    CurrentBooking.Latitude = CurrentBooking.Longitude = 0;
                }
                this.OnPropertyChanged(() => this.Address);
                this.OnPropertyChanged(() => this.AddressText);
            }
        }

        public Employee CreatedBy
        {
            get
            {
                return this.createdBy;
            }
            set
            {
                if (Equals(this.createdBy, value))
                {
                    return;
                }

                this.createdBy = value;
                this.RaisePropertyChanged(nameof(CreatedBy));
            }
        }

        public Company CurrentCompany
        {
            get
            {
                return this.currentCompany;
            }
            set
            {
                if (Equals(this.currentCompany, value))
                {
                    return;
                }

                this.currentCompany = value;
                this.RaisePropertyChanged(nameof(CurrentCompany));
            }
        }

        public CompanyContact MainContact
        {
            get
            {
                return this.mainContact;
            }
            set
            {
                if (Equals(this.mainContact, value))
                {
                    return;
                }

                this.mainContact = value;
                this.RaisePropertyChanged(nameof(MainContact));
            }
        }

        public Category OfferStatus
        {
            get
            {
                return this.offerStatus;
            }
            set
            {
                if (Equals(this.offerStatus, value))
                {
                    return;
                }

                this.offerStatus = value;
                this.RaisePropertyChanged(nameof(OfferStatus));
            }
        }

        public Category PaymentMethod
        {
            get
            {
                return this.paymentMethod;
            }
            set
            {
                if (Equals(this.paymentMethod, value))
                {
                    return;
                }

                this.paymentMethod = value;
                this.RaisePropertyChanged(nameof(PaymentMethod));
            }
        }

        public bool IsOfferCreated
        {
            get
            {
                return this.isOfferCreated;
            }
            set
            {
                if (this.isOfferCreated == value)
                {
                    return;
                }

                this.isOfferCreated = value;
                this.RaisePropertyChanged(nameof(IsOfferCreated));
            }
        }

        public string Notes
        {
            get
            {
                return this.notes;
            }
            set
            {
                if (string.Equals(this.notes, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.notes = value;
                this.RaisePropertyChanged(nameof(Notes));
            }
        }

        public string Subject
        {
            get
            {
                return this.subject;
            }
            set
            {
                if (string.Equals(this.subject, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.subject = value;
                this.RaisePropertyChanged(nameof(Subject));
            }
        }

        public bool IsCompaniesAddress
        {
            get
            {
                return this.CurrentBooking.IsCompaniesAddress;
            }
            set
            {
                if (this.IsCompaniesAddress == value)
                {
                    return;
                }

                this.CurrentBooking.IsCompaniesAddress = value;
                this.OnPropertyChanged(() => this.IsCompaniesAddress);
                this.OnPropertyChanged(() => this.SelectedContractorCompanies);
                this.OnPropertyChanged(() => this.SelectedEmployees);
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(IsCompaniesAddress));
            }
        }

        public bool IsEmployeesAddress
        {
            get
            {
                return this.CurrentBooking.IsEmployeesAddress;
            }
            set
            {
                if (this.IsEmployeesAddress == value)
                {
                    return;
                }

                this.CurrentBooking.IsEmployeesAddress = value;
                this.OnPropertyChanged(() => this.IsEmployeesAddress);
                this.OnPropertyChanged(() => this.SelectedContractorCompanies);
                this.OnPropertyChanged(() => this.SelectedEmployees);
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(IsEmployeesAddress));
            }
        }

        public string GeneralInfoSummary
        {
            get
            {
                return this.generalInfoSummary;
            }
            set
            {
                if (string.Equals(this.generalInfoSummary, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.generalInfoSummary = value;
                this.RaisePropertyChanged(nameof(GeneralInfoSummary));
            }
        }

        public string ContractorsInfoSummary
        {
            get
            {
                return this.contractorsInfoSummary;
            }
            set
            {
                if (string.Equals(this.contractorsInfoSummary, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contractorsInfoSummary = value;
                this.RaisePropertyChanged(nameof(ContractorsInfoSummary));
            }
        }

        public string OfferGeneralInfoSummary
        {
            get
            {
                return this.offerGeneralInfoSummary;
            }
            set
            {
                if (string.Equals(this.offerGeneralInfoSummary, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.offerGeneralInfoSummary = value;
                this.RaisePropertyChanged(nameof(OfferGeneralInfoSummary));
            }
        }

        public string OfferItemsInfoSummary
        {
            get
            {
                return this.offerItemsInfoSummary;
            }
            set
            {
                if (string.Equals(this.offerItemsInfoSummary, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.offerItemsInfoSummary = value;
                this.RaisePropertyChanged(nameof(OfferItemsInfoSummary));
            }
        }

        public bool HasOfferLines
        {
            get
            {
                return this.OfferLines != null && this.OfferLines.Any();
            }
        }

        public string AddressText
        {
            get
            {
                return this.CurrentBooking?.AddressText;
            }
            set
            {
                if (string.Equals(this.AddressText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.CurrentBooking.AddressText = value;

                // Clearing the address under the company approach drops the location, so
                // contractors and rooms are filtered again without it.
                if (string.IsNullOrWhiteSpace(value) && this.UseCompanyApproach)
                {
                    CurrentBooking.Latitude = CurrentBooking.Longitude = 0;
                    this.FiterContractors();
                    LoadRooms();
                    NotifyProperties();
                }
                // Keeps the scheduler appointment's location text the same as the booking's
                // address text.
                this.CurrentBookingVM.Location = value;
                this.OnPropertyChanged(() => this.AddressText);
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(AddressText));
            }
        }

        public bool UseCompanyApproach
        {
            get
            {
                if (this.CurrentBookingVM == null)
                {
                    return false;
                }

                return this.CurrentBooking.UseCompanyApproach;
            }
            set
            {
                if (this.UseCompanyApproach == value)
                {
                    return;
                }

                this.CurrentBooking.UseCompanyApproach = value;
                this.OnPropertyChanged(() => this.UseCompanyApproach);
                this.FiterContractors();
                this.LoadCompanyAddresses();
                this.NotifyProperties();
                this.RaisePropertyChanged(nameof(UseCompanyApproach));
            }
        }

        public string Error
        {
            get
            {
                return null;
            }
        }

        public CompanyAddress CompanyAddress
        {
            get
            {
                return this.companyAddress;
            }
            set
            {
                if (Equals(this.companyAddress, value))
                {
                    return;
                }

                // A real address (Id above 0) becomes the room address and gives its coordinates;
                // "Other" (Id -1) or null clears both, so coordinates come only from address
                // search.
                if (value != null && value.Id > 0)
                {
                    CurrentBooking.RoomAddressId = value.Id;
                    if (value.Longitude != null && value.Latitude != null)
                    {
                        CurrentBooking.Latitude = Convert.ToDouble(value.Latitude.Value);
                        CurrentBooking.Longitude = Convert.ToDouble(value.Longitude.Value);
                    }
                    else
                    {
                        CurrentBooking.Latitude = CurrentBooking.Longitude = 0;
                    }
                }
                else
                {
                    CurrentBooking.RoomAddressId = null;
                    CurrentBooking.Latitude = CurrentBooking.Longitude = 0;
                }
                this.IsOtherAddressVisible = value != null && value.Id == -1;
                this.companyAddress = value;
                this.RaisePropertyChanged("Item");
                this.RaisePropertyChanged(nameof(CompanyAddress));
                // Setting AddressText here also runs its setter, which resets the coordinates and
                // refilters contractors when the text is blank under the company approach.
                if (companyAddress != null && companyAddress.Id > 0)
                {
                    AddressText = companyAddress.AddressAndName;
                }
                else
                {
                    AddressText = null;
                }
                this.OnPropertyChanged(() => this.CompanyAddress);
                this.OnPropertyChanged(() => this.IsOtherAddressVisible);
            }
        }

        public bool IsOtherAddressVisible
        {
            get
            {
                return this.isOtherAddressVisible;
            }
            set
            {
                if (this.isOtherAddressVisible == value)
                {
                    return;
                }

                this.isOtherAddressVisible = value;
                this.RaisePropertyChanged(nameof(IsOtherAddressVisible));
            }
        }

        /// <summary>
        /// Gets a a validation error message for a specific property at runtime.
        /// </summary>
        /// <param name="columnName">The name of the property whose error message to get.</param>
        /// <returns>The validation error message for the property.</returns>
        public string this[string columnName]
        {
            get
            {
                // No validation messages appear before a booking is attached.
                if (this.CurrentBooking == null)
                {
                    return null;
                }

                switch (columnName)
                {
                    case "SelectedCustomers":
                        if (this.CurrentBooking.IsGroupBooking && this.SelectedCustomers.Count == 0)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CustomersMessageError");
                        }

                        break;
                    case "SelectedSkills":
                        if (this.SelectedSkills == null || this.SelectedSkills.Count == 0)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillsMessageError");
                        }

                        break;
                    case "SelectedEmployees":
                        if (this.IsEmployeesAddress && SelectedEmployees.Count == 0)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ContractorsMessageError");
                        }
                        break;
                    case "SelectedContractorCompanies":
                        if (this.IsCompaniesAddress && this.SelectedContractorCompanies.Count == 0)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ContractorsMessageError");
                        }
                        break;
                    case "SelectedServices":
                        if (this.SelectedServices == null || this.SelectedServices.Count == 0)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ServicesMessageError");
                        }
                        break;
                    case "AddressText":

                        if (string.IsNullOrWhiteSpace(this.AddressText))
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressMessageError");
                        }
                        else if (this.CurrentBookingVM.UseCompanyApproach && CurrentBooking.Latitude == 0 && CurrentBooking.Longitude == 0)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingAddressCoordinatesErrorMessage");
                        }
                        break;
                    case "ActualStart":
                        if (this.ActualStart > this.ActualEnd)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StartDateErrorMessage");
                        }
                        break;
                    case "ActualEnd":
                        if (this.ActualEnd < this.ActualStart)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EndDateErrorMessage");
                        }
                        break;
                    case "CancelDate":
                        // A group booking's cancel date must be set and strictly earlier than the
                        // start.
                        if (this.CurrentBooking.IsGroupBooking && (!this.CancelDate.HasValue || this.ActualStart <= this.CancelDate))
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CancelDateErrorMessage");
                        }
                        break;
                    case "MaxCapacity":
                        if (this.CurrentBooking.IsGroupBooking && this.MaxCapacity < this.MinCapacity)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MaxCapacityErrorMessage");
                        }

                        break;
                    case "MinCapacity":
                        if (this.CurrentBooking.IsGroupBooking && this.MinCapacity > this.MaxCapacity)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MinCapacityErrorMessage");
                        }
                        break;
                    case "CompanyAddress":
                        if (this.CompanyAddress == null)
                        {
                            return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressMessageError");
                        }
                        break;
                    default:
                        return null;

                }
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Must run after AppointmentDialogViewModel is set, because CurrentBookingVM and
        /// CurrentBooking are read through it.
        /// </summary>
        public void Initialize(WellaVoDbContext context)
        {
            this.Context = context;
            this.CurrentCompany = this.Context.GetCurrentCompany();

            // Loading these sets fills the context's Local caches, which LoadCompanyAddresses,
            // LoadRooms and CallRouteApi query without going to the database.
            Context.Skill.Load();
            Context.Employee.Load();
            Context.CompanyAddress.Load();
            Context.CompanyAddressRoom.Load();

            CurrentBookingVM.MainCompanyName = CurrentCompany.Name;

            // Offers only skills that at least one SkillLink ties to an item.
            var linkedSkills = Context.Database.SqlQuery<Skill>("select distinct s.* from Skill s inner join SkillLink sl on sl.SkillId = s.Id and sl.ItemId is not null");

            Skills = new ObservableCollection<Skill>(linkedSkills);

            // The selected skills are matched against Skills, so Skills has to be filled first.
            this.SelectSkills(context);
            var mainCompany = Context.GetCurrentCompany();
            Customers = new ObservableCollection<Company>(
                context.Company
                .Where(x => x.IsActive && x.Id != mainCompany.Id).ToList());

            this.CreatedBy = context.GetCurrentEmployee();

            this.OnPropertyChanged(() => this.ContractorCompanies);
            this.OnPropertyChanged(() => this.Customers);
            this.OnPropertyChanged(() => this.ContractorEmployees);
            this.OnPropertyChanged(() => this.Skills);

            NotifyProperties();
            this.SelectedServices.CollectionChanged += this.SelectedServices_CollectionChanged;
            this.MapAction = new MapAction();
            this.MapAction.MapActionFinish += this.MapAction_MapActionFinish;
            this.UpdateBookingAndWorkTimeLists();

            this.MainContact = Context.CompanyContact
                .FirstOrDefault(x => x.CompanyId == this.CurrentCompany.Id && x.IsMainContact);
            if (this.MainContact != null)
            {
                CurrentBookingVM.OrganizerEmail = this.MainContact.Email;
            }
            this.CurrentBookingVM.OrganizerName = this.CurrentCompany.Name;
            MainCompanyCurrency = context.GetMasterCompanyCurrency();
            // A saved booking without a room address was entered as a free-text address.
            this.IsOtherAddressVisible = CurrentBooking.RoomAddressId == null && CurrentBooking.Id > 0;
        }

        /// <summary>
        /// Works out the date span the booking covers and caches the other bookings and work times
        /// in that span, which the availability checks of FiterContractors use.
        /// </summary>
        public void UpdateBookingAndWorkTimeLists()
        {
            if (this.CurrentBookingVM.RecurrenceRule != null && this.CurrentBookingVM.RecurrenceRule.Pattern.RecursUntil != null)
            {
                this.endDateReccurence = this.CurrentBookingVM.RecurrenceRule.Pattern.RecursUntil.Value;
            }
            else
            {
                this.endDateReccurence = null;
            }

            if (this.endDateReccurence != null)
            {
                this.currentBookingOccurrences = this.CurrentBookingVM.GetOccurrences(this.CurrentBookingVM.Start, this.endDateReccurence.Value);
            }
            else
            {
                // An open-ended series is expanded over 30 years, and its last occurrence marks
                // the end of the span.
                this.currentBookingOccurrences = this.CurrentBookingVM.GetOccurrences(this.CurrentBookingVM.Start, DateTime.Today.AddYears(30));
                this.endDateReccurence = this.currentBookingOccurrences[this.currentBookingOccurrences.Count - 1].End;
            }

            // Expects at least one occurrence; with none, indexing the first element throws.
            var startDate = this.currentBookingOccurrences[0].Start;

            // Work times that recur are always taken, whatever their dates.
            this.workTimeForPeriod = this.Context.WorkTime
                .Where(x => x.FromDate <= startDate && x.ToDate >= this.endDateReccurence ||
                x.HasRecurrence == true).ToList();

            // The booking being edited and cancelled bookings are left out; recurring bookings are
            // always taken and the others only when they overlap the span.
            this.bookingsForPeriod = this.Context.Booking.Include(x => x.Attendees).Where(x => x.Id != this.CurrentBooking.Id &&
                        x.IsCancel == false &&
                        ((x.StartDate <= this.endDateReccurence && x.EndDate >= startDate) || x.HasRecurrence == true)).ToList();
        }

        public void SearchAddressProviderBase_SearchCompleted(object sender, EventArgs e)
        {
            SearchResponse response = this.SearchAddressProviderBase.GetData();

            if (response.Error != null)
            {
                return;
            }
            else if (response.Addesses != null)
            {
                this.Addresses = new ObservableCollection<ApiAddress>(response.Addesses);
                this.OnPropertyChanged(() => this.Addresses);
            }
            else
            {
                this.Addresses?.Clear();
            }
        }

        public void MapAction_MapActionFinish(object sender, MapActionEventArgs e)
        {
            if (e.RequestId == null || e.MapActionType != MapActionTypeEnum.Distance)
            {
                return;
            }
            // The route request was started with the contractor company's id as its request id, so
            // the id identifies whose travel terms apply.
            int companyId = (int)e.RequestId;
            // Only the company's current travel terms (no end date) are used; without kilometre
            // allowance, VAT rate or exemption no travel line is added.
            var companyApproach = Context.CompanyApproach.Include(x => x.Company).Include(x => x.VatRate).FirstOrDefault(x => x.CompanyId == companyId && x.ThruDate == null);
            if (companyApproach == null ||
                companyApproach.KmAllowance == null ||
                e.Distance == null ||
                companyApproach.VatRateId == null ||
                companyApproach.KmExemption == null)
            {
                return;
            }
            // Billed distance is the route length minus the company's free kilometres, e.g. 42.5
            // km with a 10 km exemption bills 32.5 km; nothing is added when the result is zero or
            // negative.
            decimal distance = e.Distance.Value - (decimal)companyApproach.KmExemption;

            if (distance <= 0)
            {
                return;
            }

            MeasureUnit measureUnit = this.Context.MeasureUnit.First(x => string.Compare("km", x.Code, true) == 0 && x.CategoryId == (int)CategoryTypeEnum.UnitOfMeasure);

            // A travel line is added only to an offer that already has service lines, so the fee
            // never stands alone.
            if (OfferLines.Count == 0)
            {
                return;
            }

            // The new line is numbered after the highest existing line, e.g. lines 1..3 give line
            // 4.
            int lineNo = this.OfferLines.Max(x => x.LineNo);
            lineNo++;

            string lineName = $"{companyApproach.Company.Name} - {this.routeFee}";
            var itemEstimated = new ObservableCollection<Item>(SelectedServices.Select(x => x.Item).ToList());
            OfferLineVM offerLineVM = new OfferLineVM(Context)
            {
                ItemList = itemEstimated,
                LineNo = lineNo,
                Calculatable = true,
                Quantity = distance,
                Name = lineName,
                UnitPrice = companyApproach.KmAllowance.Value,
                VatRate = companyApproach.VatRate.Value,
                VatAmount = 0,

            };
            offerLineVM.MeasureUnit = measureUnit;
            offerLineVM.MeasureUnitId = measureUnit.Id;

            offerLineVM.Calculate();

            this.OfferLines.Add(offerLineVM);
            // Offer totals are recomputed from all lines so that the added travel fee shows in the
            // offer sum.
            ObservableCollection<OfferLine> source = new ObservableCollection<OfferLine>(this.OfferLines);
            this.Offer.Calculate(source);
        }

        /// <summary>
        /// Fills the selections from the stored attendees of an existing booking and records the
        /// starting id lists, which CheckCollecetionsForChanges later compares against to set
        /// HasChanges.
        /// </summary>
        public void InitializeSelectedCollections()
        {
            List<int> selectedCustomersId = Context.BookingAttendee.Where(x => x.CompanyId != null &&
                                                                x.IsClient == true && x.BookingId == CurrentBooking.Id).Select(x => x.CompanyId.Value).ToList();

            List<Employee> employees = Context.BookingAttendee.Where(x => x.EmployeeId != null &&
                                                                x.BookingId == CurrentBooking.Id).Select(x => x.Employee).ToList();

            List<Company> contractorCompanies = Context.BookingAttendee.Where(x => x.CompanyId != null &&
                                                                x.IsClient == false && x.BookingId == CurrentBooking.Id).Select(x => x.Company).ToList();

            SelectedCustomers.Clear();

            if (selectedCustomersId != null && selectedCustomersId.Count > 0)
            {
                // Customers are matched against the loaded active customer list, so a stored
                // customer that is not in that list is not selected.
                List<Company> selectedCustomers = this.Customers.Where(x => selectedCustomersId.Contains(x.Id)).ToList();
                SelectedCustomers.AddRange(selectedCustomers);
            }

            SelectedContractorCompanies.Clear();
            if (contractorCompanies != null && contractorCompanies.Count > 0)
            {
                SelectedContractorCompanies.AddRange(contractorCompanies);
            }

            if (employees != null && employees.Count > 0)
            {
                SelectedEmployees.AddRange(employees);
            }

            ChangeVisibilityOfContractors();

            this.FiterContractors();

            if (!CurrentBooking.IsGroupBooking && SelectedCustomers.Any())
            {
                oldCustomerId = SelectedCustomers[0].Id;
            }


            if (CurrentBooking.RoomAddressId != null)
            {
                // The address field is set directly so the CompanyAddress setter does not run and
                // change the booking's coordinates or address text while loading.
                this.companyAddress = Context.CompanyAddress.Local.FirstOrDefault(x => x.Id == CurrentBooking.RoomAddressId);
            }
            else if (CurrentBooking.Id > 0)
            {
                // A saved booking without a room address was entered as free text, so it shows the
                // "Other" entry.
                this.companyAddress = this.otherAddress;
            }

            LoadCompanyAddresses();
            LoadSelectedServices();
            LoadRooms();
            NotifyProperties();
            if (this.CurrentBooking.IsGroupBooking)
            {
                // Group bookings keep every customer as the starting set; single bookings keep
                // only the first.
                this.customersIdOrigin = SelectedCustomers.Select(x => x.Id).ToList();
            }
            else if (SelectedCustomers.Any())
            {
                this.customersIdOrigin.Add(SelectedCustomers[0].Id);
            }

            this.employeesIdOrigin = SelectedEmployees.Select(x => x.Id).ToList();
            this.contractorsIdOrigin = SelectedContractorCompanies.Select(x => x.Id).ToList();

            this.OnPropertyChanged(() => this.CompanyAddress);
            this.OnPropertyChanged(() => this.IsOtherAddressVisible);

            if (this.SelectedCustomers != null && this.SelectedCustomers.Any())
            {
                var selectedAdditionalContacts = this.Context.BookingAttendee
                                                    .Where(x => x.IsClient == false &&
                                                                x.CompanyContactId != null &&
                                                                x.BookingId == this.CurrentBooking.Id).ToList();
                using (var itor = selectedAdditionalContacts.GetEnumerator())
                {
                    while (itor.MoveNext())
                    {
                        var attendee = itor.Current;
                        this.SelectedAdditionalContacts.Add(this.Context.CompanyContact.FirstOrDefault(x => x.Id == attendee.CompanyContactId));
                    }
                }
            }
            this.SelectedCustomersChanged();
        }


        /// <summary>
        /// Compares the selected skills with those linked at load time and stages adds and removes;
        /// links are removed only for a booking that already exists.
        /// </summary>
        public bool ProcessSkillLinks(WellaVoDbContext context)
        {
            bool hasChanges = false;

            var selectedSkillsId = SelectedSkills.Select(x => x.Id).ToList();

            var intersectResult = selectedSkillsId.Intersect(this.selectedSkillIds).ToList();

            var skillsIdForAdd = selectedSkillsId.Except(this.selectedSkillIds).ToList();
            if (CurrentBookingVM.Booking.Id > 0)
            {
                var skillsIdForRemove = this.selectedSkillIds.Except(intersectResult).ToList();
                if (skillsIdForRemove != null && skillsIdForRemove.Count > 0)
                {
                    RemoveSkillLink(skillsIdForRemove, context);
                    hasChanges = true;
                }
            }

            List<SkillLink> skillLinks = new List<SkillLink>();
            for (int j = 0; j < skillsIdForAdd.Count; j++)
            {
                var skillLink = new SkillLink
                {
                    BookingId = this.CurrentBooking.Id,
                    Booking = CurrentBooking.Id > 0 ? null : this.CurrentBooking,
                    SkillId = skillsIdForAdd[j],
                };

                skillLinks.Add(skillLink);
            }

            if (skillLinks != null && skillLinks.Count > 0)
            {
                context.SkillLink.AddRange(skillLinks);
                hasChanges = true;
            }

            return hasChanges;
        }

        public bool ProcessAttendee(WellaVoDbContext context, List<MailDocumentAndReceiver> deletedAttendes)
        {
            bool hasChangesForEmployee = false;
            bool hasChangesForContractors = false;

            var allAttendees = context.BookingAttendee.Where(x => x.BookingId == this.CurrentBookingVM.Booking.Id).ToList();

            var hasChangesForCustomers = this.ProcessCompaniesCustomersAttendee(context, true, true, allAttendees, this.SelectedCustomers.Select(x => x.Id).ToList(), deletedAttendes);
            hasChangesForEmployee = this.ProcessEmployeeAttendee(context, allAttendees, deletedAttendes);

            hasChangesForContractors = this.ProcessCompaniesCustomersAttendee(context, false, false, allAttendees, this.SelectedContractorCompanies.Select(x => x.Id).ToList(), deletedAttendes);

            var hasChangesForCompanyContact = this.ProcessCompanyContactsAttendee(context, deletedAttendes, allAttendees);

            return hasChangesForCustomers || hasChangesForEmployee || hasChangesForContractors || hasChangesForCompanyContact;
        }

        public bool IsModelValid()
        {
            if (SelectedCustomers.Count == 0 && CurrentBooking.IsGroupBooking)
            {
                return false;
            }
            else if (this.CurrentBooking.IsGroupBooking && (this.CancelDate == null || this.CancelDate >= this.ActualStart))
            {
                return false;
            }
            else if (this.CurrentBooking.IsGroupBooking && this.MaxCapacity < this.MinCapacity)
            {
                return false;
            }
            else if (this.CompanyAddress == null || this.CompanyAddress.Id == -1 && string.IsNullOrWhiteSpace(this.AddressText))
            {
                return false;
            }
            else if (this.SelectedServices == null || this.SelectedServices.Count == 0)
            {
                return false;
            }
            else if (this.IsCompaniesAddress && this.SelectedContractorCompanies.Count == 0)
            {
                return false;
            }
            else if (this.IsEmployeesAddress && this.SelectedEmployees.Count == 0)
            {
                return false;
            }
            else if (CurrentBooking.RoomAddressId == null && string.IsNullOrWhiteSpace(CurrentBooking.AddressText))
            {
                return false;
            }
            else if (this.SelectedSkills.Count == 0)
            {
                return false;
            }
            else if (string.IsNullOrWhiteSpace(this.CurrentBookingVM.Subject))
            {
                return false;
            }
            // The booking takes its title, times and type from the dialog before the entity's own
            // framework validation, the last check; the category name is the status id.
            this.CurrentBooking.Title = this.CurrentBookingVM.Subject;
            this.CurrentBooking.StartDate = this.ActualStart;
            this.CurrentBooking.EndDate = this.ActualEnd;
            if (this.CurrentBookingVM.Category != null)
            {
                this.CurrentBooking.TypeId = int.Parse(this.CurrentBookingVM.Category.CategoryName);
            }

            return this.Context.Entry(this.CurrentBooking).GetValidationResult().IsValid;
        }

        public void SaveChanges(out bool hasNewOffers, out List<Offer> offers, List<MailDocumentAndReceiver> deletedAttendes)
        {
            offers = null;
            // Attendees and skill links are only staged in the context here; saving the context is
            // up to the caller.
            bool hasChangedForAttendes = this.ProcessAttendee(this.Context, deletedAttendes);
            bool hasChnagedSkillLinks = this.ProcessSkillLinks(this.Context);

            // Offers are rebuilt only when attendees, skills or the dates changed; otherwise out
            // parameter offers stays null.
            hasNewOffers = hasChnagedSkillLinks || hasChangedForAttendes || this.CurrentBookingVM.IsDatesChanges;
            if (hasNewOffers)
            {
                offers = this.SaveOffers();
            }
        }

        public void CallDatesPropertyChanged()
        {
            this.OnPropertyChanged(() => this.ActualStart);
            this.OnPropertyChanged(() => this.ActualEnd);
        }

        /// <summary>
        /// Compares the selected company ids with the booking's current company attendees of one
        /// kind (client or not) and stages adds and removes. Companies named in the booking's
        /// notify settings get a cancellation mail entry when removed.
        /// </summary>
        public bool ProcessCompaniesCustomersAttendee(WellaVoDbContext context, bool isCareRecipient, bool isClient, List<BookingAttendee> allAttendees, List<int> selectedCompaniesId, List<MailDocumentAndReceiver> deletedAttendes)
        {
            bool hasChanges = false;
            List<BookingAttendee> customersAttendees = new List<BookingAttendee>();
            // Attendees are split by IsClient, so customers and contractor companies are compared
            // separately even when they share ids.
            var attendeesId = allAttendees.Where(x => x.CompanyId != null && x.IsClient == isClient).Select(x => x.CompanyId.Value).ToList();

            var intersectResult = selectedCompaniesId.Intersect(attendeesId).ToList();

            var companiesIdForRemove = attendeesId.Except(intersectResult).ToList();
            var companiesIdForAdd = selectedCompaniesId.Except(intersectResult).ToList();

            if (companiesIdForAdd != null && companiesIdForAdd.Count > 0)
            {
                for (int i = 0; i < companiesIdForAdd.Count; i++)
                {
                    var attendee = new BookingAttendee
                    {
                        CompanyId = companiesIdForAdd[i],
                        BookingId = CurrentBooking.Id,
                        IsCareRecipient = isCareRecipient,
                        IsClient = isClient,
                    };

                    if (CurrentBooking.Id == 0)
                    {
                        attendee.Booking = this.CurrentBooking;
                    }

                    customersAttendees.Add(attendee);
                    hasChanges = true;
                }

                if (customersAttendees.Count > 0)
                {
                    context.BookingAttendee.AddRange(customersAttendees);
                }
            }

            if (companiesIdForRemove != null && companiesIdForRemove.Count > 0)
            {
                customersAttendees.Clear();
                for (int i = 0; i < companiesIdForRemove.Count; i++)
                {
                    // The lookup is by company id and role, so a company that is both customer
                    // and contractor is matched only in the role being processed.
                    var attendee = allAttendees.SingleOrDefault(x => x.CompanyId == companiesIdForRemove[i] && x.IsClient == isClient);

                    if (attendee != null)
                    {
                        // Removed contractors are mailed when NotifyCompany is set and removed
                        // customers when NotifyCustomer is set.
                        if (CurrentBooking.NotifyCompany == true && isClient == false || CurrentBooking.NotifyCustomer == true && isClient == true)
                        {
                            deletedAttendes.Add(new MailDocumentAndReceiver { CompanyReceiverId = attendee.CompanyId.Value, EmailType = BookingMailType.CanceledBooking, IsFreelancer = !isCareRecipient });
                        }

                        customersAttendees.Add(attendee);
                    }
                }

                if (customersAttendees.Count > 0)
                {
                    context.BookingAttendee.RemoveRange(customersAttendees);
                    hasChanges = true;
                }
            }

            return hasChanges;
        }

        public bool IsBookingChanged()
        {
            bool isChanged = false;
            if (CurrentBooking.Id > 0)
            {
                isChanged = Context.Entry(this.CurrentBooking).State == EntityState.Modified;
            }
            return isChanged;
        }

        public void UpdateReccurenceFields()
        {
            if (this.CurrentBookingVM.HasReccurence == false)
            {
                this.CurrentBooking.HasRecurrence = false;
                this.CurrentBooking.EndDateRecurrence = null;
                return;
            }

            DateTime? recursUntil = null;

            var recursUntilRule = this.CurrentBookingVM.RecurrenceRule as RecurrenceRule;

            if (recursUntilRule.Pattern.RecursUntil != null)
            {
                recursUntil = this.CurrentBookingVM.RecurrenceRule.Pattern.RecursUntil;
            }
            else if (recursUntilRule.Pattern.MaxOccurrences != null)
            {
                recursUntil = this.endDateReccurence;
            }
            else
            {
                recursUntil = null;
            }
            this.CurrentBooking.HasRecurrence = this.CurrentBookingVM.HasReccurence;
            this.CurrentBooking.EndDateRecurrence = recursUntil;
        }

        public void SelectedCustomersChanged()
        {
            if (this.SelectedCustomers != null && this.SelectedCustomers.Count == 0)
            {
                this.SelectedAdditionalContacts.Clear();
                this.AllAdditionalContacts.Clear();
            }

            if (this.SelectedCustomers != null && this.SelectedCustomers.Count > 0)
            {
                this.AllAdditionalContacts.Clear();
                foreach (var item in this.SelectedCustomers)
                {
                    var additionalContact = this.Context.CompanyContact.Where(x => x.CompanyId == item.Id).ToList();
                    this.AllAdditionalContacts.AddRange(additionalContact);
                }
            }

            if (this.SelectedAdditionalContacts != null && this.SelectedAdditionalContacts.Count > 0)
            {
                var selectedCustomersId = this.SelectedCustomers.Select(x => x.Id).ToList();
                var selectedAdditionals = this.SelectedAdditionalContacts.ToList();

                foreach (var item in this.SelectedAdditionalContacts)
                {
                    if (!selectedCustomersId.Contains(item.Company.Id))
                    {
                        selectedAdditionals.Remove(item);
                    }
                }
                this.SelectedAdditionalContacts = new ObservableCollection<CompanyContact>(selectedAdditionals.ToList());
            }
        }

        /// <summary>
        /// Same add and remove comparison as for companies, for employee attendees; removed
        /// employees get a cancellation mail entry when NotifyCompany is set.
        /// </summary>
        private bool ProcessEmployeeAttendee(WellaVoDbContext context, List<BookingAttendee> allAttendees, List<MailDocumentAndReceiver> deletedAttendes)
        {
            bool hasChanges = false;
            List<BookingAttendee> employeesAttendees = new List<BookingAttendee>();

            var selectedEmployeesId = this.SelectedEmployees.Select(x => x.Id).ToList();
            var attendeesId = allAttendees.Where(x => x.EmployeeId != null).Select(x => x.EmployeeId.Value).ToList();

            var intersectResult = selectedEmployeesId.Intersect(attendeesId).ToList();

            var employeesIdForRemove = attendeesId.Except(intersectResult).ToList();
            var employeesIdForAdd = selectedEmployeesId.Except(intersectResult).ToList();

            if (employeesIdForAdd != null && employeesIdForAdd.Count > 0)
            {
                for (int i = 0; i < employeesIdForAdd.Count; i++)
                {

                    var attendee = new BookingAttendee
                    {
                        EmployeeId = employeesIdForAdd[i],
                        BookingId = CurrentBooking.Id,
                    };

                    if (CurrentBooking.Id == 0)
                    {
                        attendee.Booking = this.CurrentBooking;
                    }
                    employeesAttendees.Add(attendee);
                    hasChanges = true;
                }

                if (employeesAttendees.Count > 0)
                {
                    context.BookingAttendee.AddRange(employeesAttendees);
                }
            }

            if (employeesIdForRemove != null && employeesIdForRemove.Count > 0)
            {
                employeesAttendees.Clear();
                for (int i = 0; i < employeesIdForRemove.Count; i++)
                {
                    var attendee = allAttendees.SingleOrDefault(x => x.EmployeeId == employeesIdForRemove[i]);
                    if (attendee != null)
                    {
                        if (CurrentBooking.NotifyCompany == true)
                        {
                            deletedAttendes.Add(new MailDocumentAndReceiver { EmployeeReceiverId = attendee.EmployeeId.Value, EmailType = BookingMailType.CanceledBooking, IsFreelancer = true });
                        }

                        employeesAttendees.Add(attendee);
                    }
                }

                if (employeesAttendees.Count > 0)
                {
                    context.BookingAttendee.RemoveRange(employeesAttendees);
                    hasChanges = true;
                }
            }

            return hasChanges;
        }

        private void OnCanceled(object parameter)
        {
            var viewModel = (((FrameworkElement)parameter).DataContext) as AppointmentDialogViewModel;
            bool? needContinue = BaseWindow.AskExitUnsaved();
            if (needContinue == true)
            {
                viewModel.Cancel();
            }
        }

        /// <summary>
        /// The command parameter is the dialog element whose DataContext is the parent appointment
        /// view model.
        /// </summary>
        private void OnConfirmed(object parameter)
        {
            var viewModel = (((FrameworkElement)parameter).DataContext) as AppointmentDialogViewModel;
            viewModel.Confirm();
        }

        private bool CanExecuteConfirmCommand(object obj)
        {
            // Confirm is possible only on the summary page (3) and only when something has
            // changed.
            if (this.pageNumber == 3 && (this.HasChanges || this.CurrentBookingVM.IsDatesChanges))
            {
                return true;
            }
            return false;
        }


        private void RemoveSkillLink(List<int> skillIdsForRemove, WellaVoDbContext context)
        {
            var bookingId = this.CurrentBookingVM.Booking.Id;
            var skillsLink = (from x
                              in context.SkillLink
                              join y
                              in skillIdsForRemove on x.SkillId equals y
                              where x.BookingId == bookingId
                              select x).ToList();

            if (skillsLink != null && skillsLink.Count > 0)
            {
                context.SkillLink.RemoveRange(skillsLink);
            }
        }

        /// <summary>
        /// Method trigeret by DelegateCommand - SkillSelectionChangedCommand 
        /// </summary>
        private void OnSkillSelectionChangedCommand()
        {
            this.FiterContractors();
            this.LoadCompanyAddresses();
        }

        /// <summary>
        /// Metoda pentru filtrarea contractorilor(comapnii, angajati)
        /// </summary>
        private void FiterContractors()
        {
            // This guard returns only when the collection is null and also empty, so a null
            // SelectedSkills throws on Count here.
            if (this.SelectedSkills == null && SelectedSkills.Count == 0)
            {
                return;
            }

            // The selected ids are captured before the lists are cleared, so the earlier choices
            // still present in the new filtered list can be selected again.
            var selectedEmployeesId = this.SelectedEmployees.Select(x => x.Id).ToList();

            if (this.ContractorEmployees != null)
            {
                this.ContractorEmployees.Clear();
            }

            if (this.ContractorCompanies != null)
            {
                this.ContractorCompanies.Clear();
            }

            var stringBuilder = new StringBuilder();
            for (int i = 0; i < this.SelectedSkills.Count; i++)
            {
                stringBuilder.AppendFormat("{0},", this.SelectedSkills[i].Id);
            }

            if (stringBuilder.Length > 0)
            {
                // The skill ids are passed to the stored procedure as one comma-separated string,
                // e.g. skills 3, 7 and 12 give "3,7,12".
                this.selectedSkillsIdString = stringBuilder.ToString().TrimEnd(',');

                if (IsCompaniesAddress)
                {
                    var parameter = new SqlParameter("@IsCompany", true);
                    var idsParameter = new SqlParameter("@ids", this.selectedSkillsIdString);
                    SetFilterdCompanies(parameter, idsParameter);
                }

                if (IsEmployeesAddress)
                {
                    var idsParameter = new SqlParameter("@ids", this.selectedSkillsIdString);
                    var isCompanyParameter = new SqlParameter("@IsCompany", false);
                    var contractorEmployees = Context.Database.SqlQuery<Employee>("GetCompaniesOrEmployeesBySkills " +
                        "@IsCompany, " +
                        "@Ids, " +
                        "NULL, " +
                        "NULL, " +
                        "NULL, 0", isCompanyParameter, idsParameter).ToList();
                    if (contractorEmployees != null && contractorEmployees.Count > 0)
                    {
                        var contratorsIdForRemove = new List<int>();
                        //remove  employeess that are not available
                        foreach (var contractorEmployee in contractorEmployees)
                        {
                            // Employees who are busy or outside their work time for any occurrence
                            // of this booking are dropped.
                            if (!ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(contractorId: contractorEmployee.Id,
                                                               isCompany: false,
                                                               booking: this.CurrentBookingVM,
                                                               filteredBookings: this.bookingsForPeriod,
                                                               filteredWorkTimes: this.workTimeForPeriod,
                                                               occurrences: this.currentBookingOccurrences))
                            {
                                contratorsIdForRemove.Add(contractorEmployee.Id);
                            }
                        }

                        contractorEmployees = contractorEmployees.Where(x => !contratorsIdForRemove.Contains(x.Id)).ToList();

                        this.ContractorEmployees = new ObservableCollection<Employee>(contractorEmployees);
                        this.SelectedEmployees.Clear();
                        foreach (var selectedEmployeeId in selectedEmployeesId)
                        {
                            var employeeSelected = this.ContractorEmployees.SingleOrDefault(x => x.Id == selectedEmployeeId);
                            if (employeeSelected != null)
                            {
                                this.SelectedEmployees.Add(employeeSelected);
                            }
                        }
                    }
                }

                this.OnPropertyChanged(() => this.SelectedEmployees);
            }
            else
            {
                if (this.SelectedContractorCompanies != null)
                {
                    this.SelectedContractorCompanies.Clear();
                }

                if (this.SelectedEmployees != null)
                {
                    this.SelectedEmployees.Clear();
                }
            }

            RefreshServices();
            NotifyProperties();
        }

        private void SetFilterdCompanies(SqlParameter isCompanyParameter, SqlParameter idsParameter)
        {
            // A typed "Other" address that has not been geocoded yet gives no location to filter
            // companies by, so the selection is cleared.
            if (CurrentBooking.Latitude == 0 && CurrentBooking.Longitude == 0 && (CompanyAddress != null && CompanyAddress.Id == -1))
            {
                SelectedContractorCompanies.Clear();
                this.OnPropertyChanged(() => this.SelectedContractorCompanies);
                return;
            }

            var selectedCompaniesId = this.SelectedContractorCompanies.Select(x => x.Id).ToList();
            List<Company> contractorCompanies = null;
            var latitudeParameter = new SqlParameter("@Latitude", CurrentBooking.Latitude);
            var longitudeParameter = new SqlParameter("@Longitude", CurrentBooking.Longitude);
            var useCompanyApproachParameter = new SqlParameter("@UseCompanyApproach", UseCompanyApproach);

            SqlParameter coutryIsoCode2Parameter;
            if (Address != null)
            {
                coutryIsoCode2Parameter = new SqlParameter("@CoutryIsoCode2", Address.Country);
            }
            else
            {
                coutryIsoCode2Parameter = new SqlParameter("@CoutryIsoCode2", System.DBNull.Value);
            }
            contractorCompanies = Context.Database.SqlQuery<Company>("GetCompaniesOrEmployeesBySkills " +
                "@IsCompany, " +
                "@Ids, " +
                "@Latitude, " +
                "@Longitude, " +
                "@CoutryIsoCode2, @UseCompanyApproach", isCompanyParameter, idsParameter, latitudeParameter, longitudeParameter, coutryIsoCode2Parameter, useCompanyApproachParameter).ToList();
            //get company from booking
            if (CompanyAddress != null && CompanyAddress.Id > 0 && !contractorCompanies.Any(x => x.Id == CompanyAddress.CompanyId))
            {
                Company company = Context.Company.Find(CompanyAddress.CompanyId);
                if (company != null)
                {
                    contractorCompanies.Add(company);
                }
            }

            if (contractorCompanies != null && contractorCompanies.Count > 0)
            {
                var contratorsIdForRemove = new List<int>();

                foreach (var companyContrator in contractorCompanies)
                {

                    // Companies unavailable for any occurrence of the booking are dropped before
                    // the selection is restored.
                    if (!ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(contractorId: companyContrator.Id,
                                                                       isCompany: true,
                                                                       booking: this.CurrentBookingVM,
                                                                       filteredBookings: this.bookingsForPeriod,
                                                                       filteredWorkTimes: this.workTimeForPeriod,
                                                                       occurrences: this.currentBookingOccurrences))
                    {
                        contratorsIdForRemove.Add(companyContrator.Id);
                    }
                }

                contractorCompanies = contractorCompanies.Where(x => !contratorsIdForRemove.Contains(x.Id)).ToList();

                if (this.ContractorCompanies == null)
                {
                    this.ContractorCompanies = new ObservableCollection<Company>();
                }

                this.ContractorCompanies.Clear();
                this.ContractorCompanies.AddRange(contractorCompanies);

                this.SelectedContractorCompanies.Clear();
                foreach (var selectedCompanyId in selectedCompaniesId)
                {
                    var companySelected = this.ContractorCompanies.SingleOrDefault(x => x.Id == selectedCompanyId);
                    if (companySelected != null)
                    {
                        this.SelectedContractorCompanies.Add(companySelected);
                    }
                }
            }
            else
            {
                this.ContractorCompanies?.Clear();
                this.SelectedContractorCompanies.Clear();
            }
        }

        private void OnBackPageCommand(Grid mainGrid)
        {
            switch (pageNumber)
            {
                case 2:
                    BoookingGridVisibility = Visibility.Visible;
                    OfferGridVisibility = Visibility.Collapsed;
                    BackButtonVisibility = Visibility.Collapsed;
                    pageNumber = 1;
                    // Going back to the first page resets HasChanges, so
                    // CheckCollecetionsForChanges on the next step decides it again.
                    HasChanges = false;
                    break;

                case 3:
                    OfferGridVisibility = Visibility.Visible;
                    SummaryGridVisibility = Visibility.Collapsed;
                    OkButtonVisibility = Visibility.Collapsed;
                    NextButtonVisibility = Visibility.Visible;
                    pageNumber = 2;
                    break;

            }
            ConfirmCommand.InvalidateCanExecute();
        }

        private void OnNextPageCommand(Grid mainGrid)
        {
            switch (pageNumber)
            {
                case 1:
                    if (IsModelValid() == false)
                    {
                        return;
                    }
                    CustomersNameText = string.Empty;
                    foreach (var customer in SelectedCustomers)
                    {
                        CustomersNameText += customer.Name + ", ";
                    }
                    // Joined names, e.g. "A, B, " becomes "A, B".
                    CustomersNameText = CustomersNameText.TrimEnd(',', ' ');
                    // Must run before the offer step so HasChanges decides below whether offer
                    // lines are rebuilt.
                    CheckCollecetionsForChanges();

                    BoookingGridVisibility = Visibility.Collapsed;
                    OfferGridVisibility = Visibility.Visible;
                    BackButtonVisibility = Visibility.Visible;
                    this.CreateOfferOrLoadFromDataBase();

                    if (CurrentBookingVM.IsDatesChanges)
                    {
                        HasChanges = true;
                    }

                    // Saved lines are reused only for an offer already in the database with
                    // nothing changed; any change rebuilds the lines from the services.
                    if (!IsOfferCreated || HasChanges)
                    {
                        if (Offer.Id > 0 && !HasChanges)
                        {
                            LoadOfferLines();
                        }
                        else
                        {
                            CreateOfferLines();
                        }
                        this.IsOfferCreated = true;
                    }
                    this.pageNumber = 2;
                    break;
                case 2:
                    OfferGridVisibility = Visibility.Collapsed;
                    SummaryGridVisibility = Visibility.Visible;
                    OkButtonVisibility = Visibility.Visible;
                    NextButtonVisibility = Visibility.Collapsed;
                    this.Subject = CurrentBookingVM.Subject;
                    this.Notes = this.Notes;
                    this.GeneralInfoSummary = Summary.SetGeneralSummnary(this.CurrentBookingVM, this.SelectedCustomers, CareRecipientName, this.Subject, this.CurrentBooking.Notes, SelectedAdditionalContacts);

                    ContractorsInfoSummary = Summary.SetContractorsInfoSummary(this);

                    string customerName = Summary.SelectedCustomersName(CurrentBookingVM, SelectedCustomers);
                    this.OfferGeneralInfoSummary = Summary.SetOfferGeneralInfoSummary(customerName, this.Offer, this.PaymentMethod.Name, this.OfferStatus.Name, MainCompanyCurrency);
                    this.OfferItemsInfoSummary = Summary.SetOfferItemsInfoSummary(this.OfferLines, MainCompanyCurrency);
                    this.CurrentBookingVM.UpdateFileContent();

                    // Edits to the booking's own fields also count as changes, judged by the
                    // framework's change tracking.
                    if (HasChanges == false)
                    {
                        this.HasChanges = this.IsBookingChanged();
                    }
                    this.OnPropertyChanged(() => this.HasOfferLines);
                    pageNumber = 3;
                    break;
            }
            ConfirmCommand.InvalidateCanExecute();
        }

        private void CreateOfferLines()
        {
            if (this.OfferLines == null)
            {
                this.OfferLines = new ObservableCollection<OfferLineVM>();
            }
            else
            {
                this.OfferLines.Clear();
            }

            // Lines are numbered from 1 in the order of the selected services.
            int lineNo = 1;

            var itemEstimated = new ObservableCollection<Item>(SelectedServices.Select(x => x.Item).ToList());
            foreach (var service in SelectedServices)
            {
                // Services without a measure unit get no offer line.
                if (service.Item.MeasureUnitId != null)
                {
                    decimal quantity = 0;
                    var durationTimeSpan = CurrentBookingVM.End - CurrentBookingVM.Start;

                    // The quantity comes from the booking duration in the service's unit, e.g. 90
                    // minutes gives 1.5 for "Hour" and 90 for "Minute"; any other unit name leaves
                    // the quantity at 0.
                    switch (service.Item.MeasureUnit.Name)
                    {
                        case "Hour":
                            quantity = Convert.ToDecimal(durationTimeSpan.TotalHours);
                            break;
                        case "Day":
                            quantity = Convert.ToDecimal(durationTimeSpan.TotalDays);
                            break;
                        case "Minute":
                            quantity = Convert.ToDecimal(durationTimeSpan.TotalMinutes);
                            break;
                    }
                    OfferLineVM offerLineVM = new OfferLineVM(Context)
                    {
                        Offer = this.Offer,
                        OfferId = this.Offer.Id,
                        LineNo = lineNo,
                        Calculatable = true,
                        Quantity = quantity,
                        ItemList = itemEstimated,
                        Name = service.Item.Name,
                        SellItem = service.Item,
                        MeasureUnitId = service.Item.MeasureUnitId,
                    };
                    offerLineVM.Calculate();
                    lineNo++;
                    OfferLines.Add(offerLineVM);
                }
            }

            ObservableCollection<OfferLine> source = new ObservableCollection<OfferLine>(this.OfferLines);
            this.Offer.Calculate(source);

            // Route fees are requested only with the company approach and a geocoded visit
            // location; a latitude or longitude of zero counts as not located.
            if (this.UseCompanyApproach && CurrentBooking.Latitude != 0 && CurrentBooking.Longitude != 0)
            {
                this.CallRouteApi();
            }
            IsOfferCreated = true;
        }

        private void CallRouteApi()
        {
            int companyId = 0;
            if (this.CompanyAddress != null && CompanyAddress.Id > 0)
            {
                companyId = CompanyAddress.CompanyId;
            }
            // The company that owns the chosen address is skipped, since the visit takes place at
            // its own premises and needs no route.
            var ids = this.SelectedContractorCompanies.Where(x => x.Id != companyId).Select(x => x.Id).ToList();
            var companiesAddresses = Context.CompanyAddress.Local.Where(x => ids.Contains(x.CompanyId) && x.ThruDate == null && x.IsPrimaryAddress).ToList();

            foreach (var companyAddress in companiesAddresses)
            {
                // Addresses without usable coordinates are skipped because no route can be
                // computed for them.
                if (companyAddress.Latitude == null && companyAddress.Longitude == null ||
                    companyAddress.Latitude == 0 && companyAddress.Longitude == 0)
                {
                    continue;
                }

                var convertedLatitude = Convert.ToDouble(companyAddress.Latitude.Value);
                var convertedLongitude = Convert.ToDouble(companyAddress.Longitude.Value);
                Location from = new Location(convertedLatitude, convertedLongitude);
                Location to = new Location(CurrentBooking.Latitude, CurrentBooking.Longitude);
                // The company id goes along as the request id so MapAction_MapActionFinish can
                // find that company's travel terms when the distance comes back.
                this.MapAction.FindRoute(from, to, false, companyAddress.CompanyId);
                this.MapAction.IsBusy = false;
            }
        }

        private void LoadOfferLines()
        {
            if (this.OfferLines == null)
            {
                this.OfferLines = new ObservableCollection<OfferLineVM>();
            }
            else
            {
                this.OfferLines.Clear();
            }

            // Lines are read from the database only when the offer was loaded without them.
            if (this.Offer.OfferLines.Count == 0)
            {
                this.Offer.OfferLines = new ObservableCollection<OfferLine>(this.Context.OfferLine
                                .Include(x => x.SellItem)
                                .Include(x => x.MeasureUnit)
                                .Where(x => x.OfferId == this.Offer.Id).ToList());
            }

            var itemEstimated = new ObservableCollection<Item>(this.Offer.OfferLines
                                    .Where(x => x.ItemId != null && x.ItemId > 0)
                                    .Select(x => x.SellItem).ToList());
            for (int i = 0; i < this.Offer.OfferLines.Count; i++)
            {
                OfferLineVM offerLine = new OfferLineVM(this.Context);
                offerLine.Calculatable = true;
                offerLine.ItemList = itemEstimated;
                offerLine.Offer = this.Offer;
                CopyObjects.CopyOfferLine(offerLine, Offer.OfferLines[i]);
                // The copied line gets Id 0 so saving inserts a new row instead of changing the
                // loaded one.
                offerLine.Id = 0;
                this.OfferLines.Add(offerLine);
            }
        }

        private void LoadSelectedServices()
        {
            var bookingId = this.CurrentBooking.Id;

            // The links are read only when none are cached yet, and only the first link's offer
            // lines decide the selected services.
            if (this.BookingOffersLink != null && this.BookingOffersLink.Count == 0)
            {
                this.BookingOffersLink = this.Context.BookingOfferLink.Where(x => x.BookingId == bookingId && x.ThruDate == null).ToList();
            }

            if (this.BookingOffersLink.Count == 0)
            {
                return;
            }
            var bookingOfferLink = this.BookingOffersLink.FirstOrDefault();
            var offerLines = this.Context.OfferLine.Where(x => x.OfferId == bookingOfferLink.OfferId).ToList();
            List<ServiceForCompanies> servicesForSelected = new List<ServiceForCompanies>();
            foreach (var item in offerLines)
            {
                var service = Services.FirstOrDefault(x => x.ItemId == item.ItemId);
                if (service != null)
                {
                    servicesForSelected.Add(service);
                }
            }

            this.SelectedServices.AddRange(servicesForSelected);
            // Records the starting service names for CheckCollecetionsForChanges.
            this.servicesNameOrigin = this.SelectedServices.Select(x => x.ItemCompanyEmployeeName).ToList();
        }

        private void SelectedServices_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged(() => this.SelectedServices);
        }

        private void CreateOfferOrLoadFromDataBase()
        {
            string sellerVatNo = null;

            var companyFinance = this.Context.CompanyFinance.SingleOrDefault(x => x.CompanyId == this.CurrentCompany.Id && x.ThruDate == null);
            if (companyFinance != null)
            {
                // The seller VAT number is the two registration parts joined together.
                sellerVatNo = companyFinance.VatRegNo1 + companyFinance.VatRegNo2;
            }

            if (CurrentBooking.Id == 0)
            {
                this.Offer = this.CreateVirtualOffer(sellerVatNo);
                return;
            }

            this.BookingOffersLink = Context.BookingOfferLink.Where(x => x.BookingId == CurrentBooking.Id && x.ThruDate == null).ToList();
            var offersId = this.BookingOffersLink.Select(x => x.OfferId).ToList();
            this.Offers = Context.Offer.Include(x => x.Seller)
                                       .Include(x => x.Buyer)
                                       .Include(x => x.CreatedBy)
                                       .Include(x => x.OfferStatus)
                                       .Include(x => x.CurrencyDetail)
                                       .Include(x => x.OfferLines)
                                       .Include(x => x.OfferLines.Select(z => z.SellItem))
                                       .Include(x => x.OfferLines.Select(z => z.MeasureUnit))
                                       .Where(x => offersId.Contains(x.Id)).ToList();


            if (this.Offers != null && this.Offers.Count > 0)
            {
                // Only the first linked offer becomes the working offer; SaveOffers picks each
                // customer's own offer again.
                this.Offer = this.Offers[0];
                return;
            }

            this.Offer = this.CreateVirtualOffer(sellerVatNo);
        }

        /// <summary>
        /// Builds an unsaved offer for the current company using the default status and payment
        /// method; it needs a current CompanyFinance row, because its currency is read without a
        /// null check.
        /// </summary>
        private Offer CreateVirtualOffer(string sellerVatNo)
        {
            var companyFinance = this.Context.CompanyFinance.SingleOrDefault(x => x.CompanyId == this.CurrentCompany.Id && x.ThruDate == null);
            var offer = new Offer
            {
                Seller = this.CurrentCompany,
                SellerId = this.CurrentCompany.Id,
                SellerVatNo = sellerVatNo,
                Date = DateTime.Now,
                PaymentMethodId = PaymentMethod.Id,
                OfferStatusId = this.OfferStatus.Id,
                CurrencyDetail = companyFinance.Currency,
                CurrencyId = companyFinance.CurrencyId,
                CreatedBy = this.CreatedBy,
                CreatedById = this.CreatedBy?.Id,
                SellerName = this.CurrentCompany.Name
            };
            return offer;
        }

        private List<Offer> SaveOffers()
        {

            if (this.Offers == null)
            {
                this.Offers = new List<Offer>();
            }

            List<Offer> offers = new List<Offer>();
            // The old links are rebuilt for each save: current links are closed with an end date,
            // then one new link per customer offer is added.
            this.BookingOffersLink.Clear();
            if (CurrentBooking.Id > 0)
            {
                var bookingOffersLink = new ObservableCollection<BookingOfferLink>(this.Context.BookingOfferLink.Where(x => x.BookingId == CurrentBooking.Id && x.ThruDate == null).ToList());
                if (bookingOffersLink != null && bookingOffersLink.Count > 0)
                {
                    foreach (var item in bookingOffersLink)
                    {
                        item.ThruDate = DateTime.Now;
                    }
                }
            }

            // Each selected customer gets its own new offer copied from that customer's earlier
            // offer when one exists, otherwise from the working offer.
            for (int j = 0; j < this.SelectedCustomers.Count; j++)
            {
                Offer offer = this.Offer;
                if (this.Offers.Count > 0)
                {
                    offer = this.Offers.FirstOrDefault(x => x.BuyerId == this.SelectedCustomers[j].Id)
                        ?? this.Offer;
                }

                Offer newOffer = new Offer();
                CopyObjects.CopyOffer(newOffer, offer);
                newOffer.Date = DateTime.Now;
                newOffer.OfferLines = new ObservableCollection<OfferLine>();
                // The copy gets Id 0 so it is inserted as a new offer and the earlier offer stays
                // as it was.
                newOffer.Id = 0;
                newOffer.BuyerId = this.SelectedCustomers[j].Id;
                newOffer.BuyerName = this.SelectedCustomers[j].Name;

                // Every offer gets a copy of the lines as edited in the dialog, so all customers
                // are billed the same lines.
                for (int i = 0; i < this.OfferLines.Count; i++)
                {
                    OfferLine offerLine = new OfferLine();
                    offerLine.Offer = newOffer;
                    CopyObjects.CopyOfferLine(offerLine, this.OfferLines[i]);
                    offerLine.OfferId = newOffer.Id;
                    newOffer.OfferLines.Add(offerLine);
                }

                // An offer derived from a saved one takes the next decimal sub-number of the old
                // number; a new offer draws a fresh number from the "OfferNo" series.
                if (offer.Id > 0)//has offer loaded from database and need to make some modifications
                {
                    newOffer.No = NumberSeriesDatabaseHelper.GetNextNumberWithDecimalPoint(offer.No, Context, "OfferNo", true);
                }
                else // create new offer 
                {
                    newOffer.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, false, Context, "OfferNo", true);
                }
                newOffer.Calculate(newOffer.OfferLines);
                offers.Add(newOffer);
                // For a new booking (Id 0) the link holds the booking object, so the framework can
                // fill in the key when both are inserted together.
                this.BookingOffersLink.Add(new BookingOfferLink
                {
                    BookingId = this.CurrentBooking.Id,
                    Booking = CurrentBooking.Id > 0 ? null : this.CurrentBooking,
                    FromDate = newOffer.Date,
                    Offer = newOffer,
                    OfferId = newOffer.Id
                });
            }
            Context.Offer.AddRange(offers);
            Context.BookingOfferLink.AddRange(this.BookingOffersLink);
            return offers;
        }

        private void OnContractorEmployeeCheckedCommand()
        {
            this.ChangeVisibilityOfContractors();

            this.FiterContractors();

            this.LoadCompanyAddresses();
        }

        private void ChangeVisibilityOfContractors()
        {
            if (IsEmployeesAddress)
            {
                EmployeesVisibility = Visibility.Visible;
            }
            else
            {
                EmployeesVisibility = Visibility.Collapsed;
            }

            if (IsCompaniesAddress)
            {
                ContractorsVisibility = Visibility.Visible;
            }
            else
            {
                ContractorsVisibility = Visibility.Collapsed;
            }

            // Hiding a contractor kind also clears what was picked for it, so hidden selections
            // are not saved.
            if (IsEmployeesAddress == false && SelectedEmployees.Any())
            {
                SelectedEmployees.Clear();
            }

            if (IsCompaniesAddress == false && SelectedContractorCompanies.Any())
            {
                SelectedContractorCompanies.Clear();
            }

        }

        private void SelectSkills(WellaVoDbContext context)
        {
            // Keeps the skill ids linked at load time; ProcessSkillLinks compares the selection
            // against them on save.
            this.selectedSkillIds = context.SkillLink.Where(x => x.BookingId.HasValue && x.BookingId.Value == this.CurrentBookingVM.Booking.Id).Select(x => x.SkillId).ToList();
            if (this.selectedSkillIds == null || this.selectedSkillIds.Count == 0)
            {
                return;
            }

            for (int i = 0; i < this.selectedSkillIds.Count; i++)
            {
                var selectedSkill = this.Skills.SingleOrDefault(x => x.Id == this.selectedSkillIds[i]);
                if (selectedSkill != null)
                {
                    this.SelectedSkills.Add(selectedSkill);
                }
            }
        }

        /// <summary>
        /// Switching between single and group booking starts the customer choice over.
        /// </summary>
        private void OnGroupBookingCheckedCommand()
        {
            if (SelectedCustomers != null && SelectedCustomers.Count > 0)
            {
                SelectedCustomers.Clear();
            }

            if (SelectedAdditionalContacts != null && SelectedAdditionalContacts.Count > 0)
            {
                SelectedAdditionalContacts.Clear();
            }

            if (AllAdditionalContacts != null && AllAdditionalContacts.Count > 0)
            {
                AllAdditionalContacts.Clear();
            }
            this.OnPropertyChanged(() => this.SelectedCustomers);
        }

        private void OnGotFocusCommand(RadAutoCompleteBox sender)
        {
            RadAutoCompleteBox radAutoCompleteBox = sender;
            if (radAutoCompleteBox != null && radAutoCompleteBox.IsDropDownOpen == false)
            {
                radAutoCompleteBox.Populate(radAutoCompleteBox.SearchText);
            }
        }

        private void OnSelectionChangedCommand(RadAutoCompleteBox sender)
        {
            if (sender == null)
            {
                return;
            }

            if (String.Compare(sender.Name, "CompanyAddressesAutoComplete") == 0)
            {
                FiterContractors();
                this.LoadCompanyAddresses();
            }
            else if (String.Compare(sender.Name, "ContractorCompaniesRadAutoCompleteBox") == 0)
            {
                this.LoadCompanyAddresses();
                LoadRooms();
                RefreshServices();
            }
            else if (String.Compare(sender.Name, "EmployeesRadAutoCompleteBox") == 0)
            {
                this.RefreshServices();
            }
            else if (String.Compare(sender.Name, "CustomersRadAutoCompleteBox") == 0)
            {
                // Outside a group booking only one customer may stay: the older first entry is
                // dropped when a second is picked.
                if (!this.IsGroupBooking && this.SelectedCustomers.Count > 1)
                {
                    this.SelectedCustomers.RemoveAt(0);
                }
                this.SelectedCustomersChanged();
            }
            this.NotifyProperties();
        }

        private void FillServices()
        {
            if (this.SelectedSkills == null || this.SelectedSkills.Count == 0)
            {
                return;
            }

            this.Services.Clear();
            var services = new List<ServiceForCompanies>();
            StringBuilder idsString = new StringBuilder();
            string companyIds = string.Empty;
            string employeeIds = string.Empty;
            if (this.SelectedContractorCompanies != null && this.SelectedContractorCompanies.Count > 0)
            {
                var ids = this.SelectedContractorCompanies.Select(x => x.Id).ToList();
                ids.ForEach(x => idsString.AppendFormat("{0},", x));
                companyIds = idsString.ToString().TrimEnd(',');
            }

            if (this.SelectedEmployees != null && this.SelectedEmployees.Count > 0)
            {
                idsString.Clear();
                var ids = this.SelectedEmployees.Select(x => x.Id).ToList();
                ids.ForEach(x => idsString.AppendFormat("{0},", x));
                employeeIds = idsString.ToString().TrimEnd(',');
            }

            services = ServiceForCompanies.GetServices(Context, companyIds, employeeIds, this.CurrentCompany.Name);

            var skillIds = this.SelectedSkills.Select(x => x.Id).ToList();

            if (skillIds != null && skillIds.Count > 0)
            {
                // Only services tied to one of the selected skills are offered.
                services = services.Where(x => x.SkillId != null && skillIds.Contains(x.SkillId.Value)).ToList();
            }
            this.Services.AddRange(services);
        }

        private void RefreshServices()
        {
            // At least one of these collections is always present, so the services are always
            // filled again.
            if (this.SelectedContractorCompanies != null || this.SelectedEmployees != null)
            {
                this.FillServices();
            }

            if (this.SelectedServices == null || this.SelectedServices.Count == 0)
            {
                return;
            }

            var services = new List<ServiceForCompanies>();

            // Selected services are kept only if they still match on item, skill and company after
            // the refill; the rest are dropped.
            foreach (var item in this.SelectedServices)
            {
                var service = this.Services.FirstOrDefault(x => x.ItemId == item.ItemId && x.SkillId == item.SkillId && x.CompanyId == item.CompanyId);
                if (service != null)
                {
                    services.Add(service);
                }
            }
            this.SelectedServices.Clear();
            this.SelectedServices.AddRange(services);
            this.OnPropertyChanged(() => this.SelectedServices);
        }

        private void OnDatesChangedCommand()
        {
            this.UpdateBookingAndWorkTimeLists();
            this.FiterContractors();
            this.LoadCompanyAddresses();
        }

        private void OnLocationSelectionChanged()
        {
            if (this.Address == null)
            {
                return;
            }
            // Expects search results to carry coordinates; .Value throws when one is missing.
            CurrentBooking.Latitude = this.Address.Latitude.Value;
            CurrentBooking.Longitude = this.Address.Longitude.Value;
            this.OnPropertyChanged(() => this.AddressText);
            if (!String.IsNullOrEmpty(selectedSkillsIdString))
            {
                var parameter = new SqlParameter("@IsCompany", true);
                var idsParameter = new SqlParameter("@ids", this.selectedSkillsIdString);
                SetFilterdCompanies(parameter, idsParameter);
                LoadRooms();
            }
            NotifyProperties();
        }

        private void LoadRooms()
        {
            Rooms.Clear();
            // For "Other" addresses, rooms are looked up by the searched address among the current
            // company and the selected contractors.
            if (CompanyAddress != null && CompanyAddress.Id == -1)
            {
                List<int> ids = new List<int>();
                if (CurrentCompany != null)
                {
                    ids.Add(CurrentCompany.Id);
                }
                if (SelectedContractorCompanies != null && SelectedContractorCompanies.Count > 0)
                {
                    ids.AddRange(SelectedContractorCompanies.Select(x => x.Id));
                }
                if (ids.Count > 0)
                {
                    List<CompanyAddressRoom> rooms = RoomHelper.GetRoomsByAddress(Context, this.Address, CurrentBooking.AddressText,
                                                                                  ids);
                    Rooms.AddRange(rooms);
                }
            }
            else if (CompanyAddress != null && CompanyAddress.Id > 0)
            {
                var rooms = Context.CompanyAddressRoom.Local.Where(x => x.CompanyAddressId == CompanyAddress.Id).ToList();
                if (rooms != null && rooms.Count > 0)
                {
                    Rooms.AddRange(rooms);
                }
            }

            // A room that is no longer offered is cleared from the booking, so no stale room is
            // saved.
            if (CurrentBooking.Room != null && !Rooms.Any(x => x.Id == CurrentBooking.Room.Id))
            {
                CurrentBooking.Room = null;
                CurrentBooking.RoomId = null;
            }
            this.OnPropertyChanged(() => this.Rooms);
        }

        private void OnSearchTextChanged(KeyEventArgs e)
        {
            // Searches only from the third character on, and not for navigation, function or
            // system keys, so moving the cursor sends no request.
            if (string.IsNullOrWhiteSpace(CurrentBooking.AddressText) || CurrentBooking.AddressText.Length < 3 ||
                e.Key == Key.Return || e.Key == Key.Escape || (e.Key >= Key.PageUp && e.Key <= Key.Down ||
                e.Key >= Key.Snapshot && e.Key <= Key.Help || e.Key >= Key.LWin && e.Key <= Key.Sleep ||
                e.Key >= Key.F1 && e.Key <= Key.BrowserHome))
            {
                return;
            }

            //remove sybols
            string addressText2 = CurrentBooking.AddressText.Replace("\"", string.Empty);
            addressText2 = addressText2.Replace("“", string.Empty);
            addressText2 = addressText2.Replace("„", string.Empty);
            this.SearchAddressProviderBase.Search(addressText2, LocationWayTypeEnum.Search);
        }

        private void NotifyProperties()
        {
            this.OnPropertyChanged(() => this.SelectedCustomers);
            this.OnPropertyChanged(() => this.SelectedSkills);
            this.OnPropertyChanged(() => this.SelectedContractorCompanies);
            this.OnPropertyChanged(() => this.SelectedEmployees);
            this.OnPropertyChanged(() => this.SelectedServices);
        }

        private void CheckCollecetionsForChanges()
        {
            List<string> servicesName = SelectedServices.Select(x => x.ItemCompanyEmployeeName).ToList();
            List<int> employeesId = SelectedEmployees.Select(x => x.Id).ToList();
            List<int> contractorsId = SelectedContractorCompanies.Select(x => x.Id).ToList();
            List<int> customersId = SelectedCustomers.Select(x => x.Id).ToList();
            if (IsCollectionChanged(servicesNameOrigin, servicesName))
            {
                HasChanges = true;
                return;
            }
            else if (IsCollectionChanged(employeesIdOrigin, employeesId))
            {
                HasChanges = true;
                return;
            }
            else if (IsCollectionChanged(contractorsIdOrigin, contractorsId))
            {
                HasChanges = true;
                return;
            }
            else if (IsCollectionChanged(customersIdOrigin, customersId))
            {
                HasChanges = true;
                return;
            }
        }

        /// <summary>
        /// Compares the lists as sets of equal size, e.g. [1,2] and [2,1] count as unchanged; with
        /// duplicates, [1,1] and [1,2] count as changed.
        /// </summary>
        private bool IsCollectionChanged<T>(List<T> first, List<T> second)
        {
            if (first.Count != second.Count)
            {
                return true;
            }

            if (((first.Intersect(second)).Count()) != first.Count)
            {
                return true;
            }
            return false;
        }

        private void LoadCompanyAddresses()
        {
            List<int> companiesId = new List<int>();
            companiesId.Add(CurrentCompany.Id);
            if (IsCompaniesAddress && SelectedContractorCompanies.Count > 0)
            {
                var ids = SelectedContractorCompanies.Select(x => x.Id).ToList();
                companiesId.AddRange(ids);
            }

            List<CompanyAddress> addressMatched =
                Context.CompanyAddress.Local.Where(x => companiesId.Contains(x.CompanyId) && (!x.ThruDate.HasValue)).ToList();
            this.CompanyAddresses.Clear();
            this.CompanyAddresses.AddRange(addressMatched);
            // The "Other" entry always comes last so free-text addresses can be chosen.
            CompanyAddresses.Add(otherAddress);

            // A chosen address that belongs to a company no longer selected is cleared.
            if (CompanyAddress != null && CompanyAddress.Id > 0 &&
                !CompanyAddresses.Any(x => x.Id == CompanyAddress.Id))
            {
                CompanyAddress = null;
            }
            LoadRooms();
            this.OnPropertyChanged(() => this.CompanyAddresses);
        }

        /// <summary>
        /// Same add and remove comparison for additional contact attendees.
        /// </summary>
        private bool ProcessCompanyContactsAttendee(WellaVoDbContext context, List<MailDocumentAndReceiver> deletedAttendes, List<BookingAttendee> allAttendees)
        {
            bool hasChanges = false;
            List<BookingAttendee> companyContactsAttendees = new List<BookingAttendee>();

            var selectedAdditionalContacts = this.SelectedAdditionalContacts.Select(x => x.Id).ToList();
            var attendeesId = allAttendees.Where(x => x.CompanyContactId != null).Select(x => x.CompanyContactId.Value).ToList();

            var intersectResult = selectedAdditionalContacts.Intersect(attendeesId).ToList();

            var attendeesIdForRemove = attendeesId.Except(intersectResult).ToList();
            var attendeesIdForAdd = selectedAdditionalContacts.Except(intersectResult).ToList();

            if (attendeesIdForAdd != null && attendeesIdForAdd.Count > 0)
            {
                hasChanges = this.AddCompanyContactAttendees(context, hasChanges, companyContactsAttendees, attendeesIdForAdd);
            }

            if (attendeesIdForRemove != null && attendeesIdForRemove.Count > 0)
            {
                this.DeleteCompanyContactAttendees(context, deletedAttendes, companyContactsAttendees, attendeesIdForRemove);
                if (companyContactsAttendees.Count > 0)
                {
                    context.BookingAttendee.RemoveRange(companyContactsAttendees);
                    hasChanges = true;
                }
            }

            return hasChanges;
        }

        private bool AddCompanyContactAttendees(WellaVoDbContext context, bool hasChanges, List<BookingAttendee> companyContactsAttendees, List<int> attendeesIdForAdd)
        {
            for (int i = 0; i < attendeesIdForAdd.Count; i++)
            {
                var attendee = new BookingAttendee
                {
                    CompanyContactId = attendeesIdForAdd[i],
                    BookingId = CurrentBooking.Id,
                    IsClient = false
                };

                if (CurrentBooking.Id == 0)
                {
                    attendee.Booking = this.CurrentBooking;
                }

                companyContactsAttendees.Add(attendee);
                hasChanges = true;
            }

            if (companyContactsAttendees.Count > 0)
            {
                context.BookingAttendee.AddRange(companyContactsAttendees);
            }
            return hasChanges;
        }

        private void DeleteCompanyContactAttendees(WellaVoDbContext context, List<MailDocumentAndReceiver> deletedAttendes, List<BookingAttendee> companyContactsAttendees, List<int> attendeesIdForRemove)
        {
            companyContactsAttendees.Clear();
            var bookingId = CurrentBooking.Id;
            for (int i = 0; i < attendeesIdForRemove.Count; i++)
            {
                var contactId = attendeesIdForRemove[i];
                // This query is limited to the current booking's attendees, like the other
                // attendee comparisons.
                var attendee = context.BookingAttendee.SingleOrDefault(x => x.CompanyContactId == contactId && x.BookingId == bookingId);
                if (attendee != null)
                {
                    // A contact attendee carries no employee id, so there is no receiver to mail.
                    if (CurrentBooking.NotifyCompany == true && attendee.EmployeeId != null)
                    {
                        deletedAttendes.Add(new MailDocumentAndReceiver { EmployeeReceiverId = attendee.EmployeeId.Value, EmailType = BookingMailType.CanceledBooking, IsFreelancer = true });
                    }

                    companyContactsAttendees.Add(attendee);
                }
            }
        }
    }
}
