/*
 * Backs the vehicle editing form with one bindable object over a single shared DbContext.
 * InitModel builds the state in a fixed order: DataActionOperations picks or creates the vehicle,
 * sale and service rows, InitFinanceObject picks the newest finance row, and InitComponents fills
 * the lookup lists and loads sales, service data, telematics readings and media. Most commands
 * open a FormController dialog on the same context and then re-read that context's Local cache to
 * refresh the bound collections. Media edits stay in the context and in the imagesForUpload and
 * blobForDelete queues until SaveChanges. SaveChanges adds new rows, stamps the service counters,
 * versions the finance row, assigns a number-series code and runs the queued blob work before the
 * base save.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using Application = System.Windows.Application;

namespace WellaVo.Fleet
{
  /// <summary>
  /// Lets a view ask the form to drop its other media selections when a main image is clicked.
  /// </summary>
  public interface IClearSelectionVehicleMedia
    {
    /// <summary>
    /// Called with the main image the user interacted with. The implementation below ignores null
    /// and images that are already selected.
    /// </summary>
    void ClearSelection(VehicleMedia mainImage);
    }
  /// <summary>
  /// Abstract base for the vehicle form view models. It reports one IDataErrorInfo rule, that an
  /// owner is required, and it keeps several entities tracked by DbContext in step with each other.
  /// Much of its state only exists after InitModel has run.
  /// </summary>
  public abstract class VehicleFormViewModelBase : FormViewModelBase<Vehicle>, IDataErrorInfo, IClearSelectionVehicleMedia
  {
    #region fields
    /// <summary>
    /// These localized strings are read once, by field initializers, when the instance is
    /// constructed. A later language switch does not change them for an open form.
    /// </summary>
    protected string noModelsAvailableErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoModelsAvailableErrorMessage");
    protected string ownersRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OwnersRequiredNotificationMessage");
    protected string vehicleBrandsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:VehicleBrandsRequiredNotificationMessage");
    protected string theFieldIsRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TheFieldIsRequired");
    protected string start = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Start");
    protected string end = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:End");
    protected string commissionActivated = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CommissionActivated");
    protected string uploadImages = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UploadImages");
    /// <summary>
    /// The two service-interval options. Index 0 stands for hours and index 1 for kilometers in
    /// ReloadServiceAfter and OnServiceAfterSelectionChangedCommand. The match is by string
    /// equality, so entries in SelectedServiceAfter must be these exact strings.
    /// </summary>
    protected string[] serviceAfter = { "Hours", "Kilometers" };
    protected string noTelematicsDataAvailable = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoTelematicsDataAvailable");

    /// <summary>
    /// Backing fields for brand and model. CancelDetailChanges sets them to null directly, without
    /// raising change notifications.
    /// </summary>
    protected VehicleBrand vehicleBrand;
    protected VehicleModel vehicleModel;
    protected VehicleInsurance vehicleTplInsurance;
    protected VehicleInsurance vehicleCmrInsurance;
    protected VehicleInsurance vehicleCascoInsurance;
    /// <summary>
    /// Resolved in InitModel from VehicleInsuranceTypeEnum. LoadInsurances and the three insurance
    /// edit commands read their Id, so they must be set before any of those run.
    /// </summary>
    protected Category cmrInsuranceCategory;
    protected Category tplInsuranceCategory;
    protected Category cascoInsuranceCategory;
    protected bool enableVehicleFinanceHistoryButton;
    protected bool enableVehicleSettingsHistoryButton;
    protected Company owner;
    protected bool hasValidCmrPolicy;
    protected bool hasValidCascoPolicy;
    protected bool hasValidTplPolicy;
    /// <summary>
    /// Id of the trailer vehicle type, resolved in InitModel. IsTraler compares the vehicle's
    /// CategoryId against it.
    /// </summary>
    protected int trailerCategoryId;
    /// <summary>
    /// Snapshot of the finance currency ids taken by InitFinanceObject. UpdateFinance compares them
    /// with the owner's current company currency to decide whether a new finance period starts.
    /// </summary>
    protected int? oldFinanceDepositCyId;
    protected int? oldMonthlyPriceCurrencyId;
    protected int? oldPurchaseCurrencyId;
    /// <summary>
    /// Gross sale price as shown in the form. The stored net value lives in VehicleSale.Price, and
    /// the GrossSellPrice setter converts between the two.
    /// </summary>
    protected decimal grossSellPrice;
    protected bool enableFinancePanel;
    protected Category purchaseMethod;
    /// <summary>
    /// Vehicle code as loaded for an existing vehicle. SaveChanges compares it with the edited
    /// code, ignoring case, to decide whether a new number-series code is drawn.
    /// </summary>
    protected string originalNo;
    private string currentCode;
    /// <summary>
    /// Commission flag of the sale as it was at load. UpdateFinance clears the finance values only
    /// when the flag has turned on since then.
    /// </summary>
    private bool isCurrentCommision;
    /// <summary>
    /// Remaining time to the next service, cached by the VehicleNextServiceHours getter.
    /// SaveChanges stores its TotalHours, so the saved value is whatever that getter computed last.
    /// </summary>
    protected TimeSpan vehicleNextServiceHours;
    protected VehicleServiceLine selectedServiceLog;
    /// <summary>
    /// Telematics row found through the vehicle's number plate in InitService. It stays null when
    /// the vehicle has no plate link or no location data.
    /// </summary>
    protected LocationDataInfo telematicsData;
    protected int? currentVehicleKilometers;
    /// <summary>
    /// Remaining kilometers cached by the VehicleNextServiceKilometers getter. SaveChanges stores
    /// this value as NextServiceKilometers.
    /// </summary>
    protected int vehicleNextServiceKilometers;
    private bool settingsTabVisible;
    private bool isTrailer;

    private DelegateCommand uploadImageCommand;
    private DelegateCommand downloadImageCommand;
    private DelegateCommand removeImageCommand;
    private string formHeaderText;
    private string errorValidCmrPolicyText;
    private string errorValidCascoPolicyText;
    private string errorValidTplPolicyText;
    /// <summary>
    /// Starts as an empty instance so that Kw and HorsePower have an object to read before
    /// InitEquipment replaces or keeps it.
    /// </summary>
    private VehicleEquipment equipment = new VehicleEquipment();
    private string toolTipMessage;
    private string cmrPolicyText;
    private string cascoPolicyText;
    private string tplPolicyText;
    private VehicleFinance finance;
    private VehicleSetting setting;
    private ICommand updateFinanceCommand;
    private ICommand updateSettingsCommand;
    private ICommand updateTplInsuranceCommand;
    private ICommand updateCMRInsuranceCommand;
    private ICommand updateCascoInsuranceCommand;
    private ICommand displayVehicleFinanceHistory;
    private ICommand displayVehicleSettingsHistory;
    private ICommand startEndRentCommand;
    private Currency currency;
    private Currency depositCy;
    private Currency monthlyPriceCurrency;
    private Currency purchaseCurrency;
    private ObservableCollection<Company> owners;
    private ObservableCollection<TrailersWithoutLink> trailers;
    private Filecabinet logo;
    private string plateNumber;
    private ObservableCollection<VehicleType> vehicleTypeList;
    private ObservableCollection<Country> countries;
    private ObservableCollection<Company> compaies;
    private ObservableCollection<Category> vehicleConditionList;
    private ObservableCollection<Category> vehicleOwnerTypeList;
    private ObservableCollection<Category> interiorDecorationList;
    private ObservableCollection<Category> engineTypeList;
    private ObservableCollection<Category> fuelTypeList;
    private ObservableCollection<Category> transmissionTypeList;
    private ObservableCollection<Category> driveAxleTypeList;
    private ObservableCollection<VehicleEmissionClass> emmissionClassList;
    private ObservableCollection<object> eventList;
    private string noImageText;
    private VehicleSale vehicleSale;
    private bool isMouthlyPriceVisible;
    private bool displayLogo;
    private VehicleRent activeVehicleRent;
    private ObservableCollection<VehicleRent> vehicleRents;
    private string financeTabErrorMessage;
    private VehicleService vehicleService;
    private DelegateCommand serviceAfterSelectionChangedCommand;
    /// <summary>
    /// Starts empty. ReloadServiceAfter adds the options stored on VehicleService, and the view's
    /// selection edits this same collection.
    /// </summary>
    private ObservableCollection<string> selectedServiceAfter = new ObservableCollection<string>();
    private ObservableCollection<VehicleServiceLine> vehicleServiceLines;
    private ObservableCollection<VatRate> vatRates;
    private DelegateCommand addLogCommand;
    private DelegateCommand updateLogCommand;
    private VehicleServiceLine lastService;
    private bool useCommissionNumber;
    #endregion
    /// <summary>
    /// Wires every command to its handler and creates the upload and delete queues that the media
    /// commands fill and UploadDeleteFiles empties at save. UpdateLogCommand can run only while a
    /// service log line is selected. Both history commands follow their Enable flags, whose setters
    /// raise CanExecuteChanged.
    /// </summary>
    protected VehicleFormViewModelBase()
    {
      UploadImageCommand = new DelegateCommand(OnUploadImageCommand);
      imagesForUpload = new Dictionary<string, byte[]>();
      blobForDelete = new List<string>();

      DownloadVehicleMediaCommand = new DelegateCommand<VehicleMedia>(OnDownloadVehicleMediaCommand);
      DeleteVehicleMediaCommand = new DelegateCommand<VehicleMedia>(OnDeleteSelectedVehicleMediaCommand);
      MakeItMainVehicleMediaCommand = new DelegateCommand<VehicleMedia>(OnMakeItMainVehicleMediaCommand);
      MakeItExposeVehicleMediaCommand = new DelegateCommand<VehicleMedia>(OnMakeItExposeVehicleMediaCommand);
      UploadCommand = new DelegateCommand(OnUploadCommand);
      StartEndRentCommand = new DelegateCommand(OnStartEndRentCommandCommand);
      AddLogCommand = new DelegateCommand(OnAddLogCommand);
      // The can-execute check is re-evaluated because the SelectedServiceLog setter calls
      // RaiseCanExecuteChanged.
      UpdateLogCommand = new DelegateCommand(OnUpdateLogCommand, () => SelectedServiceLog != null);
      ServiceAfterSelectionChangedCommand = new DelegateCommand(OnServiceAfterSelectionChangedCommand);
      DeleteVideoCommand = new DelegateCommand(OnDeleteVideoCommand);
      MoveRightCommand = new DelegateCommand<VehicleMedia>(OnMoveRightCommand);
      MoveLeftCommand = new DelegateCommand<VehicleMedia>(OnMoveLeftCommand);


      UpdateFinanceCommand = new DelegateCommand(OnUpdateFinanceCommand);
      UpdateCMRInsuranceCommand = new DelegateCommand(OnCmrInsuranceEditCommand);
      UpdateCascoInsuranceCommand = new DelegateCommand(OnCascoInsuranceEditCommand);
      UpdateTplInsuranceCommand = new DelegateCommand(OnTplInsuranceEditCommand);
      // EnableVehicleFinanceHistoryButton's setter casts this command back to DelegateCommand to
      // raise CanExecuteChanged, so replacing it with another ICommand type would make that cast
      // throw.
      DisplayVehicleFinanceHistory = new DelegateCommand(OnDisplayVehicleFinanceHistory, () => EnableVehicleFinanceHistoryButton);
      StartEndRentCommand = new DelegateCommand(OnStartEndRentCommandCommand);
      DisplayVehicleSettingsHistory = new DelegateCommand(OnDisplayVehicleSettingsHistory, () => EnableVehicleSettingsHistoryButton);

      // These must exist before any selection is made, because the SelectedMediaData and
      // SelectedExposeMediaData setters clear them and add to them.
      SelectedMediaItems = new ObservableCollection<VehicleMedia>();
      SelectedExposeMediaItems = new ObservableCollection<VehicleMedia>();
    }

    #region properties

    /// <summary>
    /// Defaults to true in InitModel and is overridden only when the VehicleSettings.Visible setup
    /// row parses as a bool.
    /// </summary>
    public virtual bool SettingsTabVisible
    {
      get { return this.settingsTabVisible; }
      set
      {
        if (this.settingsTabVisible == value)
          return;

        this.settingsTabVisible = value;
        this.OnPropertyChanged(() => SettingsTabVisible);
      }
    }

    /// <summary>
    /// A plain flag for the view. IsTraler, by contrast, is derived from the vehicle's category.
    /// </summary>
    public virtual bool IsTrailer
    {
      get { return this.isTrailer; }
      set
      {
        if(this.isTrailer == value)
          return;

        this.isTrailer = value;
        this.OnPropertyChanged(() => IsTrailer);
      }
    }

    /// <summary>
    /// Reads through VehicleSale, so it has a value only after DataActionOperations has set a sale.
    /// The VehicleSale setter raises the change for it.
    /// </summary>
    public virtual bool SecretCircle
    {
      get => VehicleSale.SecretCircle;
    }

    /// <summary>
    /// Read through Equipment. The Equipment setter raises Kw and HorsePower because neither has
    /// its own setter.
    /// </summary>
    public virtual double? Kw
    {
      get => Equipment.Kw;
    }

    public virtual int? HorsePower
    {
      get => Equipment.Horsepower;
    }

    /// <summary>
    /// True when the vehicle's category is the trailer type resolved in InitModel. A change of
    /// CategoryId raises no notification for it.
    /// </summary>
    public virtual bool IsTraler
    {
      get { return EditObject.CategoryId == trailerCategoryId; }
    }

    public DelegateCommand UploadImageCommand
    {
      get { return this.uploadImageCommand; }
      set
      {
        if (object.Equals(this.uploadImageCommand, value))
          return;

        this.uploadImageCommand = value;
        this.OnPropertyChanged(() => UploadImageCommand);
      }
    }

    public DelegateCommand DownloadImageCommand
    {
      get { return this.downloadImageCommand; }
      set
      {
        if (object.Equals(this.downloadImageCommand, value))
          return;

        this.downloadImageCommand = value;
        this.OnPropertyChanged(() => DownloadImageCommand);
      }
    }

    public DelegateCommand RemoveImageCommand
    {
      get { return this.removeImageCommand; }
      set
      {
        if (object.Equals(this.removeImageCommand, value))
          return;

        this.removeImageCommand = value;
        this.OnPropertyChanged(() => RemoveImageCommand);
      }
    }

    public string FormHeaderText
    {
      get { return this.formHeaderText; }
      set
      {
        if (string.Equals(this.formHeaderText, value, StringComparison.Ordinal))
          return;

        this.formHeaderText = value;
        this.OnPropertyChanged(() => FormHeaderText);
      }
    }

    /// <summary>
    /// Set by CheckHasValidPolicy from the loaded CMR policy. The early return avoids a redundant
    /// SetProperty call.
    /// </summary>
    public virtual bool HasValidCmrPolicy
    {
      get => hasValidCmrPolicy;
      set
      {
        if (hasValidCmrPolicy == value)
          return;
        SetProperty(ref hasValidCmrPolicy, value, nameof(HasValidCmrPolicy));
      }
    }

    public virtual bool HasValidCascoPolicy
    {
      get => hasValidCascoPolicy;
      set
      {
        if (hasValidCascoPolicy == value)
          return;
        SetProperty(ref hasValidCascoPolicy, value, nameof(HasValidCascoPolicy));
      }
    }

    public virtual bool HasValidTplPolicy
    {
      get => hasValidTplPolicy;
      set
      {
        if (hasValidTplPolicy == value)
          return;
        SetProperty(ref hasValidTplPolicy, value, nameof(HasValidTplPolicy));
      }
    }

    public virtual string ErrorValidCmrPolicyText
    {
      get { return this.errorValidCmrPolicyText; }
      set
      {
        if (string.Equals(this.errorValidCmrPolicyText, value, StringComparison.Ordinal))
          return;

        errorValidCmrPolicyText = value;
        this.OnPropertyChanged(() => ErrorValidCmrPolicyText);
      }
    }

    public virtual string ErrorValidCascoPolicyText
    {
      get { return this.errorValidCascoPolicyText; }
      set
      {
        if (string.Equals(this.errorValidCascoPolicyText, value, StringComparison.Ordinal))
          return;

        errorValidCascoPolicyText = value;
        this.OnPropertyChanged(() => ErrorValidCascoPolicyText);
      }
    }

    public virtual string ErrorValidTplPolicyText
    {
      get { return this.errorValidTplPolicyText; }
      set
      {
        if (string.Equals(this.errorValidTplPolicyText, value, StringComparison.Ordinal))
          return;

        errorValidTplPolicyText = value;
        this.OnPropertyChanged(() => ErrorValidTplPolicyText);
      }
    }

    /// <summary>
    /// Replacing the equipment also raises Kw and HorsePower, because both read through this
    /// object.
    /// </summary>
    public virtual VehicleEquipment Equipment
    {
      get { return this.equipment; }
      set
      {
        if (object.Equals(this.equipment, value))
          return;

        this.equipment = value;
        this.OnPropertyChanged(() => Kw);
        this.OnPropertyChanged(() => HorsePower);
        this.OnPropertyChanged(() => Equipment);
      }
    }

    /// <summary>
    /// Null until a Setting exists. Otherwise it is the resource text that
    /// VehicleSettingsFormViewModel gives for the telematics provider. The Setting setter raises
    /// it.
    /// </summary>
    public virtual string DeviceId
    {
      get { return Setting == null ? null : VehicleSettingsFormViewModel.GetTelematicsDeviceIdResourceText(Setting.TelematicProvider); }
    }

    /// <summary>
    /// Reads Setting without a null check. InitModel always assigns Setting, either the open stored
    /// row or a new VehicleSetting.
    /// </summary>
    public virtual int? TelematicProvider
    {
      get => Setting.TelematicProvider;
    }

    /// <summary>
    /// True while no model is chosen. The VehicleModel setter raises it on every assignment.
    /// </summary>
    public virtual bool ErrorModel
    {
      get { return VehicleModel == null; }
    }

    public virtual string ToolTipMessage
    {
      get { return this.toolTipMessage; }
      set
      {
        if (string.Equals(this.toolTipMessage, value, StringComparison.Ordinal))
          return;

        toolTipMessage = value;
        this.OnPropertyChanged(() => ToolTipMessage);
      }
    }

    public virtual string CmrPolicyText
    {
      get { return this.cmrPolicyText; }
      set
      {
        if (string.Equals(this.cmrPolicyText, value, StringComparison.Ordinal))
          return;

        cmrPolicyText = value;
        this.OnPropertyChanged(() => CmrPolicyText);
      }
    }

    public virtual string CascoPolicyText
    {
      get { return this.cascoPolicyText; }
      set
      {
        if (string.Equals(this.cascoPolicyText, value, StringComparison.Ordinal))
          return;

        cascoPolicyText = value;
        this.OnPropertyChanged(() => CascoPolicyText);
      }
    }

    public virtual string TplPolicyText
    {
      get { return this.tplPolicyText; }
      set
      {
        if (string.Equals(this.tplPolicyText, value, StringComparison.Ordinal))
          return;

        tplPolicyText = value;
        this.OnPropertyChanged(() => TplPolicyText);
      }
    }

    /// <summary>
    /// Set by InitFinanceObject to the newest finance row, or to a new row added to the context.
    /// </summary>
    public virtual VehicleFinance Finance
    {
      get { return this.finance; }
      set
      {
        if (object.Equals(this.finance, value))
          return;

        this.finance = value;
        this.OnPropertyChanged(() => Finance);
      }
    }

    public virtual VehicleSetting Setting
    {
      get { return this.setting; }
      set
      {
        if (object.Equals(this.setting, value))
          return;

        this.setting = value;
        this.OnPropertyChanged(() => DeviceId);
        this.OnPropertyChanged(() => TelematicProvider);
        this.OnPropertyChanged(() => Setting);
      }
    }

    public virtual ICommand UpdateFinanceCommand
    {
      get { return this.updateFinanceCommand; }
      set
      {
        if (object.Equals(this.updateFinanceCommand, value))
          return;

        this.updateFinanceCommand = value;
        this.OnPropertyChanged(() => UpdateFinanceCommand);
      }
    }

    public virtual ICommand UpdateSettingsCommand
    {
      get { return this.updateSettingsCommand; }
      set
      {
        if (object.Equals(this.updateSettingsCommand, value))
          return;

        this.updateSettingsCommand = value;
        this.OnPropertyChanged(() => UpdateSettingsCommand);
      }
    }

    public virtual ICommand UpdateTplInsuranceCommand
    {
      get { return this.updateTplInsuranceCommand; }
      set
      {
        if (object.Equals(this.updateTplInsuranceCommand, value))
          return;

        this.updateTplInsuranceCommand = value;
        this.OnPropertyChanged(() => UpdateTplInsuranceCommand);
      }
    }

    public virtual ICommand UpdateCMRInsuranceCommand
    {
      get { return this.updateCMRInsuranceCommand; }
      set
      {
        if (object.Equals(this.updateCMRInsuranceCommand, value))
          return;

        this.updateCMRInsuranceCommand = value;
        this.OnPropertyChanged(() => UpdateCMRInsuranceCommand);
      }
    }

    public virtual ICommand UpdateCascoInsuranceCommand
    {
      get { return this.updateCascoInsuranceCommand; }
      set
      {
        if (object.Equals(this.updateCascoInsuranceCommand, value))
          return;

        this.updateCascoInsuranceCommand = value;
        this.OnPropertyChanged(() => UpdateCascoInsuranceCommand);
      }
    }

    public virtual ICommand DisplayVehicleFinanceHistory
    {
      get { return this.displayVehicleFinanceHistory; }
      set
      {
        if (object.Equals(this.displayVehicleFinanceHistory, value))
          return;

        this.displayVehicleFinanceHistory = value;
        this.OnPropertyChanged(() => DisplayVehicleFinanceHistory);
      }
    }

    public virtual ICommand DisplayVehicleSettingsHistory
    {
      get { return this.displayVehicleSettingsHistory; }
      set
      {
        if (object.Equals(this.displayVehicleSettingsHistory, value))
          return;

        this.displayVehicleSettingsHistory = value;
        this.OnPropertyChanged(() => DisplayVehicleSettingsHistory);
      }
    }

    public virtual ICommand StartEndRentCommand
    {
      get { return this.startEndRentCommand; }
      set
      {
        if (object.Equals(this.startEndRentCommand, value))
          return;

        this.startEndRentCommand = value;
        this.OnPropertyChanged(() => StartEndRentCommand);
      }
    }

    public Currency Currency
    {
      get { return currency; }
      set
      {
        if (object.Equals(currency, value))
          return;

        currency = value;
        OnPropertyChanged(() => Currency);
      }
    }

    /// <summary>
    /// A change in this flag also recomputes FinanceTabErrorMessage through
    /// SetFinanceTabErrorMessage. An unchanged value returns before that happens.
    /// </summary>
    public virtual bool EnableFinancePanel
    {
      get { return enableFinancePanel; }
      set
      {
        if (enableFinancePanel == value)
          return;
        SetProperty(ref enableFinancePanel, value, nameof(EnableFinancePanel));
        FinanceTabErrorMessage = SetFinanceTabErrorMessage();
      }
    }

    /// <summary>
    /// Looked up from the resources on every read, unlike the fields cached at construction.
    /// </summary>
    public virtual string FinanceText => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Financial");

    public virtual string SelectOwnerText => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SelectOwner");

    public virtual Currency DepositCy
    {
      get => this.depositCy;
      set
      {
        if (object.Equals(this.depositCy, value))
          return;

        depositCy = value;
        OnPropertyChanged(() => DepositCy);
      }
    }

    public virtual Currency MonthlyPriceCurrency
    {
      get => this.monthlyPriceCurrency;
      set
      {
        if (object.Equals(this.monthlyPriceCurrency, value))
          return;

        monthlyPriceCurrency = value;
        OnPropertyChanged(() => MonthlyPriceCurrency);
      }
    }

    public virtual Currency PurchaseCurrency
    {
      get => this.purchaseCurrency;
      set
      {
        if (object.Equals(this.purchaseCurrency, value))
          return;

        purchaseCurrency = value;
        OnPropertyChanged(() => PurchaseCurrency);
      }
    }

    /// <summary>
    /// True only when a brand is chosen and it has at least one model. The VehicleBrand setter
    /// shows noModelsAvailableErrorMessage as a tooltip otherwise.
    /// </summary>
    public virtual bool IsSelectModelEnabled
    {
      get { return VehicleBrand != null && VehicleBrand.VehicleModel.Any(); }
    }

    /// <summary>
    /// Compares references first and then lets SetProperty store the value and notify.
    /// LoadInsurances assigns it and the two sibling properties.
    /// </summary>
    public virtual VehicleInsurance VehicleTplInsurance
    {
      get => this.vehicleTplInsurance;
      set
      {
        if (value == this.vehicleTplInsurance)
          return;

        SetProperty(ref vehicleTplInsurance, value, nameof(VehicleTplInsurance));
      }
    }

    public virtual VehicleInsurance VehicleCascoInsurance
    {
      get => this.vehicleCascoInsurance;
      set
      {
        if (value == this.vehicleCascoInsurance)
          return;

        SetProperty(ref vehicleCascoInsurance, value, nameof(VehicleCascoInsurance));
      }
    }

    public virtual VehicleInsurance VehicleCmrInsurance
    {
      get => this.vehicleCmrInsurance;
      set
      {
        if (value == this.vehicleCmrInsurance)
          return;

        SetProperty(ref vehicleCmrInsurance, value, nameof(VehicleCmrInsurance));
      }
    }

    /// <summary>
    /// Each read returns a fresh category collection for the purchase methods.
    /// </summary>
    public virtual ObservableCollection<Category> PurchaseList
    {
      get { return CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehiclePurchaseMethod); }
    }

    /// <summary>
    /// Unlike PurchaseList, this passes the form's DbContext to the category lookup.
    /// </summary>
    public virtual ObservableCollection<Category> UsageList
    {
      get { return CategoryEnums.GetCategoryTypeItems(DbContext, CategoryTypeEnum.VehicleUsage); }
    }

    /// <summary>
    /// Each read loads every company into the context and returns the live Local view.
    /// CheckForMandatoryData uses it to test whether any company exists at all.
    /// </summary>
    public virtual ObservableCollection<Company> OwnerList
    {
      get
      {
        DbContext.Company.Load();
        return DbContext.Company.Local;
      }
    }

    /// <summary>
    /// Only active companies, filled once in InitModel. This is the list the owner is picked from.
    /// </summary>
    public virtual ObservableCollection<Company> Owners
    {
      get { return this.owners; }
      set
      {
        if (object.Equals(this.owners, value))
          return;

        this.owners = value;
        this.OnPropertyChanged(() => Owners);
      }
    }

    /// <summary>
    /// Runs the brand query on every read and returns the context's Local view of brands.
    /// </summary>
    public virtual ObservableCollection<VehicleBrand> VehicleBrandList
    {
      get
      {
        DbContext.VehicleBrand.OrderBy(x => x.Name).Load();
        return DbContext.VehicleBrand.Local;
      }
    }

    public virtual ObservableCollection<TrailersWithoutLink> Trailers
    {
      get { return this.trailers; }
      set
      {
        if (object.Equals(this.trailers, value))
          return;

        this.trailers = value;
        this.OnPropertyChanged(() => Trailers);
      }
    }

    /// <summary>
    /// Keeps the owner, the finance panel, the tab message, EditObject.OwnerId and the finance
    /// currencies in step. For an owner with Id 7 on a non-commission sale, the panel is enabled,
    /// the message cleared, OwnerId set to 7 and the currencies reset to that company's open
    /// currency. Clearing the owner sets OwnerId to 0. Commision reads VehicleSale, so a sale must
    /// be set before any owner is assigned.
    /// </summary>
    public virtual Company Owner
    {
      get { return this.owner; }
      set
      {
        if (object.Equals(this.owner, value))
          return;

        SetProperty(ref this.owner, value, nameof(Owner));
        // The EnableFinancePanel setter computes a tab message itself, but only when the flag
        // changes. The next line then sets the message explicitly.
        EnableFinancePanel = value != null && !Commision;
        // Three cases. With no owner and no commission the message is SelectOwnerText. On a
        // commission sale it is commissionActivated, even without an owner. Otherwise it is null.
        // Running after the EnableFinancePanel setter, this value is the one that stays.
        FinanceTabErrorMessage = owner == null && !Commision ? SelectOwnerText : Commision ? commissionActivated : null;

        if (owner == null)
          EditObject.OwnerId = 0;
        else
          EditObject.OwnerId = owner.Id;

        // On first load DataActionOperations assigns Owner before InitFinanceObject, so Finance is
        // still null here and the call returns at once. InitFinanceObject repeats the refresh
        // later.
        RefreshVehicleFinance(owner);

        // Raises a change under Item, the default name of the class indexer, so that bindings
        // reading the Owner error through this[...] can re-query it.
        OnPropertyChanged("Item");
      }
    }

    /// <summary>
    /// After a brand change the tooltip tells the user when the brand has no models to choose from.
    /// </summary>
    public virtual VehicleBrand VehicleBrand
    {
      get { return this.vehicleBrand; }
      set
      {
        if (object.Equals(this.vehicleBrand, value))
          return;

        SetProperty(ref this.vehicleBrand, value, nameof(VehicleBrand));

        OnPropertyChanged(() => IsSelectModelEnabled);

        if (!IsSelectModelEnabled)
          ToolTipMessage = noModelsAvailableErrorMessage;
        else
          ToolTipMessage = null;

        OnPropertyChanged(() => IsSelectModelEnabled);
      }
    }

    /// <summary>
    /// EditObject.ModelId is written even when the model is unchanged, but only for a non-null
    /// model. Clearing the model leaves ModelId as it was. ErrorModel is raised on every
    /// assignment.
    /// </summary>
    public virtual VehicleModel VehicleModel
    {
      get { return this.vehicleModel; }
      set
      {
        if (!Equals(this.vehicleModel, value))
          SetProperty(ref this.vehicleModel, value, nameof(VehicleModel));

        if (value != null && EditObject != null)
          EditObject.ModelId = value.Id;

        OnPropertyChanged(() => ErrorModel);
      }
    }

    #region IDataErrorInfo members
    /// <summary>
    /// No object-level error is reported. Validation is per column through the indexer.
    /// </summary>
    public string Error => null;

    /// <summary>
    /// Only the Owner column is checked. theFieldIsRequired is used as a format string with "Owner"
    /// as its first argument. Every other column returns null.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        switch (columnName)
        {
          case "Owner":
            if (Owner == null)
              return string.Format(theFieldIsRequired, "Owner");
            break;
        }

        return null;
      }
    }
    #endregion
    public virtual bool HasImage
    {
      get { return Image != null; }
    }

    /// <summary>
    /// Returns the logo bytes only when a logo is set and DisplayLogo is true. Otherwise it returns
    /// null, which also makes HasImage false.
    /// </summary>
    public virtual byte[] Image
    {
      get
      {
        if (Logo == null || !DisplayLogo)
          return null;

        return Logo.FileContent;
      }
    }

    /// <summary>
    /// Changing the logo re-raises Image and HasImage, which both derive from it.
    /// </summary>
    public virtual Filecabinet Logo
    {
      get { return this.logo; }
      set
      {
        if (object.Equals(this.logo, value))
          return;

        this.logo = value;
        OnPropertyChanged(() => Image);
        OnPropertyChanged(() => HasImage);
        OnPropertyChanged(() => Logo);
      }
    }

    public virtual string PlateNumber
    {
      get { return this.plateNumber; }
      set
      {
        if (string.Equals(this.plateNumber, value, StringComparison.Ordinal))
          return;

        this.plateNumber = value;
        OnPropertyChanged(() => PlateNumber);
      }
    }

    public virtual ObservableCollection<VehicleType> VehicleTypeList
    {
      get { return this.vehicleTypeList; }
      set
      {
        if (object.Equals(this.vehicleTypeList, value))
          return;

        this.vehicleTypeList = value;
        OnPropertyChanged(() => VehicleTypeList);
      }
    }
    public virtual ObservableCollection<Country> Countries
    {
      get { return this.countries; }
      set
      {
        if (object.Equals(this.countries, value))
          return;

        this.countries = value;
        OnPropertyChanged(() => Countries);
      }
    }

    public virtual ObservableCollection<Company> Compaies
    {
      get { return this.compaies; }
      set
      {
        if (object.Equals(this.compaies, value))
          return;

        this.compaies = value;
        OnPropertyChanged(() => Compaies);
      }
    }

    public virtual ObservableCollection<Category> VehicleConditionList
    {
      get { return this.vehicleConditionList; }
      set
      {
        if (object.Equals(this.vehicleConditionList, value))
          return;

        this.vehicleConditionList = value;
        OnPropertyChanged(() => VehicleConditionList);
      }
    }

    public virtual ObservableCollection<Category> VehicleOwnerTypeList
    {
      get { return this.vehicleOwnerTypeList; }
      set
      {
        if (object.Equals(this.vehicleOwnerTypeList, value))
          return;

        this.vehicleOwnerTypeList = value;
        OnPropertyChanged(() => VehicleOwnerTypeList);
      }
    }

    public virtual ObservableCollection<Category> InteriorDecorationList
    {
      get { return this.interiorDecorationList; }
      set
      {
        if (object.Equals(this.interiorDecorationList, value))
          return;

        this.interiorDecorationList = value;
        OnPropertyChanged(() => InteriorDecorationList);
      }
    }

    public virtual ObservableCollection<Category> EngineTypeList
    {
      get { return this.engineTypeList; }
      set
      {
        if (object.Equals(this.engineTypeList, value))
          return;

        this.engineTypeList = value;
        OnPropertyChanged(() => EngineTypeList);
      }
    }

    public virtual ObservableCollection<Category> FuelTypeList
    {
      get { return this.fuelTypeList; }
      set
      {
        if (object.Equals(this.fuelTypeList, value))
          return;

        this.fuelTypeList = value;
        OnPropertyChanged(() => FuelTypeList);
      }
    }


    public virtual ObservableCollection<Category> TransmissionTypeList
    {
      get { return this.transmissionTypeList; }
      set
      {
        if (object.Equals(this.transmissionTypeList, value))
          return;

        this.transmissionTypeList = value;
        OnPropertyChanged(() => TransmissionTypeList);
      }
    }

    public virtual ObservableCollection<Category> DriveAxleTypeList
    {
      get { return this.driveAxleTypeList; }
      set
      {
        if (object.Equals(this.driveAxleTypeList, value))
          return;

        this.driveAxleTypeList = value;
        OnPropertyChanged(() => DriveAxleTypeList);
      }
    }

    public virtual ObservableCollection<VehicleEmissionClass> EmmissionClassList
    {
      get { return this.emmissionClassList; }
      set
      {
        if (object.Equals(this.emmissionClassList, value))
          return;

        this.emmissionClassList = value;
        OnPropertyChanged(() => EmmissionClassList);
      }
    }

    public virtual ObservableCollection<object> EventList
    {
      get { return this.eventList; }
      set
      {
        if (object.Equals(this.eventList, value))
          return;

        this.eventList = value;
        OnPropertyChanged(() => EventList);
      }
    }

    public virtual string NoImageText
    {
      get { return this.noImageText; }
      set
      {
        if (string.Equals(this.noImageText, value, StringComparison.Ordinal))
          return;

        this.noImageText = value;
        OnPropertyChanged(() => NoImageText);
      }
    }

    /// <summary>
    /// The properties raised here all read through VehicleSale, so a new sale object refreshes them
    /// together.
    /// </summary>
    public virtual VehicleSale VehicleSale
    {
      get { return this.vehicleSale; }
      set
      {
        if (object.Equals(this.vehicleSale, value))
          return;

        this.vehicleSale = value;
        OnPropertyChanged(() => SecretCircle);
        OnPropertyChanged(() => CheckboxActive);
        OnPropertyChanged(() => NetSellPrice);
        OnPropertyChanged(() => SelectedVatRate);
        OnPropertyChanged(() => VATDeclare);
        OnPropertyChanged(() => Commision);


        OnPropertyChanged(() => VehicleSale);
      }
    }

    /// <summary>
    /// The monthly price is hidden when no method is chosen or when the method's No equals 3. Every
    /// other method shows it.
    /// </summary>
    public virtual Category PurchaseMethod
    {
      get { return this.purchaseMethod; }
      set
      {
        if (object.Equals(this.purchaseMethod, value))
          return;

        SetProperty(ref this.purchaseMethod, value, nameof(PurchaseMethod));

        if (purchaseMethod == null)
          IsMouthlyPriceVisible = false;
        else
        {
          IsMouthlyPriceVisible = purchaseMethod?.No != 3;
        }
      }
    }

    public virtual bool IsMouthlyPriceVisible
    {
      get { return this.isMouthlyPriceVisible; }
      set
      {
        if (isMouthlyPriceVisible == value)
          return;

        this.isMouthlyPriceVisible = value;
        this.OnPropertyChanged("IsMouthlyPriceVisible");
      }
    }

    public virtual bool DisplayLogo
    {
      get { return this.displayLogo; }
      private set
      {
        if (this.displayLogo == value)
          return;

        this.displayLogo = value;
        OnPropertyChanged(() => Image);
        OnPropertyChanged(() => HasImage);
        OnPropertyChanged(() => DisplayLogo);
      }
    }

    /// <summary>
    /// The net price is the stored VehicleSale.Price. It is written through GrossSellPrice.
    /// </summary>
    public virtual decimal NetSellPrice
    {
      get => VehicleSale.Price;
    }

    /// <summary>
    /// Stores the entered gross price and derives the net price into VehicleSale.Price. With a
    /// selected VAT rate and VATDeclare on, CalculateNetPrice is applied with the rate's value.
    /// Otherwise net equals gross, so entering 120 stores 120.
    /// </summary>
    public virtual decimal GrossSellPrice
    {
      get => grossSellPrice;
      set
      {
        if (EqualityComparer<decimal>.Default.Equals(grossSellPrice, value))
          return;
        SetProperty(ref grossSellPrice, value, nameof(GrossSellPrice));

        // A rate row whose Value is null is passed as 0.
        if (SelectedVatRate != null && VATDeclare)
          VehicleSale.Price = value.CalculateNetPrice(SelectedVatRate.Value.GetValueOrDefault());
        else
          VehicleSale.Price = value;

      }
    }

    /// <summary>
    /// Queries the database on every read for the rate referenced by VehicleSale.VatRateId. It
    /// returns null when no rate row matches.
    /// </summary>
    public virtual VatRate SelectedVatRate
    {
      get => DbContext.VatRate.FirstOrDefault(x => x.Id == VehicleSale.VatRateId);
    }

    /// <summary>
    /// Setting the active rent also raises HasActiveRent and StartEndButtonText, which both derive
    /// from it.
    /// </summary>
    public virtual VehicleRent ActiveVehicleRent
    {
      get { return this.activeVehicleRent; }
      set
      {
        if (object.Equals(this.activeVehicleRent, value))
          return;

        this.activeVehicleRent = value;
        this.OnPropertyChanged(() => HasActiveRent);
        this.OnPropertyChanged(() => StartEndButtonText);
        this.OnPropertyChanged(() => ActiveVehicleRent);
      }
    }

    /// <summary>
    /// The shared button shows the start text when no rent is open and the end text while one is
    /// open.
    /// </summary>
    public virtual string StartEndButtonText
    {
      get
      {
        if (!HasActiveRent)
          return start;
        return end;
      }
    }

    public virtual bool HasActiveRent
    {
      get { return this.ActiveVehicleRent != null; }
    }

    public virtual ObservableCollection<VehicleRent> VehicleRents
    {
      get { return this.vehicleRents; }
      set
      {
        if (object.Equals(this.vehicleRents, value))
          return;

        this.vehicleRents = value;
        this.OnPropertyChanged(() => VehicleRents);
      }
    }

    public virtual bool VATDeclare
    {
      get => VehicleSale.VATDeclare;
    }

    /// <summary>
    /// Read from the sale. The Owner setter, InitSales, UpdateFinance and SetInternalCode all
    /// branch on it.
    /// </summary>
    public virtual bool Commision
    {
      get => VehicleSale.Commision;
    }

    public virtual string FinanceTabErrorMessage
    {
      get { return this.financeTabErrorMessage; }
      set
      {
        if (string.Equals(this.financeTabErrorMessage, value, StringComparison.Ordinal))
          return;

        this.financeTabErrorMessage = value;
        OnPropertyChanged(() => FinanceTabErrorMessage);
      }
    }

    /// <summary>
    /// Besides notifying, the setter refreshes the history command's can-execute state, because the
    /// command's predicate reads this flag.
    /// </summary>
    public virtual bool EnableVehicleSettingsHistoryButton
    {
      get { return enableVehicleSettingsHistoryButton; }
      set
      {
        if (enableVehicleSettingsHistoryButton == value)
          return;
        enableVehicleSettingsHistoryButton = value;
        OnPropertyChanged(() => EnableVehicleSettingsHistoryButton);
        ((DelegateCommand)DisplayVehicleSettingsHistory).RaiseCanExecuteChanged();
      }
    }

    public virtual bool EnableVehicleFinanceHistoryButton
    {
      get { return enableVehicleFinanceHistoryButton; }
      set
      {
        if (enableVehicleFinanceHistoryButton == value)
          return;
        enableVehicleFinanceHistoryButton = value;
        OnPropertyChanged(() => EnableVehicleFinanceHistoryButton);
        ((DelegateCommand)DisplayVehicleFinanceHistory).RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// A new collection built from serviceAfter on every read. ReloadServiceAfter iterates it.
    /// </summary>
    public ObservableCollection<string> ServiceAfter
    {
      get { return new ObservableCollection<string>(serviceAfter); }
    }

    /// <summary>
    /// Stored directly on VehicleService. Turning it off clears the interval, the stored
    /// next-service and the starting kilometers. Turning it on without a telematics kilometer
    /// reading shows an alert but keeps the option selected.
    /// </summary>
    public bool IsKimometerSelected
    {
      get { return VehicleService.ServiceAfterKilometers; }
      set
      {
        if (IsKimometerSelected == value)
          return;
        VehicleService.ServiceAfterKilometers = value;

        // With InitialKilometers cleared, the next time the option is turned on the count starts
        // from the current telematics reading, which SaveChanges stamps as the new start.
        if (!VehicleService.ServiceAfterKilometers)
        {
          VehicleServiceKilometers = null;
          VehicleService.NextServiceKilometers = null;
          VehicleService.InitialKilometers = null;
        }

        if (VehicleService.ServiceAfterKilometers && (telematicsData == null || telematicsData.FMSVehicleKM == null))
          MessageService.ShowAlertMessage(noTelematicsDataAvailable);

        OnPropertyChanged(() => IsKimometerSelected);
      }
    }
    /// <summary>
    /// Turning hours off clears the hour interval and the stored next-service hours. InitialDate is
    /// kept, so hours restart from the last service line or that date.
    /// </summary>
    public bool IsHourSelected
    {
      get { return VehicleService.ServiceAfterHours; }
      set
      {
        if (IsHourSelected == value)
          return;
        VehicleService.ServiceAfterHours = value;
        if (!VehicleService.ServiceAfterHours)
        {
          VehicleServiceHours = null;
          VehicleService.NextServiceHours = null;
        }
        OnPropertyChanged(() => IsHourSelected);
      }
    }

    /// <summary>
    /// A new service object re-raises every derived service property, because all of them read
    /// through it.
    /// </summary>
    public virtual VehicleService VehicleService
    {
      get { return this.vehicleService; }
      set
      {
        if (object.Equals(this.vehicleService, value))
          return;

        this.vehicleService = value;
        OnPropertyChanged(() => IsKimometerSelected);
        OnPropertyChanged(() => IsHourSelected);
        OnPropertyChanged(() => VehicleServiceHours);
        OnPropertyChanged(() => VehicleNextServiceHours);
        OnPropertyChanged(() => VehicleServiceKilometers);
        OnPropertyChanged(() => VehicleNextServiceKilometers);
        OnPropertyChanged(() => VehicleService);
      }
    }

    public virtual DelegateCommand ServiceAfterSelectionChangedCommand
    {
      get { return this.serviceAfterSelectionChangedCommand; }
      set
      {
        if (object.Equals(this.serviceAfterSelectionChangedCommand, value))
          return;

        this.serviceAfterSelectionChangedCommand = value;
        OnPropertyChanged(() => ServiceAfterSelectionChangedCommand);
      }
    }

    public virtual ObservableCollection<string> SelectedServiceAfter
    {
      get { return this.selectedServiceAfter; }
      set
      {
        if (object.Equals(this.selectedServiceAfter, value))
          return;

        this.selectedServiceAfter = value;
        OnPropertyChanged(() => SelectedServiceAfter);
      }
    }

    public virtual ObservableCollection<VehicleServiceLine> VehicleServiceLines
    {
      get { return this.vehicleServiceLines; }
      set
      {
        if (object.Equals(this.vehicleServiceLines, value))
          return;

        this.vehicleServiceLines = value;
        OnPropertyChanged(() => VehicleNextServiceHours);
        OnPropertyChanged(() => VehicleServiceLines);
      }
    }

    public virtual ObservableCollection<VatRate> VatRates
    {
      get { return this.vatRates; }
      set
      {
        if (object.Equals(this.vatRates, value))
          return;

        this.vatRates = value;
        OnPropertyChanged(() => VatRates);
      }
    }

    public virtual DelegateCommand AddLogCommand
    {
      get { return this.addLogCommand; }
      set
      {
        if (object.Equals(this.addLogCommand, value))
          return;

        this.addLogCommand = value;
        OnPropertyChanged(() => AddLogCommand);
      }
    }

    public virtual DelegateCommand UpdateLogCommand
    {
      get { return this.updateLogCommand; }
      set
      {
        if (object.Equals(this.updateLogCommand, value))
          return;

        this.updateLogCommand = value;
        OnPropertyChanged(() => UpdateLogCommand);
      }
    }

    /// <summary>
    /// The update command is enabled only while a line is selected, so each change refreshes its
    /// can-execute state.
    /// </summary>
    public virtual VehicleServiceLine SelectedServiceLog
    {
      get { return this.selectedServiceLog; }
      set
      {
        if (object.Equals(this.selectedServiceLog, value))
          return;

        this.selectedServiceLog = value;
        this.OnPropertyChanged(() => SelectedServiceLog);
        UpdateLogCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Assigned as a side step of the VehicleNextServiceHours getter, which picks the newest
    /// service line.
    /// </summary>
    public virtual VehicleServiceLine LastService
    {
      get { return this.lastService; }
      set
      {
        if (object.Equals(this.lastService, value))
          return;

        this.lastService = value;
        OnPropertyChanged(() => VehicleNextServiceHours);
        OnPropertyChanged(() => LastService);
      }
    }

    /// <summary>
    /// The hour interval between services, stored on VehicleService.Hours.
    /// </summary>
    public double? VehicleServiceHours
    {
      get { return VehicleService.Hours; }
      set
      {
        if (VehicleServiceHours.Equals(value))
          return;

        VehicleService.Hours = value;
        OnPropertyChanged(() => VehicleNextServiceHours);
        OnPropertyChanged(() => VehicleNextServiceHours);
        OnPropertyChanged(() => VehicleServiceHours);
      }
    }

    /// <summary>
    /// Counts down from the newest service line's To, or from InitialDate when there are no lines,
    /// plus the interval. With Hours 100 and a last service 40 hours ago, temp is 60, which gives
    /// "2 12:0 dd hh:mm". Minutes are not zero-padded, and an overdue service shows negative parts,
    /// such as "0 -10:0" when 10 hours late. VehicleServiceLines must already be filled by
    /// InitService.
    /// </summary>
    public virtual string VehicleNextServiceHours
    {
      get
      {
        if (VehicleServiceHours == null)
          return null;
        // Newest means latest To, with ties broken by the latest From.
        LastService = VehicleServiceLines.OrderByDescending(x => x.To).ThenByDescending(x => x.From).FirstOrDefault();

        var lastDate = LastService != null ? LastService.To : VehicleService.InitialDate;

        // The chosen date must have a value. DataActionOperations gives every new VehicleService
        // an InitialDate.
        var temp = (lastDate.Value.AddHours(VehicleServiceHours.GetValueOrDefault()) - DateTime.Now).TotalHours;
        vehicleNextServiceHours = TimeSpan.FromHours(temp);

        return $"{vehicleNextServiceHours.Days} {vehicleNextServiceHours.Hours}:{vehicleNextServiceHours.Minutes} dd hh:mm";
      }
    }

    /// <summary>
    /// The kilometer interval between services, stored on VehicleService.Kilometers.
    /// </summary>
    public double? VehicleServiceKilometers
    {
      get { return VehicleService.Kilometers; }
      set
      {
        if (VehicleServiceKilometers.Equals(value))
          return;

        VehicleService.Kilometers = value;
        OnPropertyChanged(() => VehicleNextServiceKilometers);
        OnPropertyChanged(() => VehicleNextServiceKilometers);
        OnPropertyChanged(() => VehicleServiceKilometers);
      }
    }

    /// <summary>
    /// Remaining kilometers are the start reading plus the interval minus the current telematics
    /// reading. Start 120000, interval 15000 and current 130000 give "5000 km". Without a stored
    /// start, the current reading is used, so the result equals the interval. Null when the
    /// interval or the reading is missing. The int cast drops any fraction.
    /// </summary>
    public virtual string VehicleNextServiceKilometers
    {
      get
      {
        if (VehicleServiceKilometers != null && currentVehicleKilometers != null)
        {
          var startKilometers = VehicleService.InitialKilometers ?? currentVehicleKilometers;
          double? remainingKilometers = startKilometers + VehicleServiceKilometers - currentVehicleKilometers;
          vehicleNextServiceKilometers = (int)remainingKilometers.Value;
          return $"{vehicleNextServiceKilometers} km";
        }
        return null;
      }
    }
    #endregion

    /// <summary>
    /// The brand and model fields are cleared without notifications before the base class discards
    /// the detail changes.
    /// </summary>
    protected override void CancelDetailChanges()
    {
      vehicleModel = null;
      vehicleBrand = null;
      base.CancelDetailChanges();
    }

    /// <summary>
    /// Both checks run the loading getters, so each call queries the companies and brands. A
    /// message is added only when the respective table has no rows at all.
    /// </summary>
    public override void CheckForMandatoryData()
    {
      if (!OwnerList.Any())
        NotificationMessages.Add(ownersRequiredNotificationMessage);

      if (!VehicleBrandList.Any())
        NotificationMessages.Add(vehicleBrandsRequiredNotificationMessage);
    }

    /// <summary>
    /// Runs Entity Framework validation on the vehicle, sale, equipment and service. All messages
    /// go into a single notification, and the form is valid only if all four are. A failure in one
    /// entity still lets the others' messages be shown.
    /// </summary>
    protected override bool IsModelValid()
    {
      var vehicleValidationResult = DbContext.Entry(EditObject).GetValidationResult();
      var vehicleSaleValidationResult = DbContext.Entry(VehicleSale).GetValidationResult();
      var vehicleEquitment = DbContext.Entry(Equipment).GetValidationResult();
      var vehicleService = DbContext.Entry(VehicleService).GetValidationResult();

      List<string> strings = new List<string>();
      strings.AddRange(vehicleValidationResult.ValidationErrors.Select(x => x.ErrorMessage));
      strings.AddRange(vehicleSaleValidationResult.ValidationErrors.Select(x => x.ErrorMessage));
      strings.AddRange(vehicleEquitment.ValidationErrors.Select(x => x.ErrorMessage));
      strings.AddRange(vehicleService.ValidationErrors.Select(x => x.ErrorMessage));

      if (strings.Any())
        NotificationService.ShowNotification(strings, "NotificationInvalidData", "InvalidData");

      return vehicleValidationResult.IsValid && vehicleSaleValidationResult.IsValid && vehicleEquitment.IsValid && vehicleService.IsValid;
    }

    /// <summary>
    /// The order matters. Entities are added and service and finance fields stamped first, then the
    /// code is assigned, then blobs are uploaded or deleted, and only then does the base save write
    /// the rows. A failed upload removes its media row before the rows are written.
    /// </summary>
    public override void SaveChanges()
    {
      // DialogResult is set before any work, so it is true even if a later step throws.
      DialogResult = true;

      if (DataAction == DataAction.Delete)
      {
        // Deleting queues the vehicle's image blobs through DeleteVehicleMedia. UploadDeleteFiles
        // at the end of this method removes them.
        DbContext.Vehicle.Remove(EditObject);
        DeleteVehicleMedia();
      }
      else
      {
        if (DataAction == DataAction.New)
        {
          // Parameters[0] must be a boxed int. It is the key passed to GetCategory, and the
          // category's own Id is what gets stored.
          int categoryId = (int)Parameters[0];
          Category category = CategoryEnums.GetCategory(CategoryTypeEnum.VehicleType, categoryId);

          EditObject.CategoryId = category.Id;
          DbContext.Vehicle.Add(EditObject);
        }

        // Id 0 marks a sale that was never stored, so it is added here rather than at load.
        if (VehicleSale.Id == 0)
          DbContext.VehicleSale.Add(VehicleSale);

        if (Equipment.Id == 0)
        {
          DbContext.VehicleEquipment.Add(Equipment);
          // Links the new equipment to the vehicle so both rows are inserted together.
          EditObject.VehicleEquipment = Equipment;
        }

        if (VehicleService.ServiceAfterKilometers)
        {
          // The starting kilometers are stamped only when telematics data exists and no start
          // reading is stored yet. Otherwise, whatever InitialKilometers already held is kept. The next-service value is taken from
          // the field last computed by the VehicleNextServiceKilometers getter.
          if (telematicsData != null && VehicleService.InitialKilometers == null)
            VehicleService.InitialKilometers = currentVehicleKilometers;
          VehicleService.NextServiceKilometers = vehicleNextServiceKilometers;
        }
        if (VehicleService.ServiceAfterHours)
        {
          // Stores the hours left as last computed by the VehicleNextServiceHours getter. A
          // display of 2 days 12 hours stores 60.
          VehicleService.NextServiceHours = vehicleNextServiceHours.TotalHours;
        }
        if (VehicleService.Id == 0)
        {
          DbContext.VehicleService.Add(VehicleService);
        }

        // The finance version is decided before the code. Existing vehicles get a new code only
        // when the edited code differs from originalNo, ignoring case. The two true flags let the
        // number-series helper keep the generated number.
        UpdateFinance();
        SetInternalCode(true, true, string.Compare(originalNo, EditObject.Code, true) != 0);
      }

      // Runs in both branches, so a delete also removes the image blobs that DeleteVehicleMedia
      // queued.
      UploadDeleteFiles();
      base.SaveChanges();
    }

    /// <summary>
    /// A policy counts as valid only when its ThruDate is after today. One ending today is found by
    /// LoadInsurances but flagged false here.
    /// </summary>
    protected virtual void CheckHasValidPolicy()
    {
      HasValidCmrPolicy = VehicleCmrInsurance != null && VehicleCmrInsurance.ThruDate > DateTime.Today;
      HasValidCascoPolicy = VehicleCascoInsurance != null && VehicleCascoInsurance.ThruDate > DateTime.Today;
      HasValidTplPolicy = VehicleTplInsurance != null && VehicleTplInsurance.ThruDate > DateTime.Today;
    }

    /// <summary>
    /// Searches only the context's Local cache, so InitModel loads all insurances first. For each
    /// type it takes the first policy of this vehicle whose period covers today, or null if none
    /// does, and then recomputes the validity flags.
    /// </summary>
    protected virtual void LoadInsurances()
    {
      VehicleCmrInsurance = DbContext.VehicleInsurance.Local.ToList().Find(x => x.VehicleId == EditObject.Id &&
                                                                                x.FromDate <= DateTime.Today && x.ThruDate >= DateTime.Today
                                                                                && x.InsuranceTypeId == cmrInsuranceCategory.Id);

      VehicleCascoInsurance = DbContext.VehicleInsurance.Local.ToList().Find(x => x.VehicleId == EditObject.Id &&
                                                                                  x.FromDate <= DateTime.Today && x.ThruDate >= DateTime.Today
                                                                                  && x.InsuranceTypeId == cascoInsuranceCategory.Id);

      VehicleTplInsurance = DbContext.VehicleInsurance.Local.ToList().Find(x => x.VehicleId == EditObject.Id &&
                                                                                x.FromDate <= DateTime.Today && x.ThruDate >= DateTime.Today
                                                                                && x.InsuranceTypeId == tplInsuranceCategory.Id);

      CheckHasValidPolicy();
    }

    /// <summary>
    /// Fills the three policy labels and their error texts from the localized resources.
    /// </summary>
    protected virtual void SetTriggerTexts()
    {
      ErrorValidCmrPolicyText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorValidCmrPolicy");
      CmrPolicyText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CmrPolicy");

      ErrorValidCascoPolicyText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorValidCascoPolicy");
      CascoPolicyText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CascoPolicy");

      ErrorValidTplPolicyText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorValidTplPolicy");
      TplPolicyText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TplPolicy");
    }

    /// <summary>
    /// With the default format, details "Edit", code "A1", brand "B", model "M" and VIN "X" give
    /// "Edit-A1/B M/X". When no detail row is found, the header is just the given details.
    /// </summary>
    protected virtual void SetFormHeaderText(string details, string stringFormat = "{0}-{1}/{2} {3}/{4}")
    {
      DbContext.VehicleDetail.Where(x => x.Id == EditObjectId).Load();
      VehicleDetail detail = DbContext.VehicleDetail.Local.FirstOrDefault();

      if (detail != null)
      {
        string[] info = { details, detail.Code, detail.BrandName, detail.ModelName, detail.VIN };
        string format = stringFormat;
        object[] param = info;

        FormHeaderText = string.Format(format, param);
      }
      else FormHeaderText = details;
    }

    /// <summary>
    /// The enum value, cast to int, is the lookup key within the insurance-type categories.
    /// </summary>
    protected virtual Category GetInsuranceCategory(VehicleInsuranceTypeEnum insuranceType)
    {
      return CategoryEnums.GetCategory(CategoryTypeEnum.VehicleInsuranceType, (int)insuranceType);
    }

    /// <summary>
    /// Opens the insurance dialog in Edit mode on the current CASCO policy, or on a new unsaved
    /// template for this vehicle when none is active today. Afterwards LoadInsurances re-reads
    /// Local so that a saved policy and its validity show.
    /// </summary>
    protected virtual void OnCascoInsuranceEditCommand()
    {
      var vehicle = new VehicleInsurance
      {
        VehicleId = EditObject.Id,
        InsuranceTypeId = cascoInsuranceCategory.Id,
        Vehicle = EditObject,
      };

      if (VehicleCascoInsurance != null)
        vehicle = VehicleCascoInsurance;

      new FormController<VehicleInsurance, VehicleInsuranceForm>(vehicle, DataAction.Edit, DbContext, cascoInsuranceCategory).ShowDialog();
      LoadInsurances();
    }

    /// <summary>
    /// Same flow as the CASCO edit, for the TPL policy type.
    /// </summary>
    protected virtual void OnTplInsuranceEditCommand()
    {
      var vehicle = new VehicleInsurance
      {
        VehicleId = EditObject.Id,
        InsuranceTypeId = tplInsuranceCategory.Id,
        Vehicle = EditObject,
      };

      if (VehicleTplInsurance != null)
        vehicle = VehicleTplInsurance;

      new FormController<VehicleInsurance, VehicleInsuranceForm>(vehicle, DataAction.Edit, DbContext, tplInsuranceCategory).ShowDialog();
      LoadInsurances();
    }

    /// <summary>
    /// Fills the equipment lookup lists and picks the equipment row. A linked VehicleEquipmentId
    /// loads that row. Without a link the current object is kept, or a new one is made if it is
    /// null. Equipment is raised again even when unchanged.
    /// </summary>
    protected virtual void InitEquipment()
    {
      InteriorDecorationList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleInteriorDecoration);
      EngineTypeList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleEngineType);
      FuelTypeList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleFuelType);
      TransmissionTypeList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleTransmissionType);
      DriveAxleTypeList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleDriveAxleType);
      DbContext.VehicleEmissionClass.Load();
      EmmissionClassList = DbContext.VehicleEmissionClass.Local;

      if (EditObject.VehicleEquipmentId != null)
        Equipment = DbContext.VehicleEquipment.FirstOrDefault(x => x.Id == EditObject.VehicleEquipmentId.Value);
      else if (Equipment == null)
        Equipment = new VehicleEquipment();

      OnPropertyChanged(() => Equipment);
    }

    /// <summary>
    /// Company.Local is the live set of every tracked company, so companies loaded later, for
    /// example by OwnerList, also show up in Compaies. Countries marked as favorite are queried
    /// first.
    /// </summary>
    protected virtual void InitVehicle()
    {
      NoImageText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoImageText");
      DbContext.Country.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name).Load();
      DbContext.Company.Where(x => !x.IsDefaultCashDeskClient).Load();
      DbContext.VehicleType.Load();
      Countries = DbContext.Country.Local;
      Compaies = DbContext.Company.Local;
      VehicleTypeList = DbContext.VehicleType.Local;
      VehicleConditionList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleCondition);
      VehicleOwnerTypeList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleOwnerType);
    }

    /// <summary>
    /// Resets all three finance currencies to the currency of the owner's open company-finance row.
    /// Without such a row they become null. Nothing happens without an owner or a finance object.
    /// </summary>
    protected virtual void RefreshVehicleFinance(Company owner)
    {
      if (owner == null || Finance == null)
        return;

      // Expects at most one open row, that is one with a null ThruDate, per company.
      // SingleOrDefault throws if there are two.
      var comFi = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == owner.Id && x.ThruDate == null);
      Finance.DepositCyId = comFi?.CurrencyId;
      Finance.MonthlyPriceCurrencyId = comFi?.CurrencyId;
      Finance.PurchaseCurrencyId = comFi?.CurrencyId;

      // Each lookup loads the whole currency table and matches in memory. A null id matches
      // nothing, which gives null.
      DepositCy = DbContext.Currency.ToList().SingleOrDefault(x => x.Id == Finance.DepositCyId);
      MonthlyPriceCurrency = DbContext.Currency.ToList().SingleOrDefault(x => x.Id == Finance.MonthlyPriceCurrencyId);
      PurchaseCurrency = DbContext.Currency.ToList().SingleOrDefault(x => x.Id == Finance.PurchaseCurrencyId);
    }

    /// <summary>
    /// Opens the upload dialog with the pending-upload queue, so chosen files are queued rather
    /// than sent at once. The media lists are rebuilt only if the dialog returns true.
    /// </summary>
    protected virtual void OnUploadImageCommand()
    {
      if (new FormController<VehicleMedia, VehicleUploadMediaForm>(0, DataAction.New, DbContext, EditObject, imagesForUpload, true).ShowDialog())
        LoadMediaData(true);
    }

    /// <summary>
    /// Returns null for a null id or an unknown rate, and the rate's Value otherwise.
    /// </summary>
    protected decimal? FindVatRateValue(int? vatRateId)
    {
      if (vatRateId == null)
        return default(decimal?);

      VatRate vatRate = DbContext.VatRate.FirstOrDefault(x => x.Id == vatRateId);

      return vatRate?.Value;
    }

    /// <summary>
    /// Opens the finance dialog read-only for this vehicle's finance history.
    /// </summary>
    protected virtual void OnDisplayVehicleFinanceHistory()
    {
      new FormController<VehicleFinance, VehicleFinanceForm>(Finance, DataAction.Display, DbContext, EditObject.Id, 0).ShowDialog();
    }

    /// <summary>
    /// The gross price shown is rebuilt from the stored net price and the VAT rate when VAT is declared. The finance
    /// panel stays disabled for new vehicles, commission vehicles and vehicles without an owner.
    /// The sale currency is always reset to the master company currency.
    /// </summary>
    protected virtual void InitSales()
    {
      if (VehicleSale.VatRateId != null && VehicleSale.VATDeclare)
        GrossSellPrice = VehicleSale.Price.CalculateGrossPrice(FindVatRateValue(VehicleSale.VatRateId).GetValueOrDefault());
      else
        GrossSellPrice = VehicleSale.Price;

      if (DataAction == DataAction.New)
        EnableFinancePanel = false;

      if (VehicleSale.Commision || Owner == null)
        EnableFinancePanel = false;

      // A null master currency leaves CurrencyId null as well.
      var master = DbContext.GetMasterCompanyCurrency();
      VehicleSale.CurrencyId = master?.Id;
      VehicleSale.Currency = master;

      // Rents are keyed by sale Id, so they are loaded only after the sale is known.
      LoadVehicleRents();
      RefreshActiveVehicleRent();
    }

    /// <summary>
    /// Passes the open rent, if any, and HasActiveRent, so one dialog serves both starting and
    /// ending a rent. Afterwards it takes the three newest rents of this sale from Local and
    /// re-picks the open one.
    /// </summary>
    protected virtual void OnStartEndRentCommandCommand()
    {
      FormController<VehicleRent, VehicleRentForm> controller = new FormController<VehicleRent, VehicleRentForm>(ActiveVehicleRent, DataAction.New, DbContext, VehicleSale.Id, HasActiveRent);
      controller.ShowDialog();
      // Newest first by Start, then by End. Only the top three are kept for display.
      var temp = DbContext.VehicleRent.Local.Where(x => x.VehicleSaleId == VehicleSale.Id).OrderByDescending(x => x.Start).ThenByDescending(x => x.End).Take(3).ToList();
      VehicleRents = new ObservableCollection<VehicleRent>(temp);
      RefreshActiveVehicleRent();
    }

    private void OnDisplayVehicleSettingsHistory()
    {
      new FormController<VehicleSetting, VehicleSettingsForm>(Setting, DataAction.Display, DbContext, EditObject.Id, false).ShowDialog();
    }

    /// <summary>
    /// After the settings dialog closes, the history button is enabled when Local holds any
    /// settings row for this vehicle.
    /// </summary>
    protected virtual void OnUpdateSettingsCommand(bool isTrailer)
    {
      new FormController<VehicleSetting, VehicleSettingsForm>(Setting, DataAction.Edit, DbContext, EditObjectId, isTrailer).ShowDialog();
      var temp = new List<VehicleSetting>(DbContext.VehicleSetting.Local.Where(x => x.VehicleId == EditObject.Id));
      EnableVehicleSettingsHistoryButton = temp.Count > 0;
    }

    /// <summary>
    /// Same flow as the other insurance edits, but it also passes the vehicle, its Id and the
    /// category Id to the dialog.
    /// </summary>
    protected virtual void OnCmrInsuranceEditCommand()
    {
      var vehicle = new VehicleInsurance
      {
        VehicleId = EditObject.Id,
        InsuranceTypeId = cmrInsuranceCategory.Id,
        Vehicle = EditObject,
      };

      if (VehicleCmrInsurance != null)
        vehicle = VehicleCmrInsurance;

      new FormController<VehicleInsurance, VehicleInsuranceForm>(vehicle, DataAction.Edit, DbContext, cmrInsuranceCategory, EditObject.Id, cmrInsuranceCategory.Id, EditObject).ShowDialog();
      LoadInsurances();
    }

    /// <summary>
    /// The query loads this sale's three newest rents, but the collection copies all of Local. It
    /// holds those rents plus any other rent this context already tracks.
    /// </summary>
    protected virtual void LoadVehicleRents()
    {
      DbContext.VehicleRent.Where(x => x.VehicleSaleId == VehicleSale.Id).OrderByDescending(x => x.Start).ThenByDescending(x => x.End).Take(3).Load();
      ObservableCollection<VehicleRent> localData = DbContext.VehicleRent.Local;
      VehicleRents = new ObservableCollection<VehicleRent>(localData);
    }

    /// <summary>
    /// The open rent is the first one whose End is in the future or missing. With the list ordered
    /// newest Start first, the most recent open rent wins.
    /// </summary>
    protected virtual void RefreshActiveVehicleRent()
    {
      ActiveVehicleRent = VehicleRents?.FirstOrDefault(x => x.End > DateTime.Now || x.End == null);
      OnPropertyChanged((() => HasActiveRent));
    }

    /// <summary>
    /// Chooses between three cases. If commission turned on since load, the finance values are
    /// wiped and a period starting today begins. If the owner's company currency no longer matches
    /// all three stored currency ids, the currencies are reset to it and the period restarts.
    /// Otherwise an unchanged row is left alone and a modified one is dated today. Reading Owner.Id
    /// means an owner must be set before saving.
    /// </summary>
    protected virtual void UpdateFinance()
    {
      var oldFinanceFromDate = Finance.FromDate;
      var currentCompanyFinance = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == Owner.Id && x.ThruDate == null);

      if (VehicleSale.Commision && VehicleSale.Commision != isCurrentCommision)
      {
        Finance.FromDate = DateTime.Today;
        Finance.ThruDate = null;
        Finance.VehicleId = EditObjectId;
        Finance.DepositCyId = null;
        Finance.PurchaseMethodId = null;
        Finance.PurchaseMethod = null;
        Finance.Deposit = null;
        Finance.CostCenter = null;
        Finance.RentalContractLink = null;
        Finance.PurchaseNetPrice = null;
        Finance.PurchaseGrossPrice = null;
        Finance.PurchaseCurrencyId = null;
        Finance.EuroTax = null;
        Finance.PurchaseCurrency = null;
        Finance.PurchaseVatRateId = null;
        Finance.PurchaseVatRateValue = null;
        Finance.PurchaseVatRate = null;
        Finance.AdditionalCost = null;
        Finance.MonthlyNetPrice = null;
        Finance.MonthlyGrossPrice = null;
        Finance.MonthlyPriceCurrencyId = null;
        Finance.VatFree = null;
      }
      else
      {
        // For example, stored ids of 1, 1 and 1 with the company now on currency 2 reset all three
        // to 2. If any stored id is null, or the company has no open finance row, this case is
        // skipped.
        if (oldFinanceDepositCyId != null && oldMonthlyPriceCurrencyId != null && oldPurchaseCurrencyId != null
            && currentCompanyFinance != null
            && !(currentCompanyFinance.CurrencyId == oldFinanceDepositCyId
                 && currentCompanyFinance.CurrencyId == oldMonthlyPriceCurrencyId
                 && currentCompanyFinance.CurrencyId == oldPurchaseCurrencyId))
        {
          Finance.FromDate = DateTime.Today;
          Finance.ThruDate = null;
          Finance.VehicleId = EditObjectId;

          Finance.DepositCyId = currentCompanyFinance?.CurrencyId;
          Finance.MonthlyPriceCurrencyId = currentCompanyFinance?.CurrencyId;
          Finance.PurchaseCurrencyId = currentCompanyFinance?.CurrencyId;
        }
        else
        {
          // no change!
          if (DbContext.Entry(Finance).State == EntityState.Unchanged)
            return;

          // Reached only when the finance row was edited. The edit becomes a new period that
          // starts today and stays open.
          Finance.FromDate = DateTime.Today;
          Finance.ThruDate = null;
        }
      }

      // Unless the vehicle is new, Finance is added as a new row when no stored row for the
      // vehicle still has the old FromDate. The vehicle's open row, if one is found, is then
      // closed as of yesterday.
      if (DbContext.VehicleFinance.ToList().Find(x => x.VehicleId == Finance.VehicleId && x.FromDate == oldFinanceFromDate) == null &&
          DataAction != DataAction.New)
      {
        DbContext.VehicleFinance.Add(Finance);
        var oldFinance = DbContext.VehicleFinance.ToList().Find(x => x.VehicleId == Finance.VehicleId && x.ThruDate == null);

        if (oldFinance != null)
          oldFinance.ThruDate = DateTime.Today.AddDays(-1);
      }
    }

    /// <summary>
    /// The missing owner takes priority over commission. An owner with a commission sale gives
    /// commissionActivated, and an owner without one gives null.
    /// </summary>
    protected virtual string SetFinanceTabErrorMessage()
    {
      if (Owner == null)
        return SelectOwnerText;
      if (VehicleSale != null && VehicleSale.Commision)
        return commissionActivated;

      return null;
    }
    #region nacitavanie_videi

    #region fields
    /// <summary>
    /// -1 means no video is selected. OnDeleteVideoCommand does nothing in that state.
    /// </summary>
    private int selectedVideoIndex = -1;
    private ObservableCollection<VehicleMedia> videos;
    #endregion
    public int SelectedVideoIndex
    {
      get => this.selectedVideoIndex;
      set
      {
        if (this.selectedVideoIndex == value)
          return;

        this.selectedVideoIndex = value;
        this.OnPropertyChanged(() => SelectedVideoIndex);
      }
    }
    public ObservableCollection<VehicleMedia> Videos
    {
      get => this.videos;
      set
      {
        if (object.Equals(this.videos, value))
          return;

        this.videos = value;
        this.OnPropertyChanged(() => Videos);
      }
    }

    #endregion

    #region fields
    /// <summary>
    /// Obtained and connected in InitModel before InitComponents loads media. Thumbnail downloads
    /// and all uploads go through it.
    /// </summary>
    private AzureBlobStorageClient blobClient;
    private ObservableCollection<VehicleMedia> mediaData;
    private ObservableCollection<VehicleMedia> selectedMediaItems;
    private ObservableCollection<VehicleMedia> exposeMediaData;
    private ObservableCollection<VehicleMedia> selectedExposeMediaItems;
    protected VehicleMedia mainPicture;
    /// <summary>
    /// A separate copy of MainPicture, refreshed by InjectFrom in LoadMediaData. Its selection
    /// flags are independent of MainPicture's, which ClearSelection and the popup methods take into
    /// account.
    /// </summary>
    protected VehicleMedia mainPictureGeneral;
    private bool isExposeImagesVisible;
    /// <summary>
    /// Pending uploads keyed by blob name, with the raw image bytes as values. UploadDeleteFiles
    /// matches each key to a tracked media row by BlobName.
    /// </summary>
    protected Dictionary<string, byte[]> imagesForUpload;
    /// <summary>
    /// Blob names to delete at save. Items removed before their upload was sent are never added
    /// here.
    /// </summary>
    protected List<string> blobForDelete;
    private DelegateCommand uploadCommand;
    private bool displayLogoMedia;
    private DelegateCommand<VehicleMedia> deleteVehicleMediaCommand;
    private DelegateCommand<VehicleMedia> downloadVehicleMediaCommand;
    private DelegateCommand<VehicleMedia> makeItMainVehicleMediaCommand;
    private DelegateCommand<VehicleMedia> makeItExposeVehicleMediaCommand;
    private DelegateCommand deleteVideoCommand;
    #endregion

    /// <summary>
    /// Rebuilds the bound media lists from the Local cache: regular images, expose images and the
    /// main image, each by Position, plus videos when asked. It then fetches thumbnails for images
    /// without bytes. The method is async void, so callers continue before the downloads finish,
    /// and failed downloads only flag the item as missing.
    /// </summary>
    protected async void LoadMediaData(bool loadVideos = true)
    {
      _ = DbContext.VehicleMedia.Local.Count;

      MediaData = new ObservableCollection<VehicleMedia>(DbContext.VehicleMedia.Local.Where(x => !x.IsExpose && !x.IsMain && x.IsImage).OrderBy(x => x.Position).ToList());
      ExposeMediaData = new ObservableCollection<VehicleMedia>(DbContext.VehicleMedia.Local.Where(x => x.IsExpose && !x.IsMain && x.IsImage).OrderBy(x => x.Position).ToList());
      MainPicture = DbContext.VehicleMedia.Local.FirstOrDefault(x => x.IsMain && x.IsImage);

      if (loadVideos)
      {
        Videos = new ObservableCollection<VehicleMedia>(DbContext.VehicleMedia.Local.Where(x => !x.IsImage).ToList());
      }

      if (MainPicture != null)
        MediaData.Remove(MainPicture);

      List<VehicleMedia> data = DbContext.VehicleMedia.Local.Where(x => x.IsImage).ToList();

      foreach (VehicleMedia media in data)
      {
        if (media.Image == null)
        {
          try
          {
            // Item1 holds the image bytes and Item2 tells whether they were the stored thumbnail.
            // Any exception skips the item.
            Tuple<byte[], bool> imageData = await BlobClient.DownloadImageThumbnail(media.BlobName);
            media.Image = imageData.Item1;
            // pokud to nebyl thumbnail
            if (imageData.Item2 == false)
            {
              try
              {
                // Uses the same helper arguments as UploadDeleteFiles and stores the result under
                // the Thumbnail_ prefix, so later loads find a thumbnail. The smaller bytes then
                // replace the in-memory image.
                byte[] thumbnail = VehicleReportImageHelper.ResizePictureAndConvertToJPG(imageData.Item1, "image/jpeg", 0.7m, 50);
                await BlobClient.UploadBlob(thumbnail, "Thumbnail_" + media.BlobName);
                media.Image = thumbnail;
              }
              catch (Exception)
              {
                // thumbnail nedoserala s tym nic nerobit
              }
            }
          }
          catch (Exception)
          {
          }
          finally
          {
            // Runs on success and on failure, so the missing-image marker always reflects whether
            // bytes were obtained.
            media.DisplayMissingImage = media.Image == null;
          }
        }
      }

      IsExposeImagesVisible = (ExposeMediaData != null && ExposeMediaData.Count > 0);

      if (MainPicture != null)
      {
        if (MainPictureGeneral == null)
        {
          // Created once and refreshed by copying matching properties from MainPicture, so it
          // stays a separate object.
          mainPictureGeneral = new VehicleMedia();
        }
        mainPictureGeneral.InjectFrom(MainPicture);
        OnPropertyChanged(() => MainPictureGeneral);
      }

      OnPropertyChanged(() => Videos);
      OnPropertyChanged(() => MediaData);
      OnPropertyChanged(() => MainPicture);
      OnPropertyChanged(() => ExposeMediaData);
      OnPropertyChanged(() => IsExposeImagesVisible);

    }
    /// <summary>
    /// Same as OnUploadImageCommand, but without the trailing true argument to the upload dialog.
    /// </summary>
    protected virtual void OnUploadCommand()
    {
      if (new FormController<VehicleMedia, VehicleUploadMediaForm>(0, DataAction.New, DbContext, EditObject, imagesForUpload).ShowDialog())
      {
        LoadMediaData(true);
      }
    }
    /// <summary>
    /// Runs the queued blob work under a progress dialog. Each upload stores the image with a
    /// generated thumbnail and copies the returned link onto the tracked media row whose BlobName
    /// equals the key. A failed upload is shown to the user and its media row leaves the context,
    /// so no row is saved without its blob; the others still go through. The
    /// calls block with Result and Wait so that everything is finished before SaveChanges
    /// continues.
    /// </summary>
    protected virtual void UploadDeleteFiles()
    {
      // Returns early when there is nothing queued, so no progress dialog appears.
      if (imagesForUpload.Count == 0 && blobForDelete.Count == 0)
        return;

      ProgressDialogSettings settings = new ProgressDialogSettings(true, false, true);
      // The first application window owns the progress dialog while the queued work runs.
      ProgressDialog.Execute(Application.Current.Windows[0], uploadImages, () =>
      {
        if (imagesForUpload != null && imagesForUpload.Count > 0)
        {
          foreach (KeyValuePair<string, byte[]> blobImage in imagesForUpload)
          {
            try
            {
              byte[] thumbnail = VehicleReportImageHelper.ResizePictureAndConvertToJPG(blobImage.Value, "image/jpeg", 0.7m, 50);
              var downladLinkReturned = BlobClient.UploadImageWithThumbnail(blobImage.Value, thumbnail, blobImage.Key).Result;
              // First throws when no tracked media has this blob name; the catch below shows it.
              DbContext.VehicleMedia.Local.First(x => string.Compare(x.BlobName, blobImage.Key) == 0).DownloadLink = downladLinkReturned;
            }
            catch (Exception ex)
            {
              // Context changes and the error box are run through the application Dispatcher.
              Application.Current.Dispatcher.Invoke(() =>
              {
                VehicleMedia media = DbContext.VehicleMedia.Local.FirstOrDefault(x => string.Compare(x.BlobName, blobImage.Key) == 0);
                if (media != null)
                {
                  VehicleMediaPositionHelper.OnDeleteVehicelMedia(media, DbContext, EditObject);
                  DbContext.VehicleMedia.Local.Remove(media);
                }
                MessageService.ShowErrorBox(ex);
              });
            }
          }
        }

        // Each queued name is deleted once, and Wait blocks until it finishes. Failures are
        // ignored, so a blob that cannot be removed stays in storage.
        if (blobForDelete != null && blobForDelete.Count > 0)
        {
          foreach (string temp in blobForDelete)
          {
            // delete selected media
            try
            {
              BlobClient.DeleteImageThumbnail(temp).Wait();
            }
            catch (Exception)
            {
            }
          }
        }
      }, "ValteMex");
    }
    /// <summary>
    /// Deletes the whole current selection from the list that the clicked item belongs to, not just
    /// that item. After the user confirms, each item's pending upload is dropped or its stored blob
    /// is queued for deletion. Positions are then adjusted, the row is removed from Local and the
    /// lists are rebuilt without reloading videos.
    /// </summary>
    protected virtual void OnDeleteSelectedVehicleMediaCommand(VehicleMedia obj)
    {
      ObservableCollection<VehicleMedia> selectedItems = null;
      if (obj.IsExpose)
      {
        selectedItems = SelectedExposeMediaItems;
      }
      else if (!obj.IsExpose)
      {
        selectedItems = SelectedMediaItems;
      }

      if (selectedItems == null || selectedItems.Count == 0)
        return;

      MessageService.ShowPromptDialog(ResourceService.GetTextResource("DeleteFilesMessage"),
        (s, e) =>
        {
          if (e.DialogResult == null || !e.DialogResult.Value)
            return;

          foreach (VehicleMedia item in selectedItems)
          {
            // An image added in this session has its bytes still queued, so removing it from the
            // queue is enough and no blob delete is needed.
            if (imagesForUpload.ContainsKey(item.BlobName))
              imagesForUpload.Remove(item.BlobName);
            else
              blobForDelete.Add(item.BlobName);

            VehicleMediaPositionHelper.OnDeleteVehicelMedia(item, DbContext, EditObject);
            // Removing an entity from Local marks a tracked row for deletion at the next save.
            DbContext.VehicleMedia.Local.Remove(item);
          }
          LoadMediaData(false);
        });
    }
    /// <summary>
    /// Promotes an image to main. It clears the image's expose flag, lets the helper reposition the
    /// old and new main images, and closes the gap left in the list the image came from.
    /// exposeCount is the number of non-main expose images of this vehicle plus one.
    /// </summary>
    protected virtual void OnMakeItMainVehicleMediaCommand(VehicleMedia newMain)
    {
      if (newMain == null || newMain.IsMain) return;
      VehicleMedia oldMain = DbContext.VehicleMedia.Local.FirstOrDefault(x => x.IsMain && x.IsImage && (x.Vehicle == EditObject || x.VehicleId == EditObject.Id));
      bool isExposeCurrent = newMain.IsExpose;
      newMain.IsMain = true;
      newMain.IsExpose = false;
      // The position is captured before the helper runs, because ReorderPosition needs the slot
      // the image left.
      int oldPosition = (int)newMain.Position;
      int exposeCount = DbContext.VehicleMedia.Local.Where(x => !x.IsMain && x.IsImage && x.IsExpose && (x.Vehicle == EditObject || x.VehicleId == EditObject.Id)).ToList().Count + 1;
      VehicleMediaPositionHelper.OnMakeMainVehicleMedia(oldMain, newMain, isExposeCurrent, exposeCount, MediaData.Count);
      int index;
      if (isExposeCurrent)
      {
        index = ExposeMediaData.IndexOf(newMain);
        if (index >= 0)
        {
          VehicleMediaPositionHelper.ReorderPosition(ExposeMediaData.ToList(), index, oldPosition);
        }
      }
      else
      {
        // A regular image is re-gapped here only when there was no previous main image.
        if (oldMain == null)
        {
          index = MediaData.IndexOf(newMain);
          if (index >= 0)
          {
            VehicleMediaPositionHelper.ReorderPosition(MediaData.ToList(), index, oldPosition);
          }
        }
      }
      LoadMediaData(false);
    }
    /// <summary>
    /// Hides the popup flag while the save dialog is open and restores it afterwards. The file is
    /// fetched from DownloadLink asynchronously to the chosen path. Items without loaded image
    /// bytes are ignored.
    /// </summary>
    protected virtual void OnDownloadVehicleMediaCommand(VehicleMedia obj)
    {
      if (obj != null && obj.Image != null)
      {
        obj.IsOnTop = false;

        var saveImageDialog = new Microsoft.Win32.SaveFileDialog();
        saveImageDialog.Filter = "Image Files(*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;)|*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;";
        saveImageDialog.FileName = obj.Filename;

        if (saveImageDialog.ShowDialog() == true)
        {
          using (var client = new WebClient())
          {
            client.DownloadFileAsync(new Uri(obj.DownloadLink), saveImageDialog.FileName);
          }
        }

        obj.IsOnTop = true;
      }

    }
    /// <summary>
    /// Moves a non-main image between the regular and expose lists. The helper runs and the list
    /// the image is in is re-gapped from its old position. IsExpose is toggled only after that, and
    /// the reload rebuilds both lists from the flags.
    /// </summary>
    protected virtual void OnMakeItExposeVehicleMediaCommand(VehicleMedia obj)
    {
      if (obj == null || obj.IsMain) return;
      var oldPosition = (int)obj.Position;
      VehicleMediaPositionHelper.OnMakeExposeVehicleMedia(obj, EditObject, DbContext);
      int index;
      if (obj.IsExpose)
      {
        index = ExposeMediaData.IndexOf(obj);
        if (index >= 0)
        {
          VehicleMediaPositionHelper.ReorderPosition(ExposeMediaData.ToList(), index, oldPosition);
        }
      }
      else
      {
        index = MediaData.IndexOf(obj);
        if (index >= 0)
        {
          VehicleMediaPositionHelper.ReorderPosition(MediaData.ToList(), index, oldPosition);
        }
      }
      obj.IsExpose = !obj.IsExpose;
      LoadMediaData(false);
    }
    /// <summary>
    /// Removes the selected video from the list and from the context by index. No blob is queued
    /// for deletion.
    /// </summary>
    protected virtual void OnDeleteVideoCommand()
    {
      if (SelectedVideoIndex < 0)
        return;

      VehicleMedia video = Videos[SelectedVideoIndex];
      Videos.RemoveAt(SelectedVideoIndex);
      DbContext.VehicleMedia.Local.Remove(video);
    }

    /// <summary>
    /// Keeps a single selection. The previous item loses IsSelected, SelectedMediaItems holds
    /// exactly the new item, and choosing a regular image clears the expose selection and both
    /// main-picture flags. The expose setter called with null does not call back here, so the two
    /// setters do not loop.
    /// </summary>
    public virtual VehicleMedia SelectedMediaData
    {
      get { return this.selectedMediaData; }
      set
      {
        if (object.Equals(this.selectedMediaData, value))
          return;
        if ((value == null && selectedMediaData != null) || (selectedMediaData != null && (value.Id != selectedMediaData.Id || value != selectedMediaData)))
        {
          selectedMediaData.IsSelected = false;
        }

        SetProperty(ref selectedMediaData, value, nameof(SelectedMediaData));
        SelectedMediaItems.Clear();
        if (selectedMediaData != null)
        {
          selectedMediaData.IsSelected = true;
          SelectedMediaItems.Add(selectedMediaData);
        }
        if (value != null)
        {
          SelectedExposeMediaData = null;
          if (MainPicture != null)
          {
            MainPicture.IsSelected = false;
          }
          if (MainPictureGeneral != null)
          {
            MainPictureGeneral.IsSelected = false;
          }
        }
      }
    }

    /// <summary>
    /// Mirror of SelectedMediaData for the expose list. Choosing an expose image clears the regular
    /// selection and the main-picture flags.
    /// </summary>
    public virtual VehicleMedia SelectedExposeMediaData
    {
      get { return this.selectedExposeMediaData; }
      set
      {
        if (object.Equals(this.selectedExposeMediaData, value))
          return;
        if ((value == null && selectedExposeMediaData != null) || (selectedExposeMediaData != null && (value.Id != selectedExposeMediaData.Id || value != selectedExposeMediaData)))
        {
          selectedExposeMediaData.IsSelected = false;
        }
        SetProperty(ref selectedExposeMediaData, value, nameof(SelectedExposeMediaData));
        SelectedExposeMediaItems.Clear();
        if (selectedExposeMediaData != null)
        {
          selectedExposeMediaData.IsSelected = true;
          SelectedExposeMediaItems.Add(selectedExposeMediaData);
        }
        if (value != null)
        {
          SelectedMediaData = null;
          if (MainPicture != null)
          {
            MainPicture.IsSelected = false;
          }
          if (MainPictureGeneral != null)
          {
            MainPictureGeneral.IsSelected = false;
          }
        }
      }
    }
		public AzureBlobStorageClient BlobClient
		{
			get { return this.blobClient; }
			set
			{
				if (object.Equals(this.blobClient, value))
					return;

				this.blobClient = value;
				this.OnPropertyChanged(() => BlobClient);
			}
		}

		public ObservableCollection<VehicleMedia> MediaData
		{
			get { return this.mediaData; }
			set
			{
				if (object.Equals(this.mediaData, value))
					return;

				this.mediaData = value;
				this.OnPropertyChanged(() => MediaData);
			}
		}

		public ObservableCollection<VehicleMedia> SelectedMediaItems
		{
			get { return this.selectedMediaItems; }
			set
			{
				if (object.Equals(this.selectedMediaItems, value))
					return;

				this.selectedMediaItems = value;
				this.OnPropertyChanged(() => SelectedMediaItems);
			}
		}

		public ObservableCollection<VehicleMedia> ExposeMediaData
		{
			get { return this.exposeMediaData; }
			set
			{
				if (object.Equals(this.exposeMediaData, value))
					return;

				this.exposeMediaData = value;
				this.OnPropertyChanged(() => ExposeMediaData);
			}
		}
		public ObservableCollection<VehicleMedia> SelectedExposeMediaItems
		{
			get { return this.selectedExposeMediaItems; }
			set
			{
				if (object.Equals(this.selectedExposeMediaItems, value))
					return;

				this.selectedExposeMediaItems = value;
				this.OnPropertyChanged(() => SelectedExposeMediaItems);
			}
		}

		/// <summary>
		/// DisplayLogoMedia follows whether a main image exists.
		/// </summary>
		public VehicleMedia MainPicture
		{
			get { return this.mainPicture; }
			set
			{
				if (object.Equals(this.mainPicture, value))
					return;
				SetProperty(ref mainPicture, value, nameof(MainPicture));
				DisplayLogoMedia = mainPicture != null;
				OnPropertyChanged(() => DisplayLogoMedia);
			}
		}

		public VehicleMedia MainPictureGeneral
		{
			get { return this.mainPictureGeneral; }
			set
			{
				if (object.Equals(this.mainPictureGeneral, value))
					return;
				SetProperty(ref mainPictureGeneral, value, nameof(MainPictureGeneral));
			}
		}

		public bool IsExposeImagesVisible
		{
			get
			{
				return this.isExposeImagesVisible;
			}
			set
			{
				if (this.isExposeImagesVisible == value)
					return;
				this.isExposeImagesVisible = value;
				this.OnPropertyChanged(() => IsExposeImagesVisible);
			}
		}

		public DelegateCommand UploadCommand
		{

			get { return this.uploadCommand; }
			set
			{
				if (object.Equals(this.uploadCommand, value))
					return;

				this.uploadCommand = value;
				this.OnPropertyChanged(() => UploadCommand);
			}
		}

		public bool DisplayLogoMedia
		{
			get { return this.displayLogoMedia; }
			set
			{
				if (this.displayLogoMedia == value)
					return;

				this.displayLogoMedia = value;
				this.OnPropertyChanged(() => DisplayLogoMedia);
			}
		}

		public DelegateCommand<VehicleMedia> DeleteVehicleMediaCommand
		{
			get { return this.deleteVehicleMediaCommand; }
			set
			{
				if (object.Equals(this.deleteVehicleMediaCommand, value))
					return;

				this.deleteVehicleMediaCommand = value;
				this.OnPropertyChanged(() => DeleteVehicleMediaCommand);
			}
		}

		public DelegateCommand<VehicleMedia> DownloadVehicleMediaCommand
		{
			get { return this.downloadVehicleMediaCommand; }
			set
			{
				if (object.Equals(this.downloadVehicleMediaCommand, value))
					return;

				this.downloadVehicleMediaCommand = value;
				this.OnPropertyChanged(() => DownloadVehicleMediaCommand);
			}
		}

		public DelegateCommand<VehicleMedia> MakeItMainVehicleMediaCommand
		{
			get { return this.makeItMainVehicleMediaCommand; }
			set
			{
				if (object.Equals(this.makeItMainVehicleMediaCommand, value))
					return;

				this.makeItMainVehicleMediaCommand = value;
				this.OnPropertyChanged(() => MakeItMainVehicleMediaCommand);
			}
		}

		public DelegateCommand<VehicleMedia> MakeItExposeVehicleMediaCommand
		{
			get { return this.makeItExposeVehicleMediaCommand; }
			set
			{
				if (object.Equals(this.makeItExposeVehicleMediaCommand, value))
					return;

				this.makeItExposeVehicleMediaCommand = value;
				this.OnPropertyChanged(() => MakeItExposeVehicleMediaCommand);
			}
		}

		public DelegateCommand DeleteVideoCommand
		{

			get { return this.deleteVideoCommand; }
			set
			{
				if (object.Equals(this.deleteVideoCommand, value))
					return;

				this.deleteVideoCommand = value;
				this.OnPropertyChanged(() => DeleteVideoCommand);
			}
		}


		#region fields
		private VehicleMedia selectedMediaData;

		private VehicleMedia selectedExposeMediaData;
		#endregion

		#region fields
		private DelegateCommand<VehicleMedia> moveRightCommand;
		private DelegateCommand<VehicleMedia> moveLeftCommand;
		#endregion

    public virtual DelegateCommand<VehicleMedia> MoveRightCommand
    {
      get { return this.moveRightCommand; }
      set
      {
        if (object.Equals(this.moveRightCommand, value))
          return;

        this.moveRightCommand = value;
        this.OnPropertyChanged(() => MoveRightCommand);
      }
    }

    public virtual DelegateCommand<VehicleMedia> MoveLeftCommand
    {
      get { return this.moveLeftCommand; }
      set
      {
        if (object.Equals(this.moveLeftCommand, value))
          return;

        this.moveLeftCommand = value;
        this.OnPropertyChanged(() => MoveLeftCommand);
      }
    }

    /// <summary>
    /// Hides the first open popup found, in the order main picture, its copy, regular selection,
    /// expose selection. IsDeactivated marks it, so ShowPopupOnDeactivate reopens that same item.
    /// </summary>
    public virtual void HidePopupOnDeactivate()
    {
      if (MainPicture != null && MainPicture.IsSelected && MainPicture.IsOnTop)
      {
        MainPicture.IsOnTop = false;
        MainPicture.IsDeactivated = true;
        return;
      }

      if (MainPictureGeneral != null && MainPictureGeneral.IsSelected && MainPictureGeneral.IsOnTop)
      {
        MainPictureGeneral.IsOnTop = false;
        MainPictureGeneral.IsDeactivated = true;
        return;
      }

      if (SelectedMediaData != null && SelectedMediaData.IsOnTop)
      {
        SelectedMediaData.IsOnTop = false;
        SelectedMediaData.IsDeactivated = true;
        return;
      }

      if (SelectedExposeMediaData != null && SelectedExposeMediaData.IsOnTop)
      {
        SelectedExposeMediaData.IsOnTop = false;
        SelectedExposeMediaData.IsDeactivated = true;
        return;
      }
    }
    /// <summary>
    /// Reverses HidePopupOnDeactivate by checking the same order for the item marked as
    /// deactivated.
    /// </summary>
    public virtual void ShowPopupOnDeactivate()
    {
      if (MainPicture != null && MainPicture.IsSelected && MainPicture.IsDeactivated)
      {
        MainPicture.IsOnTop = true;
        MainPicture.IsDeactivated = false;
        return;
      }

      if (MainPictureGeneral != null && MainPictureGeneral.IsSelected && MainPictureGeneral.IsDeactivated)
      {
        MainPictureGeneral.IsOnTop = true;
        MainPictureGeneral.IsDeactivated = false;
        return;
      }

      if (SelectedMediaData != null && SelectedMediaData.IsDeactivated)
      {
        SelectedMediaData.IsOnTop = true;
        SelectedMediaData.IsDeactivated = false;
        return;
      }

      if (SelectedExposeMediaData != null && SelectedExposeMediaData.IsDeactivated)
      {
        SelectedExposeMediaData.IsOnTop = true;
        SelectedExposeMediaData.IsDeactivated = false;
        return;
      }
    }

    /// <summary>
    /// Called when a main image is clicked. Null or already-selected images are ignored. Otherwise
    /// both list selections are cleared and the other of the two main-picture objects loses its
    /// selection, because MainPicture and MainPictureGeneral are distinct objects.
    /// </summary>
    public virtual void ClearSelection(VehicleMedia mainImage)
    {
      if (mainImage == null || mainImage.IsSelected) return;

      SelectedExposeMediaData = null;
      SelectedMediaData = null;

      if (MainPictureGeneral == mainImage && MainPicture != null)
      {
        mainPicture.IsSelected = false;
      }
      if (MainPicture == mainImage && MainPictureGeneral != null)
      {
        mainPictureGeneral.IsSelected = false;
      }

    }

    /// <summary>
    /// Main images cannot move. The helper returns the reordered list, or null when no move
    /// happens, and the bound list is replaced in the helper's order.
    /// </summary>
    protected virtual void OnMoveRightCommand(VehicleMedia currentObject)
    {
      if (currentObject == null || currentObject.IsMain) return;
      ObservableCollection<VehicleMedia> mediaData = null;
      if (currentObject.IsExpose)
      {
        mediaData = ExposeMediaData;
      }
      else
      {
        mediaData = MediaData;
      }
      VehicleMediaPositionHelper.OnMoveRightVehicleMedia(currentObject, DbContext, mediaData, out ObservableCollection<VehicleMedia> newData);
      if (newData == null)
        return;

      if (currentObject.IsExpose)
      {
        ExposeMediaData = new ObservableCollection<VehicleMedia>(newData);
        OnPropertyChanged(() => ExposeMediaData);
      }
      else
      {
        MediaData = new ObservableCollection<VehicleMedia>(newData);
        OnPropertyChanged(() => MediaData);
      }

    }

    /// <summary>
    /// Like OnMoveRightCommand, except that the helper's list is sorted by Position before it is
    /// bound.
    /// </summary>
    protected virtual void OnMoveLeftCommand(VehicleMedia currentObject)
    {
      if (currentObject == null || currentObject.IsMain) return;

      ObservableCollection<VehicleMedia> mediaData = null;
      if (currentObject.IsExpose)
      {
        mediaData = ExposeMediaData;
      }
      else
      {
        mediaData = MediaData;
      }

      VehicleMediaPositionHelper.OnMoveLeftVehicleMedia(currentObject, DbContext, mediaData, out ObservableCollection<VehicleMedia> newData);
      if (newData == null)
        return;

      if (currentObject.IsExpose)
      {
        ExposeMediaData = new ObservableCollection<VehicleMedia>(newData.OrderBy(x => x.Position));
        OnPropertyChanged(() => ExposeMediaData);
      }
      else
      {
        MediaData = new ObservableCollection<VehicleMedia>(newData.OrderBy(x => x.Position));
        OnPropertyChanged(() => MediaData);
      }
    }

    /// <summary>
    /// Restores the interval options, loads this service's log lines, and finds the telematics data
    /// by following the vehicle's plate link to the number plate and its location row. The current
    /// kilometers come from that row. Both next-service displays are then raised with the new data.
    /// </summary>
    protected virtual void InitService()
    {
      ReloadServiceAfter();
      DbContext.VehicleServiceLine.Where(x => x.VehicleServiceId == VehicleService.Id).OrderByDescending(x => x.To).ThenByDescending(x => x.From).Load();
      // Copies all of Local, so lines tracked earlier by this context are included too.
      VehicleServiceLines = new ObservableCollection<VehicleServiceLine>(DbContext.VehicleServiceLine.Local);

      VehicleNumberPlate plateNumber = DbContext.VehicleNumberPlate.FirstOrDefault(x => x.VehicleId == EditObject.Id);
      if (plateNumber != null)
      {
        NumberPlate numberPlate = DbContext.NumberPlate.FirstOrDefault(x => x.Id == plateNumber.NumberPlateId);
        if (numberPlate != null)
          telematicsData = DbContext.LocationDataInfo.FirstOrDefault(x => x.PlateNumberId == numberPlate.Id);
      }

      if (telematicsData != null)
        currentVehicleKilometers = telematicsData.FMSVehicleKM;

      OnPropertyChanged(() => VehicleNextServiceHours);
      OnPropertyChanged(() => VehicleNextServiceKilometers);
    }
    /// <summary>
    /// Fills SelectedServiceAfter from the flags stored on VehicleService. With ServiceAfterHours
    /// on and kilometers off, it adds "Hours" only. The following call then re-applies the flags,
    /// and since they already match, those setters return without clearing anything.
    /// </summary>
    protected virtual void ReloadServiceAfter()
    {
      foreach (string value in ServiceAfter)
      {
        if (value.Equals(serviceAfter[0]) && VehicleService.ServiceAfterHours)
          SelectedServiceAfter.Add(value);
        if (value.Equals(serviceAfter[1]) && VehicleService.ServiceAfterKilometers)
          SelectedServiceAfter.Add(value);
      }
      OnServiceAfterSelectionChangedCommand();
    }

    /// <summary>
    /// Derives both flags from the selected option strings. Deselecting an option runs its setter,
    /// which clears that option's stored values.
    /// </summary>
    protected virtual void OnServiceAfterSelectionChangedCommand()
    {
      IsHourSelected = SelectedServiceAfter.Any(x => x.Equals(serviceAfter[0]));
      IsKimometerSelected = SelectedServiceAfter.Any(x => x.Equals(serviceAfter[1]));
    }

    /// <summary>
    /// Opens the log dialog in New mode with the current selection, the enabled options and both
    /// intervals. It then rebuilds the list from Local and recomputes the hours countdown.
    /// </summary>
    protected virtual void OnAddLogCommand()
    {
      FormController<VehicleServiceLine, VehicleServiceLogForm> controller = new FormController<VehicleServiceLine, VehicleServiceLogForm>(SelectedServiceLog, DataAction.New, DbContext, VehicleService.Id, IsKimometerSelected, IsHourSelected, VehicleServiceKilometers, VehicleServiceHours);
      controller.ShowDialog();
      var temp = DbContext.VehicleServiceLine.Local.Where(x => x.VehicleServiceId == VehicleService.Id).OrderByDescending(x => x.To).ThenByDescending(x => x.From).ToList();
      VehicleServiceLines = new ObservableCollection<VehicleServiceLine>(temp);
      OnPropertyChanged(() => VehicleNextServiceHours);
    }
    /// <summary>
    /// Same flow as OnAddLogCommand but in Edit mode. The command can run only with a selected
    /// line.
    /// </summary>
    protected virtual void OnUpdateLogCommand()
    {
      FormController<VehicleServiceLine, VehicleServiceLogForm> controller = new FormController<VehicleServiceLine, VehicleServiceLogForm>(SelectedServiceLog, DataAction.Edit, DbContext, VehicleService.Id, IsKimometerSelected, IsHourSelected, VehicleServiceKilometers, VehicleServiceHours);
      controller.ShowDialog();
      var temp = DbContext.VehicleServiceLine.Local.Where(x => x.VehicleServiceId == VehicleService.Id).OrderByDescending(x => x.To).ThenByDescending(x => x.From).ToList();
      VehicleServiceLines = new ObservableCollection<VehicleServiceLine>(temp);
      OnPropertyChanged(() => VehicleNextServiceHours);
    }

    /// <summary>
    /// Read from the setup table in InitComponents. SetInternalCode uses it to pick the sale number
    /// series for commission sales.
    /// </summary>
    public bool UseCommissionNumber
    {
      get { return this.useCommissionNumber; }
      set
      {
        if (this.useCommissionNumber == value)
          return;

        this.useCommissionNumber = value;
        OnPropertyChanged(() => UseCommissionNumber);
      }
    }

    /// <summary>
    /// The base check runs first. If it finds nothing, any tracked entry in the Added, Modified or
    /// Deleted state counts as a change when it is the sale, the service, a media item in the
    /// regular, expose or video lists, or the main picture. Those lists must already be built by
    /// LoadMediaData.
    /// </summary>
    public override bool HasChanges()
    {
      bool anyChange = base.HasChanges();

      if (anyChange)
        return anyChange;

      foreach (DbEntityEntry entityInfo in DbContext.ChangeTracker.Entries())
      {
        if (entityInfo.Entity == VehicleSale || entityInfo.Entity == VehicleService
            || MediaData.Contains<object>(entityInfo.Entity)
            || ExposeMediaData.Contains<object>(entityInfo.Entity)
            || Videos.Contains<object>(entityInfo.Entity)
            || entityInfo.Entity == MainPicture)
        {
          if (entityInfo.State == EntityState.Added || entityInfo.State == EntityState.Modified || entityInfo.State == EntityState.Deleted)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Queries this vehicle's stored media and replaces the delete queue with the blob names of its
    /// images only. Videos are not queued. Every media row is then marked for deletion.
    /// </summary>
    protected virtual void DeleteVehicleMedia()
    {
      List<VehicleMedia> vehicleMedia = DbContext.VehicleMedia.Where(x => x.VehicleId == EditObjectId).ToList();
      blobForDelete = new List<string>();

      foreach (VehicleMedia item in vehicleMedia)
      {
        if (item.IsImage)
        {
          blobForDelete.Add(item.BlobName);
        }
      }
      DbContext.VehicleMedia.RemoveRange(vehicleMedia);
    }

    /// <summary>
    /// Returns at once for existing vehicles unless changeNumber is set. On a commission sale with
    /// commission numbering on, the code comes from the sale series. Otherwise it comes from the
    /// vehicle series. InitComponents calls it with the save flags off, and SaveChanges with them
    /// on.
    /// </summary>
    protected virtual void SetInternalCode(bool saveGeneratedNumberSeries = false, bool reloadLine = false, bool changeNumber = false, string numberSeries = "Vehicle",
      string numberSeriesSale = "VehicleSale")
    {
      if (DataAction != DataAction.New && !changeNumber)
        return;

      if (UseCommissionNumber && VehicleSale.Commision)
        EditObject.Code = Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(saveGeneratedNumberSeries, reloadLine, DbContext, numberSeriesSale, true);
      else
        EditObject.Code = Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(saveGeneratedNumberSeries, reloadLine, DbContext, numberSeries, true);
    }

    /// <summary>
    /// Only the text "true", ignoring case, enables commission numbering. A missing row, a blank
    /// value or any other text gives false.
    /// </summary>
    protected virtual bool GetUseCommissonNumberSetting()
    {
      var setup = DbContext.Setup.FirstOrDefault(x => x.Name == "Vehicle.UseCommissionNumber");
      var value = setup?.Value;
      if (string.IsNullOrWhiteSpace(value))
        return false;

      if (value.Equals("true", StringComparison.OrdinalIgnoreCase))
        return true;

      return false;
    }

    /// <summary>
    /// Requires an owner. The dialog receives the owner's open company currency, or 0 when there is
    /// none. Afterwards the shown currencies are re-read, and the history button is enabled when
    /// Local holds a finance row for this vehicle.
    /// </summary>
    protected virtual void OnUpdateFinanceCommand()
    {
      var currentCompanyFinance = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == Owner.Id && x.ThruDate == null);
      var depositCyId = currentCompanyFinance?.CurrencyId ?? 0;

      new FormController<VehicleFinance, VehicleFinanceForm>(Finance, DataAction.Edit, DbContext, EditObjectId, depositCyId).ShowDialog();
      var localData = new List<VehicleFinance>(DbContext.VehicleFinance.Local.Where(x => x.VehicleId == EditObject.Id));

      DepositCy = DbContext.Currency.ToList().SingleOrDefault(x => x.Id == Finance.DepositCyId);
      MonthlyPriceCurrency = DbContext.Currency.ToList().SingleOrDefault(x => x.Id == Finance.MonthlyPriceCurrencyId);
      PurchaseCurrency = DbContext.Currency.ToList().SingleOrDefault(x => x.Id == Finance.PurchaseCurrencyId);
      EnableVehicleFinanceHistoryButton = localData.Count > 0;
    }

    /// <summary>
    /// The order of steps matters. DataActionOperations creates or loads the entities that
    /// InitFinanceObject and every later step read. The insurance categories and a full insurance
    /// load must come before LoadInsurances, which searches Local. The commission flag is captured
    /// only after loading, so UpdateFinance can compare against it.
    /// </summary>
    public override void InitModel()
    {
      DialogResult = false;
      IsDetail = false;
      SettingsTabVisible = true;

      // The setup name is matched ignoring case. A value that bool.TryParse cannot read leaves the
      // tab visible.
      var settings = DbContext.Setup.SingleOrDefault(x => string.Compare(x.Name, "VehicleSettings.Visible", true) == 0);
      if (!string.IsNullOrWhiteSpace(settings.Value))
      {
        var value = true;
        if (bool.TryParse(settings.Value, out value))
          SettingsTabVisible = value;
      }

      DepositCy = null;
      PurchaseCurrency = null;
      MonthlyPriceCurrency = null;
      trailerCategoryId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.VehicleType, (int)VehicleCategoryEnum.Trailer);

      // The storage client is connected with the current database name before any media is loaded.
      BlobClient = AzureBlobStorageClient.GetInstance();
      BlobClient.Connect(ValteMexSettings.AzureBlobStorageConnectionString, DbContext.GetDatabaseName());

      DataActionOperations();
      InitFinanceObject();
      EnableVehicleFinanceHistoryButton = Finance.VehicleId != 0;
      var active = DbContext.Company.Where(x => x.IsActive).ToList();
      Owners = new ObservableCollection<Company>(active);

      cmrInsuranceCategory = GetInsuranceCategory(VehicleInsuranceTypeEnum.Cmr);
      cascoInsuranceCategory = GetInsuranceCategory(VehicleInsuranceTypeEnum.Casco);
      tplInsuranceCategory = GetInsuranceCategory(VehicleInsuranceTypeEnum.Tpl);

      DbContext.VehicleInsurance.Load();
      LoadInsurances();

      if (DataAction == DataAction.Edit || DataAction == DataAction.Delete)
      {
        VehicleModel = DbContext.VehicleModel.FirstOrDefault(x => x.Id == EditObject.ModelId);
        // The brand is derived from the loaded model's BrandId.
        VehicleBrand = DbContext.VehicleBrand.FirstOrDefault(x => x.Id == VehicleModel.BrandId);
      }
      else
      {
        VehicleModel = null;
        VehicleBrand = null;
        // New vehicles start active, which keeps the publication flags that IsActive would
        // otherwise clear.
        EditObject.IsActive = true;
      }

      InitComponents();

      DbContext.VehicleSetting.Where(x => x.VehicleId == EditObject.Id).OrderByDescending(x => x.FromDate).Load();
      // The open setting is the one without a ThruDate. Without one, a new unsaved setting is
      // used, and its VehicleId of 0 keeps the history button disabled.
      Setting = DbContext.VehicleSetting.Local.Where(x => !x.ThruDate.HasValue).FirstOrDefault() ?? new VehicleSetting();

      EnableVehicleSettingsHistoryButton = Setting.VehicleId != 0;
      currentCode = EditObject.Code;
      isCurrentCommision = VehicleSale.Commision;
      Currency = DbContext.GetMasterCompanyCurrency();
    }

    /// <summary>
    /// Loads all finance rows and takes this vehicle's newest by FromDate. If there is none, a new
    /// row dated now is created. A row with Id 0 is added to the context at once, so it is saved
    /// unless the form is cancelled. The currency ids are captured before RefreshVehicleFinance may
    /// change them.
    /// </summary>
    protected void InitFinanceObject()
    {
      Finance = DbContext.VehicleFinance.ToList().Where(x => x.VehicleId == EditObject.Id).OrderByDescending(x => x.FromDate).FirstOrDefault();

      if (Finance == null)
      {
        Finance = new VehicleFinance();
        Finance.FromDate = DateTime.Now;
        Finance.Vehicle = EditObject;
        Finance.VehicleId = EditObject.Id;
      }

      if (Finance.Id == 0)
        DbContext.VehicleFinance.Add(Finance);

      oldFinanceDepositCyId = Finance?.DepositCyId;
      oldMonthlyPriceCurrencyId = Finance?.MonthlyPriceCurrencyId;
      oldPurchaseCurrencyId = Finance?.PurchaseCurrencyId;

      RefreshVehicleFinance(Owner);
    }
    /// <summary>
    /// Sales load before service and media, and the code preview runs with the save flags off. For
    /// an existing vehicle SetInternalCode returns immediately, so the stored code stays.
    /// </summary>
    protected void InitComponents()
    {
      InitVehicle();
      InitEquipment();
      InitSales();
      InitService();

      DbContext.VehicleMedia.Where(x => x.VehicleId == EditObject.Id).Load();
      LoadMediaData();
      UseCommissionNumber = GetUseCommissonNumberSetting();
      SetInternalCode(false, false, false, "Vehicle", "VehicleSale");
      FinanceTabErrorMessage = SetFinanceTabErrorMessage();
    }

    /// <summary>
    /// A new vehicle gets a new sale and a new service linked to it, with InitialDate set to now.
    /// An existing vehicle loads its detail, sale and service, creating linked ones when missing.
    /// Owner is assigned last, after the sale, because the Owner setter reads the sale's commission
    /// flag.
    /// </summary>
    protected void DataActionOperations()
    {
      if (DataAction == DataAction.New)
      {
        EditObject = new Vehicle();
        VehicleSale = new VehicleSale()
        {
          Vehicle = EditObject,
        };
        VehicleService = new VehicleService()
        {
          Vehicle = EditObject,
          InitialDate = DateTime.Now,
        };
      }
      else
      {
        var vehicleDetail = DbContext.VehicleDetail.FirstOrDefault(x => x.Id == EditObjectId);
        PlateNumber = vehicleDetail.PlateNumber;
        // Single throws unless exactly one vehicle has this Id.
        EditObject = DbContext.Vehicle.Single(x => x.Id == EditObjectId);
        VehicleSale = DbContext.VehicleSale.SingleOrDefault(x => x.VehicleId == EditObject.Id);

        if (VehicleSale == null)
        {
          VehicleSale = new VehicleSale();
          VehicleSale.VehicleId = EditObject.Id;
          VehicleSale.Vehicle = EditObject;
        }
        VehicleService = DbContext.VehicleService.SingleOrDefault(x => x.VehicleId == EditObject.Id);
        if (VehicleService == null)
        {
          VehicleService = new VehicleService();
          VehicleService.VehicleId = EditObject.Id;
          VehicleService.Vehicle = EditObject;           
          VehicleService.InitialDate = DateTime.Now;
        }
        Owner = EditObject.Owner;
        originalNo = EditObject.Code;
      }
    }

    /// <summary>
    /// The active checkbox shows as checked only while the vehicle is active and the sale is not in
    /// the secret circle.
    /// </summary>
    public bool CheckboxActive
    {
      get => IsActive && !SecretCircle;
    }

    /// <summary>
    /// Deactivating a vehicle also clears the sale's publication flags through SetCheckboxValues.
    /// </summary>
    public bool IsActive
    {
      get => EditObject.IsActive;
      set
      {
        if (IsActive == value)
          return;

        EditObject.IsActive = value;
        SetCheckboxValues(value);
        OnPropertyChanged(() => CheckboxActive);
        OnPropertyChanged("CheckboxActive");
        OnPropertyChanged("IsActive");
      }
    }

    /// <summary>
    /// Acts only on deactivation. Reactivating leaves every publication flag off until each is set
    /// again.
    /// </summary>
    protected void SetCheckboxValues(bool state)
    {
      if (state)
        return;

      VehicleSale.Public = false;
      VehicleSale.ShowOnWebsite = false;
      VehicleSale.MobileDe = false;
      VehicleSale.Newsletter = false;
      VehicleSale.TopSecret = false;
      VehicleSale.SecretCircle = false;
    }
  }
}
