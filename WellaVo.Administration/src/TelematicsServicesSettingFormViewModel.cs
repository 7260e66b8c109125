/*
 * Drives a dialog for creating, editing or deleting one telematics service setting within a
 * category. InitModel loads or creates the entity and turns its TelematicsSettings JSON string
 * into an ExtendedTelematicsServiceSettings object, which the view edits; SaveChanges writes that
 * object back to JSON just before the base save. The numeric Type selects which group of settings
 * applies and which check IsModelValid runs: a status list, true/false colors, a single color, or
 * numeric ranges. Each color picker's list starts from the same five resource colors and leaves
 * out the colors already picked by its sibling pickers; the changed-commands rebuild these lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Stimulsoft.Base.Json;

namespace WellaVo.Administration
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so every open form has its own
    /// entity, settings object and color lists.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class TelematicsServicesSettingFormViewModel:FormViewModelBase<TelematicsServicesSetting>
    {
        /// <summary>
        /// Settings kind: 1 is true/false, 3 is numeric ranges, and the other values are handled
        /// only by AreSettingsCorrect. The Type setter copies it into
        /// TelematicsServiceSettings.Type.
        /// </summary>
        private int type;
        private TelematicsServicesCategory telematicsServicesCategory;
        private Icon icon;
        private Color automaticColor;
        /// <summary>
        /// Full palette built once by CreateColorList; every filtered list below is a subset of it.
        /// </summary>
        private List<Color> allColors;
        private ObservableCollection<Color> dangerColors;
        private ObservableCollection<Color> criticalColors;
        private ObservableCollection<Color> normalColors;
        private ObservableCollection<Color> trueColorList;
        private ObservableCollection<Color> falseColorList;
        /// <summary>
        /// The edited copy of EditObject.TelematicsSettings; the view binds to it and SaveChanges
        /// serializes it, so edits reach the entity only on save.
        /// </summary>
        private ExtendedTelematicsServiceSettings telematicsServiceSettings;
        /// <summary>
        /// Text built by AreRangesCorrect; it is empty after a check that finds no gap or
        /// intersection, and null after the clear command.
        /// </summary>
        private string rangesErrorMessage;
        private DelegateCommand chooseIconCommnad;
        private DelegateCommand clearRangeErrorMessage;
        private DelegateCommand deleteCommand;
        private DelegateCommand addCommand;
        private DelegateCommand<string> booleanValueSettingsChangedCommand;
        private DelegateCommand<string> numberValueSettingsChangedCommand;

        /// <summary>
        /// Only tested against null in IsModelValid, where null blocks saving.
        /// </summary>
        private object selectedType;
        /// <summary>
        /// The status row that DeleteCommand removes from the settings.
        /// </summary>
        private TelematicsStatus selectedStatus;

        /// <summary>
        /// AllColors must be set here, before InitModel runs InitializeColorList, because every
        /// filtered list is derived from it.
        /// </summary>
        public TelematicsServicesSettingFormViewModel()
        {
            ChooseIconCommnad = new DelegateCommand(OnChooseIconCommnad);
            ClearRangeErrorMessage=new DelegateCommand(OnClearRangeErrorMessage);
            AddCommand = new DelegateCommand(OnAddCommand);
            DeleteCommand = new DelegateCommand(OnDeleteCommand);
            BooleanValueSettingsChangedCommand = new DelegateCommand<string>(OnBooleanValueSettingsChangedCommand);
            NumberValueSettingsChangedCommand = new DelegateCommand<string>(OnNumberValueSettingsChangedCommand);
            AllColors = CreateColorList();
            TelematicsServiceSettings = new ExtendedTelematicsServiceSettings();
        }

        /// <summary>
        /// Set from Parameters[0] in InitModel; its Id becomes the foreign key of a newly created
        /// setting.
        /// </summary>
        public TelematicsServicesCategory TelematicsServicesCategory
        {
            get { return telematicsServicesCategory; }
            set
            {
                if (Equals(telematicsServicesCategory, value)) return;
                telematicsServicesCategory = value;
                OnPropertyChanged(() => TelematicsServicesCategory);
            }
        }

        public Icon Icon
        {
            get { return icon; }
            set
            {
                if (Equals(icon, value)) return;
                icon = value;
                OnPropertyChanged(() => Icon);
            }
        }

        public Color AutomaticColor
        {
            get { return automaticColor; }
            set
            {
                if (Equals(automaticColor, value)) return;
                automaticColor = value;
                OnPropertyChanged(() => AutomaticColor);
            }
        }

        /// <summary>
        /// Each read runs a Load query and then returns the context's Local collection, which holds
        /// every MeasureUnit the context has loaded. A repeated binding read therefore queries the
        /// database again.
        /// </summary>
        public ObservableCollection<MeasureUnit> MeasureUnits 
        {
            get
            {
                DbContext.MeasureUnit.Load();
                return DbContext.MeasureUnit.Local;
            }
        }

        public List<Color> AllColors
        {
            get { return allColors; }
            set
            {
                if (Equals(allColors, value)) return;
                allColors = value;
                OnPropertyChanged(() => AllColors);
            }
        }

        /// <summary>
        /// ObservableCollection uses reference equality here, so assigning a newly built list
        /// always passes this check and raises a notification.
        /// </summary>
        public ObservableCollection<Color> DangerColors
        {
            get { return dangerColors; }
            set
            {
                if (Equals(dangerColors, value)) return;
                dangerColors = value;
                OnPropertyChanged(() => DangerColors);
            }
        }

        public ObservableCollection<Color> CriticalColors
        {
            get { return criticalColors; }
            set
            {
                if (Equals(criticalColors, value)) return;
                criticalColors = value;
                OnPropertyChanged(() => CriticalColors);
            }
        }

        public ObservableCollection<Color> NormalColors
        {
            get { return normalColors; }
            set
            {
                if (Equals(normalColors, value)) return;
                normalColors = value;
                OnPropertyChanged(() => NormalColors);
            }
        }

        public ObservableCollection<Color> TrueColorList
        {
            get { return trueColorList; }
            set
            {
                if (Equals(trueColorList, value)) return;
                trueColorList = value;
                OnPropertyChanged(() => TrueColorList);
            }
        }

        public ObservableCollection<Color> FalseColorList
        {
            get { return falseColorList; }
            set
            {
                if (Equals(falseColorList, value)) return;
                falseColorList = value;
                OnPropertyChanged(() => FalseColorList);
            }
        }

        public ExtendedTelematicsServiceSettings TelematicsServiceSettings
        {
            get { return telematicsServiceSettings; }
            set
            {
                if (Equals(telematicsServiceSettings, value)) return;
                telematicsServiceSettings = value;
                OnPropertyChanged(() => TelematicsServiceSettings);
            }
        }

        /// <summary>
        /// Ordinal comparison, so null and an empty string count as different values and switching
        /// between them notifies.
        /// </summary>
        public string RangesErrorMessage
        {
            get { return rangesErrorMessage; }
            set
            {
                if (string.Equals(rangesErrorMessage, value, StringComparison.Ordinal)) return;
                rangesErrorMessage = value;
                OnPropertyChanged(() => RangesErrorMessage);
            }
        }

        public DelegateCommand ChooseIconCommnad
        {
            get { return chooseIconCommnad; }
            set
            {
                if (Equals(chooseIconCommnad, value)) return;
                chooseIconCommnad = value;
                OnPropertyChanged(() => ChooseIconCommnad);
            }
        }

        public DelegateCommand ClearRangeErrorMessage
        {
            get { return clearRangeErrorMessage; }
            set
            {
                if (Equals(clearRangeErrorMessage, value)) return;
                clearRangeErrorMessage = value;
                OnPropertyChanged(() => ClearRangeErrorMessage);
            }
        }

        public DelegateCommand DeleteCommand
        {
            get { return deleteCommand; }
            set
            {
                if (Equals(deleteCommand, value)) return;
                deleteCommand = value;
                OnPropertyChanged(() => DeleteCommand);
            }
        }

        public DelegateCommand AddCommand
        {
            get { return addCommand; }
            set
            {
                if (Equals(addCommand, value)) return;
                addCommand = value;
                OnPropertyChanged(() => AddCommand);
            }
        }

        public DelegateCommand<string> BooleanValueSettingsChangedCommand
        {
            get { return booleanValueSettingsChangedCommand; }
            set
            {
                if (Equals(booleanValueSettingsChangedCommand, value)) return;
                booleanValueSettingsChangedCommand = value;
                OnPropertyChanged(() => BooleanValueSettingsChangedCommand);
            }
        }

        public DelegateCommand<string> NumberValueSettingsChangedCommand
        {
            get { return numberValueSettingsChangedCommand; }
            set
            {
                if (Equals(numberValueSettingsChangedCommand, value)) return;
                numberValueSettingsChangedCommand = value;
                OnPropertyChanged(() => NumberValueSettingsChangedCommand);
            }
        }

        /// <summary>
        /// The early return keeps a repeated assignment of the same value from rebuilding lists.
        /// Copying into TelematicsServiceSettings.Type matters because AreSettingsCorrect and the
        /// saved JSON read the type from the settings object, not from this field.
        /// </summary>
        public int Type
        {
            get { return type; }
            set
            {
                if (type == value) return;
               SetProperty(ref type, value, "Type");
                TelematicsServiceSettings.Type = type;
                InitializeColorList();
            }
        }

        public object SelectedType
        {
            get { return selectedType; }
            set
            {
                if (Equals(selectedType, value)) return;
                selectedType = value;
                OnPropertyChanged(() => SelectedType);
            }
        }

        public TelematicsStatus SelectedStatus
        {
            get { return selectedStatus; }
            set
            {
                if (Equals(selectedStatus, value)) return;
                selectedStatus = value;
                OnPropertyChanged(() => SelectedStatus);
            }
        }

        /// <summary>
        /// Parameters[0] must be a TelematicsServicesCategory, or the cast throws. In New mode a
        /// fresh entity is linked to the category by Id. In other modes the stored row is loaded
        /// and its JSON deserialized, and a blank JSON string falls back to default settings.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            TelematicsServicesCategory = (TelematicsServicesCategory) Parameters[0];

            if (DataAction == DataAction.New)
            {
                EditObject=new TelematicsServicesSetting(){TelematicsServicesCategoryId=TelematicsServicesCategory.Id};
                TelematicsServiceSettings=new ExtendedTelematicsServiceSettings();
            }
            else
            {
                // Load puts the matching row into the context's Local cache. Single then throws if
                // that cache holds no row, or more than one, with this Id.
                DbContext.TelematicsServicesSetting.Where(x => x.Id == EditObjectId).Load();
                EditObject = DbContext.TelematicsServicesSetting.Local.Single(x => x.Id == EditObjectId);
                // String.Compare returns 0 on a match. Icon stays null when no icon in the list
                // has that id, and SingleOrDefault throws if two match.
                Icon = Icon.IconList.SingleOrDefault(x => String.Compare(x.Id, EditObject.IconName) == 0);

                if (!string.IsNullOrWhiteSpace(EditObject.TelematicsSettings))
                {
                    TelematicsServiceSettings =
                        JsonConvert.DeserializeObject<ExtendedTelematicsServiceSettings>(
                            EditObject.TelematicsSettings);
                }
                else
                {
                    TelematicsServiceSettings=new ExtendedTelematicsServiceSettings();
                }

                // Assigned through the property so a non-default type rebuilds the color lists.
                // When the type equals the current field value, the setter returns early.
                Type = TelematicsServiceSettings.Type;
            }

            // Runs in every mode because the Type setter may have returned early, or, in New mode,
            // never been called.
            InitializeColorList();
        }

        /// <summary>
        /// Edit mode needs no Add or Remove because InitModel loaded the entity into this same
        /// context, which tracks its changes. The JSON is written after Add or Remove and before
        /// base.SaveChanges, so the stored string holds the latest edits.
        /// </summary>
        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.TelematicsServicesSetting.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.TelematicsServicesSetting.Remove(EditObject);
                    break;
            }

            EditObject.TelematicsSettings = JsonConvert.SerializeObject(TelematicsServiceSettings);
            base.SaveChanges();
        }

        /// <summary>
        /// The checks run in order: a missing SelectedType fails first, then AreSettingsCorrect,
        /// which for type 3 also rewrites RangesErrorMessage as a side effect. Last come entity
        /// validation and the DisableSave delegate, which must return false for the model to count
        /// as valid.
        /// </summary>
        protected override bool IsModelValid()
        {
            if (SelectedType==null)
            {
                return false;
            }
            if (!AreSettingsCorrect())
            {
                return false;
            }
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave.Invoke(false);
        }

        /// <summary>
        /// Opens the icon chooser in View mode, preselected with the current IconName. Only a
        /// confirmed dialog changes anything, and then both the displayed Icon and the saved
        /// IconName are updated. The code relies on FormReturnValue being an Icon, since Icon.Id is
        /// read straight after the as cast.
        /// </summary>
        private void OnChooseIconCommnad()
        {
            FormController<Icon, ChooseIconForm> fc = new FormController<Icon, ChooseIconForm>(null,DataAction.View, null,
                EditObject.IconName);

            if (fc.ShowDialog())
            {
                Icon = fc.FormReturnValue as Icon;
                this.EditObject.IconName = Icon.Id;
            }
        }

        /// <summary>
        /// Each key must exist in the application resources and hold a Color. For a missing key the
        /// indexer gives null, and unboxing null to Color throws. The order here is the order shown
        /// in every picker.
        /// </summary>
        private List<Color> CreateColorList()
        {
            return new List<Color>()
            {
                (Color)Application.Current.Resources["StoppedVehicleColor"],
                (Color)Application.Current.Resources["SlowVehicleColor"],
                (Color)Application.Current.Resources["MoveVehicleColor"],
                (Color)Application.Current.Resources["OldDataColor"],
                (Color)Application.Current.Resources["NotAvailableColor"]
            };
        }

        /// <summary>
        /// Types other than 1 and 3 leave the lists as they are. A comparison with an unset (null)
        /// color is always true, so an unset color excludes nothing. Example with palette A–E,
        /// Critical=A, Danger=B and Normal unset: CriticalColors is A,C,D,E, DangerColors is
        /// B,C,D,E and NormalColors is C,D,E.
        /// </summary>
        private void InitializeColorList()
        {
            switch (Type)
            {
                    case 1:
                    // Each side leaves out the color picked on the other side, so true and false
                    // can never share a color.
                    TrueColorList =
                        new ObservableCollection<Color>(AllColors.Where(x =>
                            x != TelematicsServiceSettings?.FalseColor));
                    FalseColorList =
                        new ObservableCollection<Color>(AllColors.Where(x =>
                            x != TelematicsServiceSettings?.TrueColor));
                    break;
                    case 3:
                    CriticalColors=
                        new ObservableCollection<Color>(AllColors.Where(x =>
                            x != TelematicsServiceSettings?.DangerColor &&
                            x != TelematicsServiceSettings?.NormalColor));
                    DangerColors = 
                        new ObservableCollection<Color>(AllColors.Where(x =>
                            x != TelematicsServiceSettings.CriticalColor &&
                            x != TelematicsServiceSettings.NormalColor));
                    NormalColors =
                        new ObservableCollection<Color>(AllColors.Where(x =>
                            x != TelematicsServiceSettings.CriticalColor &&
                            x != TelematicsServiceSettings.DangerColor));
                    break;
            }
        }

        /// <summary>
        /// Builds three named sub-ranges and the whole range from the settings bounds, then asks
        /// Range for gap pairs and intersection pairs. Every pair adds one localized line whose
        /// labels come from resource keys formed from each range's Name, and any pair makes the
        /// result false.
        /// </summary>
        private bool AreRangesCorrect()
        {
            bool areRangesCorrect = true;
            Range normalRange = Range.Create(TelematicsServiceSettings.NormalLower, TelematicsServiceSettings.NormalUpper, "Normal");
            Range criticalRange = Range.Create(TelematicsServiceSettings.CriticalLower, TelematicsServiceSettings.CriticalUpper, "Critical");
            Range dangerRange = Range.Create(TelematicsServiceSettings.DangerLower, TelematicsServiceSettings.DangerUpper, "Danger");
            Range main = Range.Create(TelematicsServiceSettings.MainLower, TelematicsServiceSettings.MainUpper, "Whole");

            List<Range> ranges = new List<Range>() {normalRange, criticalRange, dangerRange};

            Dictionary<Range, Range> hasGap = Range.HasGap(ranges, main);
            Dictionary<Range, Range> intersections = Range.HasIntersection(ranges, main, true, true);

            StringBuilder stringBuilder=new StringBuilder();


            if (hasGap!=null && hasGap.Any())
            {
                foreach (KeyValuePair<Range, Range> pair in hasGap)
                {
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:HasGap")+" ");
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:Between") + " ");
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:" + pair.Key.Name) + " : ");
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:" + pair.Value.Name) + Environment.NewLine);
                }

                areRangesCorrect = false;
            }

            if (intersections != null && intersections.Any())
            {
                foreach (KeyValuePair<Range, Range> pair in intersections)
                {
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:HasIntersection") + " ");
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:Between") + " ");
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:" + pair.Key.Name) + " : ");
                    stringBuilder.Append(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:" + pair.Value.Name) + Environment.NewLine);
                }

                areRangesCorrect = false;
            }

            // Always overwritten, so a check with no gap or intersection clears an earlier
            // message.
            RangesErrorMessage = stringBuilder.ToString();

            // Ranges without conflicts still fail unless all three colors are chosen. This case
            // adds no text to the message, so the form can be invalid while RangesErrorMessage is
            // empty.
            if (areRangesCorrect && TelematicsServiceSettings.NormalColor.HasValue &&
                TelematicsServiceSettings.DangerColor.HasValue && TelematicsServiceSettings.CriticalColor.HasValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Switches on the type stored in the settings object, which the Type setter keeps equal to
        /// the Type property. An unknown type is treated as invalid.
        /// </summary>
        private bool AreSettingsCorrect()
        {
            switch (TelematicsServiceSettings.Type)
            {
                // Fails on the first status whose Error is non-blank. An empty status list passes.
                case 0:
                    foreach (TelematicsStatus telematicsStatus in TelematicsServiceSettings.Statuses)
                    {
                        if (!string.IsNullOrWhiteSpace(telematicsStatus.Error))
                        {
                            return false;
                        }
                    }

                    return true;
                case 1:
                    // Both colors must be set and both display values non-null. An empty display
                    // string still passes.
                    if (TelematicsServiceSettings.TrueColor.HasValue &&
                        TelematicsServiceSettings.FalseColor.HasValue && TelematicsServiceSettings.TrueDisplayValue!=null &&
                        TelematicsServiceSettings.FalseDisplayValue!=null)
                    {
                        return true;
                    }
                    return false;
                case 2:
                    return TelematicsServiceSettings.DisplayOnlyColor.HasValue;
                case 3:
                   return AreRangesCorrect();
            }

            return false;
        }

        /// <summary>
        /// Sets the message to null rather than an empty string; the next range check writes it
        /// again.
        /// </summary>
        private void OnClearRangeErrorMessage()
        {
            RangesErrorMessage = null;
        }

        /// <summary>
        /// Does nothing when no status row is selected.
        /// </summary>
        private void OnDeleteCommand()
        {
            if (SelectedStatus!=null)
            {
                TelematicsServiceSettings.Statuses.Remove(SelectedStatus);
            }
        }

        /// <summary>
        /// Appends a blank status; whether it is acceptable is decided later through its Error when
        /// the model is validated.
        /// </summary>
        private void OnAddCommand()
        {
            TelematicsServiceSettings.Statuses.Add(new TelematicsStatus());
        }

        /// <summary>
        /// "1" rebuilds the true list against the current false color, and "2" rebuilds the false
        /// list against the current true color. Any other argument does nothing.
        /// </summary>
        private void OnBooleanValueSettingsChangedCommand(string type)
        {
            switch (type)
            {
                case "1":
                    TrueColorList = new ObservableCollection<Color>(AllColors.Where(x =>
                        x != TelematicsServiceSettings.FalseColor).ToList());
                    OnPropertyChanged(() => TrueColorList);
                    break;
                case "2":
                    FalseColorList =
                        new ObservableCollection<Color>(AllColors.Where(x =>
                            x != TelematicsServiceSettings.TrueColor).ToList());
                    OnPropertyChanged(() => FalseColorList);
                    break;
            }
        }

        /// <summary>
        /// Each case rebuilds two of the three range lists and keeps the third, using the same
        /// exclusion rule as InitializeColorList. "1" keeps CriticalColors, "2" keeps NormalColors
        /// and "3" keeps DangerColors. Any other argument does nothing.
        /// </summary>
        private void OnNumberValueSettingsChangedCommand(string type)
        {
            switch (type)
            {
                case "1":
                    NormalColors=new ObservableCollection<Color>(AllColors.Where(x =>
                        x != TelematicsServiceSettings.CriticalColor &&
                        x != TelematicsServiceSettings.DangerColor).ToList());
                    DangerColors=new ObservableCollection<Color>(AllColors.Where(x =>
                        x != TelematicsServiceSettings.CriticalColor &&
                        x != TelematicsServiceSettings.NormalColor).ToList());
                    OnPropertyChanged(()=>NormalColors);
                    OnPropertyChanged(()=>DangerColors);
                    break;
                case "2":
                    CriticalColors=new ObservableCollection<Color>(AllColors.Where(x =>
                        x != TelematicsServiceSettings.NormalColor &&
                        x != TelematicsServiceSettings.DangerColor).ToList());
                    DangerColors=new ObservableCollection<Color>(AllColors.Where(x =>
                        x != TelematicsServiceSettings.CriticalColor &&
                        x != TelematicsServiceSettings.NormalColor).ToList());
                    OnPropertyChanged(() => CriticalColors);
                    OnPropertyChanged(()=>DangerColors);
                    break;
                case "3":
                    NormalColors=new ObservableCollection<Color>(AllColors.Where(x =>
                        x != TelematicsServiceSettings.CriticalColor &&
                        x != TelematicsServiceSettings.DangerColor).ToList());
                    CriticalColors=new ObservableCollection<Color>(AllColors.Where(x =>
                        x != TelematicsServiceSettings.NormalColor &&
                        x != TelematicsServiceSettings.DangerColor).ToList());
                    OnPropertyChanged(()=>CriticalColors);
                    OnPropertyChanged(()=>NormalColors);
                    break;
            }
        }
    }
}
