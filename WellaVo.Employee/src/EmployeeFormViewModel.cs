/*
 * Drives the employee edit dialog. It loads an employee and its dated address, finance, identity,
 * position and insurance records into one shared DbContext. It exposes them for binding together
 * with leasings, skills, company services, a work-time calendar and a logo image, and writes the
 * result back on save. InitModel must run first: it builds the commands that later property
 * setters call RaiseCanExecuteChanged on, and it fills the collections the other handlers read.
 * Sub-forms open through FormController with the same DbContext, so their changes stay pending
 * there until SaveChanges runs StoreLogo, the New, Edit or Delete branch and then the base save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Calendar;
using Telerik.Windows.Controls.ScheduleView;
using Telerik.Windows.Controls.ScheduleView.ICalendar;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using Filecabinet = WellaVo.Data.Models.Filecabinet;
using Category = Telerik.Windows.Controls.Category;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Employee
{
    /// <summary>
    /// Exported for composition with a NonShared policy, so every import gets its own instance and
    /// its own form state. The generic base is given the Employee entity that EditObject holds.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EmployeeFormViewModel : FormViewModelBase<Data.Models.Employee>
    {
        /// <summary>
        /// Both notification texts are resolved once, when the instance is created, so they keep
        /// the culture active at that moment. CheckForMandatoryData adds them when countries or
        /// positions are empty.
        /// </summary>
        private string countriesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CountriesRequiredNotificationMessage");
        private string positionsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PositionsRequiredNotificationMessage");
        private bool enableContactHistoryButton;
        private bool enableFinanceHistoryButton;
        private bool enableInsuranceHistoryButton;
        private bool enableIdentityHistoryButton;
        /// <summary>
        /// Link row that ties the logo file to this employee through its ResourceGuid. LoadLogo
        /// sets it, StoreLogo creates or removes it, and null means no stored link exists yet.
        /// </summary>
        private FilecabinetUsage fileCabinetUsage;
        private SkillLink selectedSkillDetail;
        private DateTime currentDate;
        private DateTime displayDate;
        private DisplayMode displayMode;
        private EmployeeLeasing selectedLeasing;
        /// <summary>
        /// Index of the scheduler view definition. InitWorkTime starts it at 2, and the week-view
        /// command sets it to 1, which also disables that command.
        /// </summary>
        private int activeViewDefinitionIndex;
        private ObservableCollection<ServiceForCompany> serviceForCompany;
        private ObservableCollection<Position> positions;
        /// <summary>
        /// Calendar appointments parsed from the employee's WorkTime rows, plus read-only ones from
        /// booking details. Its CollectionChanged handler keeps WorkTime in step with edits.
        /// </summary>
        private ObservableCollection<WorkTimeAppointment> workTimeAppointment;
        private ObservableCollection<WorkTime> workTime;
        private ObservableCollection<Category> categories;
        private WorkTimeAppointment currentWorkTime;
        private string employeeIdentification;
        private string drivingCard;
        private string drivingLicense;
        private Data.Models.Filecabinet logo;
        private string noImageText;
        /// <summary>
        /// When false the logo is hidden, and on save its link and file are removed even though
        /// Logo still holds the data.
        /// </summary>
        private bool displayLogo;
        private Currency currency;
        private ObservableCollection<EmployeeLeasing> leasings;
        private ObservableCollection<SkillLink> skillLinks;
        private ICommand editEmployeeAddress;
        private ICommand editEmployeeFinance;
        private ICommand editEmployeeIdentity;
        private ICommand editEmployeeInsurance;
        private DelegateCommand addLeasingCommand;
        private DelegateCommand updateLeasingCommand;
        private DelegateCommand deleteLeasingCommand;
        private ICommand displayEmployeeContactHistory;
        private ICommand displayEmployeeFinanceHistory;
        private ICommand displayEmployeeInsuranceHistory;
        private ICommand displayEmployeeIdentityHistory;
        private ICommand uploadImageCommand;
        private ICommand downloadImageCommand;
        private ICommand removeImageCommand;
        private EmployeeAddress employeeAddress;
        private EmployeeFinance employeeFinance;
        private EmployeeIdent employeeIdentity;
        private EmployeePosition employeePosition;
        private EmployeeInsurance employeeInsurance;
        private DelegateCommand addSkillCommand;
        private DelegateCommand updateSkillCommand;
        private DelegateCommand deleteSkillCommand;
        private DelegateCommand setTodayCommand;
        private DelegateCommand setWeekViewCommand;
        /// <summary>
        /// Filled only for an existing employee and stays null for a new one, which
        /// FillWorkTimeAppointmentCollection checks before reading it.
        /// </summary>
        private ObservableCollection<EmployeeBookingDetail> employeeBookingDetail;

        #region Properties

        /// <summary>
        /// Changing the selection re-evaluates the update and delete commands, whose CanExecute
        /// reads this property. Delete also requires the leasing to have no InvoiceDate.
        /// </summary>
        public EmployeeLeasing SelectedLeasing
        {
            get { return selectedLeasing; }
            set
            {
                if (Equals(selectedLeasing, value))
                {
                    return;
                }
                SetProperty(ref selectedLeasing, value);
                UpdateLeasingCommand.RaiseCanExecuteChanged();
                DeleteLeasingCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<ServiceForCompany> ServicesForCompany
        {
            get { return serviceForCompany; }
            set
            {
                if (Equals(serviceForCompany, value))
                    return;
                serviceForCompany = value;
                OnPropertyChanged("ServicesForCompany");
            }
        }

        public ObservableCollection<Position> Positions
        {
            get { return positions; }
            set
            {
                if (Equals(positions, value))
                    return;
                positions = value;
                OnPropertyChanged("Positions");
            }
        }

        public ObservableCollection<WorkTimeAppointment> WorkTimeAppointment
        {
            get { return workTimeAppointment; }
            set
            {
                if (Equals(workTimeAppointment, value))
                {
                    return;
                }
                workTimeAppointment = value;
                OnPropertyChanged("WorkTimeAppointment");
            }
        }

        public ObservableCollection<WorkTime> WorkTime
        {
            get { return workTime; }
            set
            {
                if (Equals(workTime, value))
                {
                    return;
                }
                workTime = value;
                OnPropertyChanged("WorkTime");
            }
        }

        public ObservableCollection<Category> Categories
        {
            get { return categories; }
            set
            {
                if (Equals(categories, value))
                {
                    return;
                }
                categories = value;
                OnPropertyChanged("Categories");
            }
        }

        public WorkTimeAppointment CurrentWorkTime
        {
            get { return currentWorkTime; }
            set
            {
                if (Equals(currentWorkTime, value))
                {
                    return;
                }
                currentWorkTime = value;
                OnPropertyChanged("CurrentWorkTime");
            }
        }

        public string EmployeeIdentification
        {
            get { return employeeIdentification; }
            set
            {
                if (string.Equals(employeeIdentification, value))
                    return;
                employeeIdentification = value;
                OnPropertyChanged("EmployeeIdentification");
            }
        }

        public string DrivingCard
        {
            get { return drivingCard; }
            set
            {
                if (string.Equals(drivingCard, value))
                    return;
                drivingCard = value;
                OnPropertyChanged("DrivingCard");
            }
        }

        public string DrivingLicense
        {
            get { return drivingLicense; }
            set
            {
                if (string.Equals(drivingLicense, value))
                    return;
                drivingLicense = value;
                OnPropertyChanged("DrivingLicense");
            }
        }

        /// <summary>
        /// Image and HasImage are derived from Logo and DisplayLogo, so both are announced together
        /// with Logo itself.
        /// </summary>
        public Data.Models.Filecabinet Logo
        {
            get { return logo; }
            set
            {
                if (Equals(logo, value))
                    return;
                logo = value;
                OnPropertyChanged("Image");
                OnPropertyChanged("HasImage");
                OnPropertyChanged("Logo");
            }
        }

        public string NoImageText
        {
            get { return noImageText; }
            set
            {

                if (string.Equals(noImageText, value))
                    return;
                noImageText = value;
                OnPropertyChanged("NoImageText");
            }
        }

        /// <summary>
        /// Announces the same derived properties as Logo, because hiding the logo makes Image null
        /// and HasImage false.
        /// </summary>
        public bool DisplayLogo
        {
            get { return displayLogo; }
            set
            {
                if (displayLogo == value)
                    return;
                displayLogo = value;
                OnPropertyChanged("Image");
                OnPropertyChanged("HasImage");
                OnPropertyChanged("DisplayLogo");
            }
        }

        public Currency Currency
        {
            get { return currency; }
            set
            {
                if (Equals(currency, value))
                    return;
                currency = value;
                OnPropertyChanged("Currency");
            }
        }

        public ObservableCollection<EmployeeLeasing> Leasings
        {
            get { return leasings; }
            set
            {
                if (Equals(leasings, value))
                    return;
                leasings = value;
                OnPropertyChanged("Leasings");
            }
        }

        /// <summary>
        /// Setting the current date also moves the displayed date to the same value and switches
        /// the display to month view, so choosing today shows the month that contains it.
        /// </summary>
        public DateTime CurrentDate
        {
            get
            {
                return currentDate;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(currentDate, value))
                {
                    return;
                }

                currentDate = DisplayDate = value;
                OnPropertyChanged("CurrentDate");
                DisplayMode = DisplayMode.MonthView;

                OnPropertyChanged(() => CurrentDate);
            }
        }

        public DateTime DisplayDate
        {
            get
            {
                return displayDate;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(displayDate, value))
                {
                    return;
                }

                displayDate = value;
                OnPropertyChanged("DisplayDate");

                OnPropertyChanged(() => DisplayDate);
            }
        }

        public DisplayMode DisplayMode
        {
            get
            {
                return displayMode;
            }
            set
            {
                if (displayMode == value)
                {
                    return;
                }
                displayMode = value;
                OnPropertyChanged("DisplayMode");

                OnPropertyChanged(() => DisplayMode);
            }
        }

        /// <summary>
        /// Raising CanExecuteChanged after the change lets the week-view button disable itself once
        /// index 1 is active.
        /// </summary>
        public int ActiveViewDefinitionIndex
        {
            get { return activeViewDefinitionIndex; }
            set
            {
                if (activeViewDefinitionIndex == value)
                {
                    return;
                }
                SetProperty(ref activeViewDefinitionIndex, value);
                SetWeekViewCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<SkillLink> SkillLinks
        {
            get { return skillLinks; }
            set
            {
                if (Equals(skillLinks, value))
                    return;
                skillLinks = value;
                OnPropertyChanged("SkillLinks");
            }
        }

        /// <summary>
        /// The selection drives the update and delete skill commands, both of which require a
        /// non-null selection.
        /// </summary>
        public SkillLink SelectedSkill
        {
            get { return selectedSkillDetail; }
            set
            {
                if (Equals(selectedSkillDetail, value))
                    return;
                SetProperty(ref selectedSkillDetail, value);
                UpdateSkillCommand.RaiseCanExecuteChanged();
                DeleteSkillCommand.RaiseCanExecuteChanged();
                
            }
        }

        #endregion Properties

        #region HelperProperties

        /// <summary>
        /// Returns the logo bytes only when a logo exists and is shown. For example, after
        /// OnRemoveImageCommand sets DisplayLogo to false this yields null, even though
        /// Logo.FileContent is unchanged.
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

        /// <summary>
        /// True exactly when Image returns bytes, so it follows both Logo and DisplayLogo.
        /// </summary>
        public bool HasImage
        {
            get { return Image != null; }
        }

        /// <summary>
        /// Writes straight through to EditObject, so the entity is already changed when SetProperty
        /// runs. The local oldValue exists only to be passed to SetProperty.
        /// </summary>
        public DateTime? BirthDate
        {
            get { return EditObject.BirthDate; }
            set
            {
                if (Equals(BirthDate, value))
                    return;
                DateTime? oldValue = EditObject.BirthDate;
                EditObject.BirthDate = value;
                SetProperty(ref oldValue, value);
            }
        }

        /// <summary>
        /// Reads and writes the current EmployeeIdent record. InitModel always assigns
        /// EmployeeIdentity, either loaded or new, before the form binds to this.
        /// </summary>
        public string DrivingLicenseNo
        {
            get { return EmployeeIdentity.DrivingLicenseNo; }
            set
            {
                if (string.Equals(DrivingLicenseNo, value))
                    return;
                string oldValue = EmployeeIdentity.DrivingLicenseNo;
                EmployeeIdentity.DrivingLicenseNo = value;
                SetProperty(ref oldValue, value);
            }
        }

        public string DrivingLicenseIssuer
        {
            get { return EmployeeIdentity.DrivingLicenseIssuer; }
            set
            {
                if (string.Equals(DrivingLicenseIssuer, value))
                    return;
                string oldValue = EmployeeIdentity.DrivingLicenseIssuer;
                EmployeeIdentity.DrivingLicenseIssuer = value;
                SetProperty(ref oldValue, value);
            }
        }

        public string DrivingCardNo
        {
            get { return EmployeeIdentity.DrivingCardNo; }
            set
            {
                if (string.Equals(DrivingCardNo, value))
                    return;
                string oldValue = EmployeeIdentity.DrivingCardNo;
                EmployeeIdentity.DrivingCardNo = value;
                SetProperty(ref oldValue, value);
            }
        }

        public DateTime? DrivingCardValidTo
        {
            get { return EmployeeIdentity.DrivingCardValidTo; }
            set
            {
                if (Equals(DrivingCardValidTo, value))
                    return;
                DateTime? oldValue = EmployeeIdentity.DrivingCardValidTo;
                EmployeeIdentity.DrivingCardValidTo = value;
                SetProperty(ref oldValue, value);
            }
        }

        /// <summary>
        /// Each read runs a query that loads countries into the context, favourites first and then
        /// by name. It returns the context's local view, which also holds any countries tracked
        /// earlier.
        /// </summary>
        public ObservableCollection<Country> Country
        {
            get
            {
                DbContext.Country.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name).Load();
                return DbContext.Country.Local;
            }
        }

        #endregion HelperProperties

        #region Commands

        public ICommand EditEmployeeAddress
        {
            get { return editEmployeeAddress; }
            set
            {
                if (Equals(editEmployeeAddress, value))
                    return;

                editEmployeeAddress = value;
                OnPropertyChanged("EditEmployeeAddress");
            }
        }

        public ICommand EditEmployeeFinance
        {
            get { return editEmployeeFinance; }
            set
            {
                if (Equals(editEmployeeFinance, value))
                    return;
                editEmployeeFinance = value;
                OnPropertyChanged("EditEmployeeFinance");
            }
        }

        public ICommand EditEmployeeIdentity
        {
            get { return editEmployeeIdentity; }
            set
            {
                if (Equals(editEmployeeIdentity, value))
                    return;
                editEmployeeIdentity = value;
                OnPropertyChanged("EditEmployeeIdentity");
            }
        }

        public ICommand EditEmployeeInsurance
        {
            get { return editEmployeeInsurance; }
            set
            {
                if (Equals(editEmployeeInsurance, value))
                    return;
                editEmployeeInsurance = value;
                OnPropertyChanged("EditEmployeeInsurance");
            }
        }

        public DelegateCommand AddLeasingCommand
        {
            get { return addLeasingCommand; }
            set
            {
                if (Equals(addLeasingCommand, value))
                    return;
                addLeasingCommand = value;
                OnPropertyChanged("AddLeasingCommand");
            }
        }

        public DelegateCommand UpdateLeasingCommand
        {
            get { return updateLeasingCommand; }
            set
            {
                if (Equals(updateLeasingCommand, value))
                    return;
                updateLeasingCommand = value;
                OnPropertyChanged("UpdateLeasingCommand");
            }
        }

        public DelegateCommand DeleteLeasingCommand
        {
            get { return deleteLeasingCommand; }
            set
            {
                if (Equals(deleteLeasingCommand, value))
                    return;
                deleteLeasingCommand = value;
                OnPropertyChanged("DeleteLeasingCommand");
            }
        }

        /// <summary>
        /// Setting this re-evaluates the identity history command, whose CanExecute returns this
        /// flag. The cast relies on the command being the DelegateCommand that InitModel creates.
        /// </summary>
        public bool EnableIdentityHistoryButton
        {
            get { return enableIdentityHistoryButton; }
            set
            {
                if (enableIdentityHistoryButton == value)
                    return;
                enableIdentityHistoryButton = value;
                OnPropertyChanged("EnableIdentityHistoryButton");
                ((DelegateCommand) DisplayEmployeeIdentityHistory).RaiseCanExecuteChanged();
            }
        }

        public bool EnableContactHistoryButton
        {
            get { return enableContactHistoryButton; }
            set
            {
                if (enableContactHistoryButton == value)
                    return;
                enableContactHistoryButton = value;
                OnPropertyChanged("EnableContactHistoryButton");
                ((DelegateCommand)DisplayEmployeeContactHistory).RaiseCanExecuteChanged();
            }
        }

        public bool EnableFinanceHistoryButton
        {
            get { return enableFinanceHistoryButton; }
            set
            {
                if (enableFinanceHistoryButton == value)
                    return;
                enableFinanceHistoryButton = value;
                OnPropertyChanged("EnableFinanceHistoryButton");
                ((DelegateCommand)DisplayEmployeeFinanceHistory).RaiseCanExecuteChanged();
            }
        }

        public bool EnableInsuranceHistoryButton
        {
            get { return enableInsuranceHistoryButton; }
            set
            {
                if (enableInsuranceHistoryButton == value)
                    return;
                enableInsuranceHistoryButton = value;
                OnPropertyChanged("EnableInsuranceHistoryButton");
                ((DelegateCommand) DisplayEmployeeInsuranceHistory).RaiseCanExecuteChanged();
            }
        }

        public ICommand DisplayEmployeeContactHistory
        {
            get { return displayEmployeeContactHistory; }
            set
            {
                if (Equals(displayEmployeeContactHistory, value))
                    return;
                displayEmployeeContactHistory = value;
                OnPropertyChanged("DisplayEmployeeContactHistory");
            }
        }

        public ICommand DisplayEmployeeFinanceHistory
        {
            get { return displayEmployeeFinanceHistory; }
            set
            {
                if (Equals(displayEmployeeFinanceHistory, value))
                    return;
                displayEmployeeFinanceHistory = value;
                OnPropertyChanged("DisplayEmployeeFinanceHistory");
            }
        }

        public ICommand DisplayEmployeeInsuranceHistory
        {
            get { return displayEmployeeInsuranceHistory; }
            set
            {
                if (Equals(displayEmployeeInsuranceHistory, value))
                    return;
                displayEmployeeInsuranceHistory = value;
                OnPropertyChanged("DisplayEmployeeInsuranceHistory");
            }
        }

        public ICommand DisplayEmployeeIdentityHistory
        {
            get { return displayEmployeeIdentityHistory; }
            set
            {
                if (Equals(displayEmployeeIdentityHistory, value))
                    return;
                displayEmployeeIdentityHistory = value;
                OnPropertyChanged("DisplayEmployeeIdentityHistory");
            }
        }

        public ICommand UploadImageCommand
        {
            get { return uploadImageCommand; }
            set
            {
                if (Equals(uploadImageCommand, value))
                    return;
                uploadImageCommand = value;
                OnPropertyChanged("UploadImageCommand");
            }
        }

        public ICommand DownloadImageCommand
        {
            get { return downloadImageCommand; }
            set
            {
                if (Equals(downloadImageCommand, value))
                    return;
                downloadImageCommand = value;
                OnPropertyChanged("DownloadImageCommand");
            }
        }

        public ICommand RemoveImageCommand
        {
            get { return removeImageCommand; }
            set
            {
                if (Equals(removeImageCommand, value))
                    return;
                removeImageCommand = value;
                OnPropertyChanged("RemoveImageCommand");
            }
        }

        public EmployeeAddress EmployeeAddress
        {
            get { return employeeAddress; }
            set
            {
                if (Equals(employeeAddress, value))
                    return;
                employeeAddress = value;
                OnPropertyChanged("EmployeeAddress");
            }
        }

        public EmployeeFinance EmployeeFinance
        {
            get { return employeeFinance; }
            set
            {
                if (Equals(employeeFinance, value))
                    return;
                employeeFinance = value;
                OnPropertyChanged("EmployeeFinance");
            }
        }

        public EmployeeIdent EmployeeIdentity
        {
            get { return employeeIdentity; }
            set
            {
                // The four driving properties read through this record, so they are announced as
                // well whenever the record is replaced.
                if (Equals(employeeIdentity, value))
                    return;
                employeeIdentity = value;
                OnPropertyChanged("DrivingLicenseNo");
                OnPropertyChanged("DrivingLicenseIssuer");
                OnPropertyChanged("DrivingCardNo");
                OnPropertyChanged("DrivingCardValidTo");
                OnPropertyChanged("EmployeeIdentity");
            }
        }

        public EmployeePosition EmployeePosition
        {
            get { return employeePosition; }
            set
            {
                if (Equals(employeePosition, value))
                    return;
                employeePosition = value;
                OnPropertyChanged("EmployeePosition");
            }
        }

        public EmployeeInsurance EmployeeInsurance
        {
            get { return employeeInsurance; }
            set
            {
                if (Equals(employeeInsurance, value))
                    return;
                employeeInsurance = value;
                OnPropertyChanged("EmployeeInsurance");
            }
        }

        public DelegateCommand AddSkillCommand
        {
            get { return addSkillCommand; }
            set
            {
                if (Equals(addSkillCommand, value))
                    return;
                addSkillCommand = value;
                OnPropertyChanged("AddSkillCommand");
            }
        }

        public DelegateCommand UpdateSkillCommand
        {
            get { return updateSkillCommand; }
            set
            {
                if (Equals(updateSkillCommand, value))
                    return;
                updateSkillCommand = value;
                OnPropertyChanged("UpdateSkillCommand");
            }
        }

        public DelegateCommand DeleteSkillCommand
        {
            get { return deleteSkillCommand; }
            set
            {
                if (Equals(deleteSkillCommand, value))
                    return;
                deleteSkillCommand = value;
                OnPropertyChanged("DeleteSkillCommand");
            }
        }

        public DelegateCommand SetTodayCommand
        {
            get { return setTodayCommand; }
            set
            {
                if (Equals(setTodayCommand, value))
                {
                    return;
                }
                setTodayCommand = value;
                OnPropertyChanged("SetTodayCommand");
            }
        }

        public DelegateCommand SetWeekViewCommand
        {
            get { return setWeekViewCommand; }
            set
            {
                if (Equals(setWeekViewCommand, value))
                    return;
                setWeekViewCommand = value;
                OnPropertyChanged("SetWeekViewCommand");
            }
        }

        public ObservableCollection<EmployeeBookingDetail> EmployeeBookingDetail
        {
            get { return employeeBookingDetail; }
            set
            {
                if (Equals(employeeBookingDetail, value))
                    return;
                employeeBookingDetail = value;
                OnPropertyChanged("EmployeeBookingDetail");
            }
        }

        #endregion Commands

        public override void InitModel()
        {
            SetHeaderTexts();
            // Commands are created before any property below is set. The Enable*HistoryButton
            // setters cast these commands and raise CanExecuteChanged on them, and InitWorkTime
            // sets ActiveViewDefinitionIndex, whose setter touches SetWeekViewCommand.
            AddLeasingCommand = new DelegateCommand(OnAddLeasingCommand);
            UpdateLeasingCommand = new DelegateCommand(OnUpdateLeasingCommand, () => SelectedLeasing != null);
            // A leasing can be deleted only while it has no InvoiceDate.
            DeleteLeasingCommand = new DelegateCommand(OnDeleteLeasingCommand, () => SelectedLeasing != null && !SelectedLeasing.InvoiceDate.HasValue);
            AddSkillCommand = new DelegateCommand(OnAddSkillCommand);
            UpdateSkillCommand = new DelegateCommand(OnUpdateSkillCommand, () => SelectedSkill != null);
            DeleteSkillCommand = new DelegateCommand(OnDeleteSkillCommand, () => SelectedSkill != null);
            EditEmployeeAddress = new DelegateCommand(OnEditEmployeeAddress);
            EditEmployeeFinance = new DelegateCommand(OnEditEmployeeFinance);
            EditEmployeeIdentity = new DelegateCommand(OnEditEmployeeIdentity);
            EditEmployeeInsurance = new DelegateCommand(OnEditEmployeeInsurance);
            DisplayEmployeeContactHistory = new DelegateCommand(OnDisplayEmployeeContactHistory, () => EnableContactHistoryButton);
            DisplayEmployeeFinanceHistory = new DelegateCommand(OnDisplayEmployeeFinanceHistory, () => EnableFinanceHistoryButton);
            DisplayEmployeeInsuranceHistory = new DelegateCommand(OnDisplayEmployeeInsuranceHistory, () => EnableInsuranceHistoryButton);
            DisplayEmployeeIdentityHistory = new DelegateCommand(OnDisplayEmployeeIdentityHistory, () => EnableIdentityHistoryButton);
            UploadImageCommand = new DelegateCommand(OnUploadImageCommand);
            DownloadImageCommand = new DelegateCommand(OnDownloadImageCommand);
            RemoveImageCommand = new DelegateCommand(OnRemoveImageCommand);
            SetWeekViewCommand = new DelegateCommand(SetWeekViewCommandExecuted, SetWeekViewCommandCanExecute);
            SetTodayCommand = new DelegateCommand(SetTodayCommandExecuted);

            // A new employee starts with empty service and leasing lists. EmployeeBookingDetail
            // and SkillLinks stay null for it.
            if (DataAction == DataAction.New)
            {
                EditObject = new Data.Models.Employee();
                ServicesForCompany = new ObservableCollection<ServiceForCompany>();
                Leasings = new ObservableCollection<EmployeeLeasing>();
            }
            else
            {
                // Single throws if the id is missing. Bookings and leasings for the employee are
                // loaded into the context first, so that their Local views, copied into new
                // collections, contain them.
                EditObject = DbContext.Employee.Single(x => x.Id == EditObjectId);
                ServicesForCompany = new ObservableCollection<ServiceForCompany>(ServiceForCompany.GetServices(DbContext, 0, EditObjectId));
                DbContext.EmployeeBookingDetails.Where(x => x.EmployeeId == EditObjectId).Load();
                DbContext.EmployeeLeasing.Where(x => x.EmployeeId == EditObjectId).Load();
                EmployeeBookingDetail = new ObservableCollection<EmployeeBookingDetail>(DbContext.EmployeeBookingDetails.Local);
                Leasings = new ObservableCollection<EmployeeLeasing>(DbContext.EmployeeLeasing.Local);
            }
            // The GUID identifies this employee in the file-cabinet link rows, so it is assigned
            // before LoadLogo and StoreLogo use it.
            if (!EditObject.ResourceGuid.HasValue)
            {
                EditObject.ResourceGuid = Guid.NewGuid();
            }
            // The currency shown is the master company's, taken from the context.
            Currency = DbContext.GetMasterCompanyCurrency();
            // Picks the record with the latest FromDate for this employee, after materialising the
            // whole EmployeeFinance set and filtering it in memory. With no record, a fresh one
            // dated today is used, so EmployeeFinance is never null afterwards. The same pattern
            // follows for identity, address, position and insurance.
            var edittedEmployeeFinance = DbContext.EmployeeFinance.ToList().Where(x => x.EmployeeId == EditObject.Id).OrderByDescending(x => x.FromDate).FirstOrDefault();
            if (edittedEmployeeFinance == null)
            {
                edittedEmployeeFinance = new EmployeeFinance {FromDate = DateTime.Today};
            }
            EmployeeFinance = edittedEmployeeFinance;
            var edittedEmployeeIdentity = DbContext.EmployeeIdent.ToList().Where(x => x.EmployeeId == EditObject.Id).OrderByDescending(x => x.FromDate).FirstOrDefault();
            if (edittedEmployeeIdentity == null)
            {
                edittedEmployeeIdentity = new EmployeeIdent {FromDate = DateTime.Today};
            }
            EmployeeIdentity = edittedEmployeeIdentity;
            var edittedEmployeeAddress = DbContext.EmployeeAddress.ToList().Where(x => x.EmployeeId == EditObject.Id).OrderByDescending(x => x.FromDate).FirstOrDefault();
            if (edittedEmployeeAddress == null)
            {
                // A new address gets a placeholder name so it starts with a value. CreateNewDb,
                // and UpdateDb when it records a position change, overwrite it with FirstLastName.
                edittedEmployeeAddress = new EmployeeAddress {FromDate = DateTime.Today, Name = "N/A"};
            }
            EmployeeAddress = edittedEmployeeAddress;
            // For a new employee, the address name is built from first and last name when a name
            // is already present; for example, A and B give "A B".
            if (DataAction == DataAction.New)
            {
                if (!string.IsNullOrWhiteSpace(EditObject.FirstName) || !string.IsNullOrWhiteSpace(EditObject.FirstName))
                {
                    EmployeeAddress.Name = string.Format("{0} {1}", EditObject.FirstName, EditObject.LastName);
                }
            }
            var edittedEmployeePosition = DbContext.EmployeePosition.ToList().Where(x => x.EmployeeId == EditObject.Id).OrderByDescending(x => x.FromDate).FirstOrDefault();
            if (edittedEmployeePosition == null)
            {
                edittedEmployeePosition = new EmployeePosition {FromDate = DateTime.Today};
            }
            EmployeePosition = edittedEmployeePosition;
            var edittedEmployeeInsurance = DbContext.EmployeeInsurance.ToList().Where(x => x.EmployeeId == EditObject.Id).OrderByDescending(x => x.FromDate).FirstOrDefault();
            if (edittedEmployeeInsurance == null)
            {
                edittedEmployeeInsurance = new EmployeeInsurance {FromDate = DateTime.Today};
            }
            EmployeeInsurance = edittedEmployeeInsurance;
            // Skills are loaded only for a saved employee, and each Skill and its Type are
            // included in the same query.
            if (EditObject.Id > 0)
            {
                DbContext.SkillLink.Include(x => x.Skill).Include(x => x.Skill.Type).Where(x => x.EmployeeId == EditObject.Id).Load();
                SkillLinks = DbContext.SkillLink.Local;
            }
            // A loaded record has a non-zero EmployeeId while a fresh default has 0, so each
            // history button is enabled only when a stored record exists. A new employee therefore
            // gets all four buttons disabled.
            EnableContactHistoryButton = EmployeeAddress.EmployeeId != 0;
            EnableFinanceHistoryButton = EmployeeFinance.EmployeeId != 0;
            EnableInsuranceHistoryButton = EmployeeInsurance.EmployeeId != 0;
            EnableIdentityHistoryButton = EmployeeIdentity.EmployeeId != 0;

            // Work time is set up after the dated records. LoadLogo runs last because it needs the
            // ResourceGuid assigned above.
            InitWorkTime();

            DbContext.Position.Load();
            Positions = DbContext.Position.Local;
            LoadLogo();
        }

        /// <summary>
        /// Reads Country, which queries the database, and Positions, which InitModel fills, so this
        /// must run after InitModel.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!Country.Any())
            {
                NotificationMessages.Add(countriesRequiredNotificationMessage);
            }
            if (!Positions.Any())
            {
                NotificationMessages.Add(positionsRequiredNotificationMessage);
            }
        }

        public override void SaveChanges()
        {
            // Logo rows are added or removed before the branch and the base save, so they are
            // persisted in the same base.SaveChanges call.
            StoreLogo();

            switch (DataAction)
            {
                case DataAction.New:
                    CreateNewDb();
                    break;

                case DataAction.Edit:
                    UpdateDb();
                    break;

                // Delete removes only the Employee entity; StoreLogo has already marked the logo
                // link and file for removal in this case.
                case DataAction.Delete:
                    DbContext.Employee.Remove(EditObject);
                    break;
            }
            DialogResult = true;
            base.SaveChanges();
            // For a newly created employee, index data is uploaded after the base save, when the
            // rights flag in the settings allows it.
            if (DataAction == DataAction.New && ApplicationSettings.HasDocuWareRights)
            {
                UploadIndexData(DocuwareFieldsType.Employee, EditObject, DbContext);
            }


        }

        public void SetTodayCommandExecuted()
        {
            CurrentDate = DateTime.Today;
        }

        /// <summary>
        /// Disabled while the week view (index 1) is active; the starting index of 2 leaves it
        /// enabled.
        /// </summary>
        public bool SetWeekViewCommandCanExecute()
        {
            return !(ActiveViewDefinitionIndex == 1);
        }

        /// <summary>
        /// Looks for an editable appointment that overlaps the given one. Returns the first
        /// overlapping appointment or occurrence, or null when none overlaps. Read-only booking
        /// appointments and the appointment itself are skipped.
        /// </summary>
        public IOccurrence CheckAppointmen(WorkTimeAppointment worktime)
        {
            List<WorkTimeAppointment> list;
            if (worktime.RecurrenceRule != null)
            {
                // A recurring appointment is expanded up to 30 years from today. The first
                // occurrence's start and the last occurrence's end bound the window in which the
                // other recurring appointments are expanded.
                var dateSpan = worktime.GetOccurrences(worktime.Start, DateTime.Today.AddYears(30));
                var startDate = dateSpan[0].Start;
                var endDate = dateSpan[dateSpan.Count - 1].End;
                list = WorkTimeAppointment.Where(p => (p.Start >= startDate || p.Start < endDate) && (!p.IsReadOnly && p != worktime)).ToList();
                // Each occurrence of the checked appointment is compared with every candidate.
                // Recurring candidates are compared by each of their occurrences in the window,
                // single ones directly.
                foreach (var d in dateSpan)
                {
                    foreach (var databaseAppointment in list)
                    {
                        if (databaseAppointment.RecurrenceRule != null)
                        {
                            foreach (var occurrence in databaseAppointment.GetOccurrences(startDate, endDate))
                            {
                                if (d.IntersectsWith(occurrence))
                                {
                                    return occurrence;
                                }
                            }
                        }
                        else
                        {
                            if (d.IntersectsWith(databaseAppointment))
                            {
                                return databaseAppointment;
                            }
                        }
                    }
                }
            }
            else
            {
                // For a single appointment, recurring candidates are expanded only within its own
                // start and end, and each resulting occurrence is tested against it.
                list = WorkTimeAppointment.Where(
                    p =>
                        (p.Start >= worktime.Start || p.Start < worktime.End) &&
                        (!p.IsReadOnly && p != worktime)).ToList();
                foreach (var databaseAppointment in list)
                {
                    if (databaseAppointment.RecurrenceRule != null)
                    {
                        foreach (var occurrence in databaseAppointment.GetOccurrences(worktime.Start, worktime.End))
                        {
                            if (worktime.IntersectsWith(occurrence))
                            {
                                return occurrence;
                            }
                        }
                    }
                    else
                    {
                        if (worktime.IntersectsWith(databaseAppointment))
                        {
                            return databaseAppointment;
                        }
                    }
                }
            }


            return null;
        }
        /// <summary>
        /// Builds one text from the employee, position and address validation errors. Employee and
        /// position errors share one General-Tab prefix and are joined with ", ". Address errors
        /// follow after a Contact-Tab prefix. For example, employee error A and address error C
        /// give the General prefix with A, two line breaks, then the Contact prefix with C.
        /// </summary>
        public override string GetNotificationErrorMessage()
        {
            DbEntityValidationResult employeeValidationResult = DbContext.Entry(EditObject).GetValidationResult();
            DbEntityValidationResult employeeAddressValidationResult = DbContext.Entry(EmployeeAddress).GetValidationResult();
            DbEntityValidationResult employeePositionValidationResult = DbContext.Entry(EmployeePosition).GetValidationResult();
            var sb = new StringBuilder();
            if (employeeValidationResult.ValidationErrors.Count > 0)
            {
                sb.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:General")).Append(" ");
                sb.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Tab")).Append(": ");
                sb.Append(BuildErrorText(employeeValidationResult.ValidationErrors));
            }

            if (employeePositionValidationResult.ValidationErrors.Count > 0)
            {
                // When the employee already produced text, position errors continue the same
                // General section after a comma instead of opening a new one.
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                else
                {
                    sb.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:General")).Append(" ");
                    sb.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Tab")).Append(": ");
                }
                sb.Append(BuildErrorText(employeePositionValidationResult.ValidationErrors));
            }

            if (employeeAddressValidationResult.ValidationErrors.Count > 0)
            {
                if (sb.Length > 0)
                {
                    // AppendLine with Environment.NewLine emits two line breaks, which leaves an
                    // empty line between the sections.
                    sb.AppendLine(Environment.NewLine);
                }
                sb.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Contact")).Append(" ");
                sb.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Tab")).Append(": ");
                sb.AppendLine(BuildErrorText(employeeAddressValidationResult.ValidationErrors));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Valid only if the employee, its address and its position all pass Entity Framework
        /// validation. Otherwise any earlier InvalidData alert is closed and replaced with the
        /// current error text.
        /// </summary>
        protected override bool IsModelValid()
        {
            DbEntityValidationResult employeeValidationResult = DbContext.Entry(EditObject).GetValidationResult();
            DbEntityValidationResult employeeAddressValidationResult = DbContext.Entry(EmployeeAddress).GetValidationResult();
            DbEntityValidationResult employeePositionValidationResult = DbContext.Entry(EmployeePosition).GetValidationResult();
            var isValid = employeeValidationResult.IsValid && employeeAddressValidationResult.IsValid && employeePositionValidationResult.IsValid;
            if (isValid)
            {
                return true;
            }
            else
            {
                string errorMessage = GetNotificationErrorMessage();
                NotificationService.CloseAlert("InvalidData");
                NotificationService.ShowNotification(errorMessage, "NotificationInvalidData", "InvalidData");
                return false;
            }
           
        }

        /// <summary>
        /// Looks up each error message as a resource key under WellaVo.Resources:Strings and joins
        /// the localized texts with ", ". For example, messages X and Y become localized X, then ",
        /// ", then localized Y. A null collection gives an empty string.
        /// </summary>
        private string BuildErrorText(ICollection<DbValidationError> errorCollection)
        {
            if (errorCollection == null)
            {
                return string.Empty;
            }
            var errorCollectionValue = new List<DbValidationError>(errorCollection);
            var sb = new StringBuilder();
            for (var index = 0; index < errorCollectionValue.Count; index++)
            {
                sb.Append(LocExtension.GetLocalizedValue<string>(string.Format("WellaVo.Resources:Strings:{0}", errorCollectionValue[index].ErrorMessage)));
                // The separator is skipped after the last entry, so a single error produces no
                // trailing comma.
                if (index < errorCollectionValue.Count - 1)
                {
                    sb.Append(", ");
                }
            }
            return sb.ToString();
        }

        #region Method Declaration

        /// <summary>
        /// History dialogs get the current record, DataAction.History, the shared DbContext and the
        /// employee id.
        /// </summary>
        private void OnDisplayEmployeeInsuranceHistory()
        {
            var formController = new FormController<EmployeeInsurance, EmployeeInsuranceForm>(EmployeeInsurance, DataAction.History, DbContext, EditObject.Id);
            formController.ShowDialog();
        }

        /// <summary>
        /// After the edit dialog closes, the history button is enabled when the context's local
        /// insurance set holds any record for this employee. Local also contains entities that are
        /// tracked but not yet saved.
        /// </summary>
        private void OnEditEmployeeInsurance()
        {
            var formController = new FormController<EmployeeInsurance, EmployeeInsuranceForm>(EmployeeInsurance, DataAction.Edit, DbContext, EditObject.Id);
            formController.ShowDialog();
            List<EmployeeInsurance> insurances = new List<EmployeeInsurance>(DbContext.EmployeeInsurance.Local.Where(x => x.EmployeeId == EditObject.Id));
            EnableInsuranceHistoryButton = insurances.Count() > 0;
        }

        private void OnDisplayEmployeeIdentityHistory()
        {
            var formController = new FormController<EmployeeIdent, EmployeeIdentityForm>(EmployeeIdentity, DataAction.History, DbContext, EditObject.Id);
            formController.ShowDialog();
        }

        private void OnEditEmployeeIdentity()
        {
            // Same flow as insurance: edit in a dialog, then enable the identity history button
            // when any local identity row belongs to this employee.
            var formController = new FormController<EmployeeIdent, EmployeeIdentityForm>(EmployeeIdentity, DataAction.Edit, DbContext, EditObject.Id);
            formController.ShowDialog();
            List<EmployeeIdent> identities = new List<EmployeeIdent>(DbContext.EmployeeIdent.Local.Where(x => x.EmployeeId == EditObject.Id));
            EnableIdentityHistoryButton = identities.Count() > 0;
        }

        private void OnEditEmployeeFinance()
        {
            // Same flow for finance records, driving the finance history button.
            var formController = new FormController<EmployeeFinance, EmployeeFinanceForm>(EmployeeFinance, DataAction.Edit, DbContext, EditObject.Id);
            formController.ShowDialog();
            List<EmployeeFinance> finances = new List<EmployeeFinance>(DbContext.EmployeeFinance.Local.Where(x => x.EmployeeId == EditObject.Id));
            EnableFinanceHistoryButton = finances.Count() > 0;
        }

        private void OnDisplayEmployeeFinanceHistory()
        {
            var formController = new FormController<EmployeeFinance, EmployeeFinanceForm>(EmployeeFinance, DataAction.History, DbContext, EditObject.Id);
            formController.ShowDialog();
        }

        private void OnDisplayEmployeeContactHistory()
        {
            var formController = new FormController<EmployeeAddress, EmployeeAddressForm>(EmployeeAddress, DataAction.History, DbContext, EditObject.Id);
            formController.ShowDialog();
        }

        private void OnEditEmployeeAddress()
        {
            // Same flow for addresses, driving the contact history button.
            var formController = new FormController<EmployeeAddress, EmployeeAddressForm>(EmployeeAddress, DataAction.Edit, DbContext, EditObject.Id);
            formController.ShowDialog();
            List<EmployeeAddress> addresses = new List<EmployeeAddress>(DbContext.EmployeeAddress.Local.Where(x => x.EmployeeId == EditObject.Id));
            EnableContactHistoryButton = addresses.Count() > 0;
        }

        /// <summary>
        /// Records a position change for an existing employee. Nothing happens when the position
        /// entry is unchanged or already starts today. Otherwise the entry is re-dated to start
        /// today with no end. When no stored position for this employee still has the original
        /// FromDate, the entry is added as a new row, and the employee's open row, if found, is
        /// closed yesterday. For example, on day D the old open row gets ThruDate D minus one.
        /// </summary>
        private void UpdateDb()
        {
            if (DbContext.Entry(EmployeePosition).State == EntityState.Unchanged || EmployeePosition.FromDate == DateTime.Today)
            {
                return;
            }
            // The original date is kept so that the existence check below can look for a stored
            // row with it.
            DateTime? originalFromDate = EmployeePosition.FromDate;
            EmployeePosition.FromDate = DateTime.Today;
            EmployeePosition.ThruDate = null;
            EmployeeAddress.Name = EditObject.FirstLastName;
            if (!DbContext.EmployeePosition.ToList().Exists(x => x.EmployeeId == EmployeePosition.EmployeeId && x.FromDate == originalFromDate))
            {
                DbContext.EmployeePosition.Add(EmployeePosition);
                // Find returns the first of this employee's rows that has no ThruDate, from the
                // materialised list.
                EmployeePosition employeePositionToClose = DbContext.EmployeePosition.ToList().Find(x => x.EmployeeId == EmployeePosition.EmployeeId && x.ThruDate == null);
                if (employeePositionToClose != null)
                {
                    employeePositionToClose.ThruDate = DateTime.Today.AddDays(-1);
                }
            }
        }

        /// <summary>
        /// Header texts are resolved from resources during initialisation, so they reflect the
        /// culture active at that time.
        /// </summary>
        private void SetHeaderTexts()
        {
            EmployeeIdentification = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Identification");
            DrivingLicense = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DrivingLicense");
            DrivingCard = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DrivingCard");
            NoImageText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoImageText");
        }

        /// <summary>
        /// Adds the new employee and wires each dated record to it through both the navigation
        /// property and the id. Only the position is explicitly added to its set here.
        /// </summary>
        private void CreateNewDb()
        {
            DbContext.Employee.Add(EditObject);
            int employeeId = EditObject.Id;
            EmployeeAddress.EmployeeId = employeeId;
            EmployeeAddress.Employee = EditObject;
            EmployeeAddress.Name = EditObject.FirstLastName;
            EmployeeFinance.EmployeeId = employeeId;
            EmployeeFinance.Employee = EditObject;
            EmployeeIdentity.EmployeeId = employeeId;
            EmployeeIdentity.Employee = EditObject;
            EmployeePosition.EmployeeId = employeeId;
            EmployeePosition.Employee = EditObject;
            EmployeeInsurance.EmployeeId = employeeId;
            EmployeeInsurance.Employee = EditObject;
            DbContext.EmployeePosition.Add(EmployeePosition);
        }

        #region Tab Display Logo

        /// <summary>
        /// Does nothing without a Logo. A shown logo with no link yet gets a new FilecabinetUsage
        /// keyed by the employee's ResourceGuid and table name, and both rows are added. On delete,
        /// or when the logo is hidden, an existing link and its file are removed. A shown logo that
        /// already has a link is not touched here, so in-place edits to the tracked Logo are
        /// written by the base save.
        /// </summary>
        private void StoreLogo()
        {
            if (Logo == null)
            {
                return;
            }

            if (DataAction != DataAction.Delete && fileCabinetUsage == null && DisplayLogo)
            {
                fileCabinetUsage = new FilecabinetUsage
                {
                    TableGuid = EditObject.ResourceGuid,
                    TableName = "Employee",
                    ResourceId = Logo.Id,
                    Resource = Logo
                };
                DbContext.FileCabinet.Add(Logo);
                DbContext.FilecabinetUsage.Add(fileCabinetUsage);
            }

            if (DataAction == DataAction.Delete || !DisplayLogo)
            {
                if (fileCabinetUsage != null)
                {
                    // The file is looked up by the link's ResourceId, so the stored row the link
                    // points to is the one removed.
                    var fileCabinet = DbContext.FileCabinet.Find(fileCabinetUsage.ResourceId);
                    DbContext.FilecabinetUsage.Remove(fileCabinetUsage);
                    DbContext.FileCabinet.Remove(fileCabinet);
                }
            }
        }

        /// <summary>
        /// Loads the link for this employee's ResourceGuid using a case-insensitive table-name
        /// match, then loads the file it points to. SingleOrDefault throws if more than one link
        /// matches. With no link, Logo and DisplayLogo keep their defaults.
        /// </summary>
        private void LoadLogo()
        {
            DbContext.FilecabinetUsage.Where(x => x.TableGuid == EditObject.ResourceGuid && string.Compare("Employee", x.TableName, true) == 0).Load();
            // The same filter is applied to Local after the load, to pick the tracked link entity.
            fileCabinetUsage = DbContext.FilecabinetUsage.Local.Where(x => x.TableGuid == EditObject.ResourceGuid && string.Compare("Employee", x.TableName, true) == 0).SingleOrDefault();
            if (fileCabinetUsage == null)
            {
                return;
            }

            DbContext.FileCabinet.Where(x => x.Id == fileCabinetUsage.ResourceId).Load();
            Logo = DbContext.FileCabinet.Local.Where(x => x.Id == fileCabinetUsage.ResourceId).SingleOrDefault();
            DisplayLogo = Logo != null;
        }

        /// <summary>
        /// Only hides the logo; the stored link and file are removed when StoreLogo runs during
        /// save.
        /// </summary>
        private void OnRemoveImageCommand()
        {
            DisplayLogo = false;
            OnPropertyChanged(() => Image);
        }

        /// <summary>
        /// Writes the shown logo's bytes to a file the user picks, offering the stored original
        /// name. Does nothing when no logo is shown or the dialog is cancelled.
        /// </summary>
        private void OnDownloadImageCommand()
        {
            if (Logo == null || !DisplayLogo)
            {
                return;
            }

            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog { FileName = Logo.OriginalFileName, OverwritePrompt = true, CreatePrompt = false };
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            using (Stream stream = dlg.OpenFile())
            {
                stream.Write(Logo.FileContent, 0, Logo.FileContent.Length);
            }
        }

        /// <summary>
        /// Reads the chosen image into the existing Logo or a new one, stores its file name, its
        /// bytes and a MIME type derived from the file name, then shows it.
        /// </summary>
        private void OnUploadImageCommand()
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog { Multiselect = false, Filter = @"Image Files(*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;)|*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;" };
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK && dlg.CheckFileExists)
            {
                return;
            }

            var mimeType = System.Web.MimeMapping.GetMimeMapping(dlg.FileName);
            if (Logo == null)
            {
                // A new Filecabinet is created only when none is loaded, so replacing an image
                // updates the tracked entity in place and keeps its link.
                Logo = new Data.Models.Filecabinet();
            }
            Logo.OriginalFileName = Path.GetFileName(dlg.FileName);
            Logo.FileContent = File.ReadAllBytes(dlg.FileName);
            Logo.MimeFileType = mimeType;
            DisplayLogo = true;

            OnPropertyChanged(() => Image);
            OnPropertyChanged(() => HasImage);
        }
        #endregion

        #region EmployeeWorkTimeTest

        /// <summary>
        /// Sets up the scheduler: the index 2 view, the current date, the employee's WorkTime rows
        /// with their status type, appointments parsed from them, and one category per custom
        /// work-time status.
        /// </summary>
        private void InitWorkTime()
        {
            ActiveViewDefinitionIndex = 2;
            CurrentDate = DateTime.Now;
            DbContext.WorkTime.Include(x => x.StatusType).Where(x => x.EmployeeId == EditObject.Id).Load();
            WorkTime = DbContext.WorkTime.Local;
            WorkTimeAppointment = new ObservableCollection<WorkTimeAppointment>();
            FillWorkTimeAppointmentCollection();
            // The handler is attached only after filling, so appointments imported from existing
            // rows are not added to WorkTime a second time.
            WorkTimeAppointment.CollectionChanged += WorkTimeAppointment_CollectionChanged;
            var typeOfCategory = CategoryEnums.GetCategory(CategoryTypeEnum.EmployeeWorkTimeStatusType);
            DbContext.CustomStatus.Where(x => x.TypeId == typeOfCategory.Id).Load();
            Categories = new ObservableCollection<Category>();
            foreach (var status in DbContext.CustomStatus.Local)
            {
                // Each status colour string is parsed with ColorConverter. The category name
                // carries the status id as text, and every category starts checked.
                var category = new Category
                {
                    CategoryBrush =
                        new SolidColorBrush((Color) ColorConverter.ConvertFromString(status.Colour)),
                    CategoryName = status.Id.ToString(),
                    DisplayName = status.Name,
                    IsChecked = true
                };
                Categories.Add(category);
            }
        }

        /// <summary>
        /// Mirrors calendar edits into WorkTime, which is the context's local WorkTime view. Added
        /// appointments get their WorkTime linked to this employee and added there, so Entity
        /// Framework inserts the rows on save. Removed appointments have their WorkTime removed, so
        /// the rows are deleted. Other actions, such as Replace or Reset, are ignored.
        /// </summary>
        private void WorkTimeAppointment_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (WorkTimeAppointment newItem in e.NewItems)
                    {
                        newItem.WorkTime.Employee = EditObject;
                        newItem.WorkTime.EmployeeId = EditObject.Id;
                        WorkTime.Add(newItem.WorkTime);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (WorkTimeAppointment oldItem in e.OldItems)
                    {
                        WorkTime.Remove(oldItem.WorkTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// Each WorkTime row's ICalFileContent is imported, and every resulting appointment keeps a
        /// reference to its row. Booking details, when loaded, add read-only appointments with no
        /// WorkTime link, which CheckAppointmen skips.
        /// </summary>
        private void FillWorkTimeAppointmentCollection()
        {
            var calendarImporter = new WorkTimeAppointmentCalendarImporter();

            foreach (var workTime in WorkTime)
            {
                foreach (WorkTimeAppointment appointment in calendarImporter.Import(new StringReader(workTime.ICalFileContent)))
                {
                    appointment.WorkTime = workTime;
                    WorkTimeAppointment.Add(appointment);
                }
            }
            if (EmployeeBookingDetail == null)
            {
                return;
            }
            foreach (var bookDetail in EmployeeBookingDetail)
            {
                foreach (
                WorkTimeAppointment appointment in calendarImporter.Import(new StringReader(bookDetail.ICalFileContent)))
            {
                appointment.IsReadOnly = true;
                WorkTimeAppointment.Add(appointment);
            }
        }
      }

        /// <summary>
        /// Switching to index 1 also disables this command, through the ActiveViewDefinitionIndex
        /// setter.
        /// </summary>
        private void SetWeekViewCommandExecuted()
        {
            ActiveViewDefinitionIndex = 1;
        }

        #endregion

        #region Tab Skills

        /// <summary>
        /// Opens the skill form in delete mode for the selected link. On confirmation the form
        /// returns the skill id, and the services generated from that skill are removed from the
        /// list.
        /// </summary>
        private void OnDeleteSkillCommand()
        {
            var formController = new FormController<SkillLink, EmployeeSkillForm>(SelectedSkill.Id, DataAction.Delete, DbContext, EditObject.Id, SelectedSkill?.SkillId);
            if (formController.ShowDialog())
            {
                // FormReturnValue is cast to int, so the form must return a boxed int whenever
                // ShowDialog reports success.
                int skillId = (int)formController.FormReturnValue;
                RemoveServicesForCompanyBySkillId(skillId);
            }
        }

        /// <summary>
        /// Edit removes the generated services of the returned skill and then regenerates them, so
        /// level and name changes appear in the list.
        /// </summary>
        private void OnUpdateSkillCommand()
        {
            var formController = new FormController<SkillLink, EmployeeSkillForm>(SelectedSkill.Id, DataAction.Edit, DbContext, EditObject.Id, SelectedSkill?.SkillId);
            if (formController.ShowDialog())
            {
                int skillId = (int)formController.FormReturnValue;
                RemoveServicesForCompanyBySkillId(skillId);
                AddServicesForCompanyBy(skillId);
            }
        }

        private void OnAddSkillCommand()
        {
            var formController = new FormController<SkillLink, EmployeeSkillForm>(0, DataAction.New, DbContext, EditObject.Id, 0);
            if (formController.ShowDialog())
            {
                // The list is rebuilt from the context's local links for this employee, so the
                // link the form added shows up.
                SkillLinks = new ObservableCollection<SkillLink>(DbContext.SkillLink.Local.Where(x => x.EmployeeId == EditObjectId));
                int skillId = (int)formController.FormReturnValue;
                AddServicesForCompanyBy(skillId);
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries not yet visited. Only entries
        /// with CanEdit 0 and the given SkillId are removed. For example, with entries (skill 3,
        /// CanEdit 0) and (skill 3, CanEdit 1), skill id 3 removes only the first.
        /// </summary>
        public void RemoveServicesForCompanyBySkillId(int skillId)
        {
            for (var i = ServicesForCompany.Count - 1; i >= 0; i--)
            {
                if (ServicesForCompany[i].CanEdit == 0)
                {
                    if (ServicesForCompany[i].SkillId == skillId)
                    {
                        ServicesForCompany.RemoveAt(i);
                    }
                }
            }
            OnPropertyChanged(() => ServicesForCompany);
        }

        /// <summary>
        /// For every item that is tied to the skill by a SkillLink and has no CompanyServiceLink,
        /// adds a generated service row. Each row has CanEdit 0, CompanyServiceId -1, and buy and
        /// sell prices from database scalar functions for that item. SingleOrDefault throws when
        /// several links share the same skill and item.
        /// </summary>
        public void AddServicesForCompanyBy(int skillId)
        {
            foreach (var item in DbContext.Item.ToList())
            {
                // One link query runs per item. Each match adds an existence check and two price
                // queries.
                var skillLink = DbContext.SkillLink.Where(x => x.SkillId == skillId && x.ItemId == item.Id).SingleOrDefault();
                if (skillLink != null)
                {
                    if (!DbContext.CompanyServiceLink.Any(x => x.ItemId == item.Id))
                    {
                        var newServiceForCompany = new ServiceForCompany
                        {
                            ItemId = item.Id,
                            Code = item.Code,
                            CanEdit = 0,
                            Name = item.Name,
                            Level = skillLink.Level,
                            SkillId = skillLink.SkillId,
                            SkillName = skillLink.Skill.Name,
                            CompanyServiceId = -1,
                            BuyPrice = DbContext.Database.SqlQuery<decimal?>("select dbo.GetCurrentItemBuyPrice(@p0)", item.Id).SingleOrDefault(),
                            SellPrice = DbContext.Database.SqlQuery<decimal?>("select dbo.GetCurrentItemSellPrice(@p0)", item.Id).SingleOrDefault()
                        };
                        ServicesForCompany.Add(newServiceForCompany);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Creates a leasing for this employee that runs one day from now and shows it in the
        /// leasing form. The leasing is added to the context, and Leasings rebuilt, only when the
        /// dialog returns true. The previous selection is restored afterwards, because rebuilding
        /// replaces the bound collection.
        /// </summary>
        public void OnAddLeasingCommand()
        {
            var oldEmployeeLeasing = SelectedLeasing;
            var leasing = new EmployeeLeasing()
            {
                FromDate = DateTime.Now,
                ThruDate = DateTime.Now.AddDays(1),
                Employee = EditObject,
                EmployeeId = EditObject.Id,
                EmployeeLeasingLine = new ObservableCollection<EmployeeLeasingLine>()
            };
            var formController = new FormController<EmployeeLeasing, EmployeeLeasingForm>(leasing, DataAction.New, DbContext);
            var showDialog = formController.ShowDialog();
            if (showDialog == true)
            {
                DbContext.EmployeeLeasing.Add(leasing);
                Leasings = new ObservableCollection<EmployeeLeasing>(DbContext.EmployeeLeasing.Local);
            }
                if (oldEmployeeLeasing != null)
                {
                    SelectedLeasing = oldEmployeeLeasing;
                }
            }

        public void OnUpdateLeasingCommand()
        {
            // The id is kept before the dialog so the same leasing can be reselected in the
            // rebuilt list. Leasings with an id of 0 or less are not reselected.
            var id = SelectedLeasing.Id;
            var formController = new FormController<EmployeeLeasing, EmployeeLeasingForm>(SelectedLeasing, DataAction.Edit, DbContext);
            var showDialog = formController.ShowDialog();
            if (showDialog == true)
            {
                Leasings = new ObservableCollection<EmployeeLeasing>(DbContext.EmployeeLeasing.Local);
            }
            if (id > 0)
            {
                SelectedLeasing = Leasings.SingleOrDefault(x => x.Id == id);
            }
            }

        /// <summary>
        /// Removes the selected leasing from the context only when the delete form returns true,
        /// then rebuilds Leasings from the local set, which no longer contains it.
        /// </summary>
        public void OnDeleteLeasingCommand()
        {
            var oldSelectedLeasing = SelectedLeasing;
            var formController = new FormController<EmployeeLeasing, EmployeeLeasingForm>(SelectedLeasing, DataAction.Delete, DbContext);
            var showDialog = formController.ShowDialog();
            {
                if (showDialog == true)
                {
                    DbContext.EmployeeLeasing.Remove(oldSelectedLeasing);
                    Leasings = new ObservableCollection<EmployeeLeasing>(DbContext.EmployeeLeasing.Local);
                }
            }
        }
        #endregion
    }
}
