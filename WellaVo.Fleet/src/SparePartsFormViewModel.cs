using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Represents the view model for spare parts vehicle forms.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class SparePartsFormViewModel : VehicleFormViewModelBase
    {
        #region Fields
        private SaleItemCategoryEnum saleCategory;
        private TagLink taglink;
        private List<TagType> tagTypes;
        private List<Tag> tags;
        private ObservableCollection<TagLink> tagLinks;
        private List<string> tagLevels;
        private DelegateCommand addTagCommand;
        private DelegateCommand updateTagCommand;
        private DelegateCommand deleteTagCommand;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SparePartsFormViewModel"/> class.
        /// </summary>
        public SparePartsFormViewModel()
        {
            AddTagCommand = new DelegateCommand(OnAddTagCommand);
            UpdateTagCommand = new DelegateCommand(OnUpdateTagCommand, () => TagLink != null);
            DeleteTagCommand = new DelegateCommand(OnDeleteTagCommand, () => TagLink != null);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the current value on <see cref="VatRates"/>.
        /// </summary>
        public override ObservableCollection<VatRate> VatRates
        {
            get
            {
                // The getter hits the database on every read, loading only rates without an end
                // date; Local then also holds any rates already tracked by this context, including
                // ended ones.
                DbContext.VatRate.Where(x => !x.ThruDate.HasValue).Load();
                return DbContext.VatRate.Local;
            }
        }

        /// <summary>
        /// Gets or sets the current value on <see cref="TagTypes"/>.
        /// </summary>
        public List<TagType> TagTypes
        {
            get
            {
                return this.tagTypes;
            }
            set
            {
                // Reference equality on the list, so assigning a new list with the same items
                // still raises the change notification.
                if (Equals(this.tagTypes, value))
                {
                    return;
                }
                this.tagTypes = value;
                OnPropertyChanged(nameof(this.TagTypes));
            }
        }

        /// <summary>
        /// Gets or sets the current value on <see cref="Tags"/>.
        /// </summary>
        public List<Tag> Tags
        {
            get
            {
                return this.tags;
            }
            set
            {
                if (Equals(this.tags, value))
                {
                    return;
                }
                this.tags = value;
                OnPropertyChanged(nameof(this.Tags));
            }
        }

        /// <summary>
        /// Gets or sets the current value on <see cref="TagLink"/>.
        /// </summary>
        public TagLink TagLink
        {
            get
            {
                return this.taglink;
            }
            set
            {
                // Guard keeps the commands and the level binding from being re-notified when the
                // same link is reselected.
                if (Equals(this.taglink, value))
                {
                    return;
                }
                this.SetProperty(ref this.taglink, value);
                // Update and delete depend on a selected link, so their enabled state must be
                // refreshed after every selection change.
                this.DeleteTagCommand.RaiseCanExecuteChanged();
                this.UpdateTagCommand.RaiseCanExecuteChanged();
                // The level shown is read from the selected link, so it has to be re-read whenever
                // the selection changes.
                OnPropertyChanged(nameof(this.SelectedTagLevel));
            }
        }

        /// <summary>
        /// Gets the current value on <see cref="TagLinks"/>.
        /// </summary>
        public ObservableCollection<TagLink> TagLinks
        {
            get
            {
                return this.tagLinks;
            }
            set
            {
                if (Equals(this.tagLinks, value))
                {
                    return;
                }
                this.tagLinks = value;
                OnPropertyChanged(nameof(this.TagLinks));
            }
        }

        /// <summary>
        /// Gets the current value on <see cref="TagLevels"/>.
        /// </summary>
        public List<string> TagLevels
        {
            get
            {
                return this.tagLevels;
            }
            set
            {
                if (Equals(this.tagLevels, value))
                {
                    return;
                }
                this.tagLevels = value;
                OnPropertyChanged(nameof(this.TagLevels));
            }
        }

        /// <summary>
        /// Gets the current value on <see cref="DisplayTag"/>.
        /// </summary>
        public bool DisplayTag
        {
            // Tags are shown only for items in the Ersatz sale category, which InitModel sets for
            // spare parts.
            get { return this.saleCategory == SaleItemCategoryEnum.Ersatz; }
        }

        /// <summary>
        /// Gets or sets the current value on <see cref="SelectedTagLevel"/>.
        /// </summary>
        public string SelectedTagLevel
        {
            get
            {
                // Returns null when no link is selected.
                return this.TagLink?.Level;
            }
            set
            {
                if (this.TagLink == null || Equals(this.SelectedTagLevel, value))
                {
                    return;
                }
                // Writes straight into the tracked entity, so the change is persisted with the
                // next save of this context.
                TagLink.Level = value;
                OnPropertyChanged(nameof(this.SelectedTagLevel));
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// Gets or sets the <see cref="AddTagCommand"/> command.
        /// </summary>
        public DelegateCommand AddTagCommand
        {
            get => this.addTagCommand;
            set
            {
                if (Equals(this.addTagCommand, value))
                {
                    return;
                }
                this.addTagCommand = value;
                OnPropertyChanged(nameof(this.AddTagCommand));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="UpdateTagCommand"/> command.
        /// </summary>
        public DelegateCommand UpdateTagCommand
        {
            get => this.updateTagCommand;
            set
            {
                if (Equals(this.updateTagCommand, value))
                {
                    return;
                }
                this.updateTagCommand = value;
                OnPropertyChanged(nameof(this.UpdateTagCommand));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DeleteTagCommand"/> command.
        /// </summary>
        public DelegateCommand DeleteTagCommand
        {
            get => this.deleteTagCommand;
            set
            {
                if (Equals(this.deleteTagCommand, value))
                {
                    return;
                }
                this.deleteTagCommand = value;
                OnPropertyChanged(nameof(this.DeleteTagCommand));
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Initializes the model.
        /// </summary>
        public override void InitModel()
        {
            base.InitModel();
            var sectionHeader = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SparePartsDetails", null, null);

            // Header format takes four values; the order is decided by the base class.
            SetFormHeaderText(sectionHeader, "{0}-{1}/{2} {3}");
            SetTriggerTexts();

            // Spare parts are never trailers themselves, only linked to one.
            IsTrailer = false;
            saleCategory = SaleItemCategoryEnum.Ersatz;

            UpdateSettingsCommand = new DelegateCommand(OnUpdateSettingsCommand);

            if (DataAction != DataAction.DataInsert)
            {
                // Edit and delete callers pass the plate number as the second parameter; insert
                // passes none.
                PlateNumber = (string)Parameters[1];
            }

            // Offers only active trailers that are free, plus the trailer already set in the
            // settings so the current choice stays selectable.
            DbContext.TrailersWithoutLink.Where(x => (!x.IsAttached || x.Id == Setting.TrailerId) && x.IsActive).Load();
            Trailers = DbContext.TrailersWithoutLink.Local;

            if (DataAction == DataAction.DataInsert)
            {
                //Standardwert für Einsatzzwecke
                var welfarePurposeCategoryId = CategoryEnums.GetCategory(DbContext, CategoryTypeEnum.VehiclePurpose, 3).Id;
                // If the usage list lacks that category, usage is null and the next lines throw.
                var usage = UsageList.FirstOrDefault(x => x.Id == welfarePurposeCategoryId);
                // A fresh GUID fills the VIN, since spare parts have no real one but the field
                // must be set and distinct.
                this.EditObject.VIN = Guid.NewGuid().ToString();
                this.EditObject.Usage = usage;
                this.EditObject.UsageId = usage.Id;
            }

            // The override ignores these arguments and always uses the spare part number series.
            SetInternalCode(numberSeries: "SparePart", numberSeriesSale: "SparePartSale");

            TagTypes = DbContext.TagType.ToList();

            // Only links of this vehicle are loaded; the collection is a snapshot, so later
            // additions to Local are not reflected.
            DbContext.TagLink.Where(x => x.VehicleId.HasValue && x.VehicleId.Value == EditObjectId).Load();
            TagLinks = new ObservableCollection<TagLink>(DbContext.TagLink.Local);
        }

        /// <summary>
        /// Set the internal code and vehicle identification.
        /// </summary>
        protected override void SetInternalCode(bool saveGeneratedNumberSeries = false, bool reloadLine = false, bool changeNumber = false, string numberSeries = "SparePart", string numberSeriesSale = "SparePartSale")
        {
            // Series names are fixed here so every caller, including the base class, numbers spare
            // parts from the same series.
            base.SetInternalCode(saveGeneratedNumberSeries, reloadLine, changeNumber, "SparePart", "SparePartSale");
        }

        /// <summary>
        /// Updates the number setting.
        /// </summary>
        private void OnUpdateSettingsCommand()
        {
            // False is forwarded to the base implementation for all spare parts.
            base.OnUpdateSettingsCommand(false);
        }

        /// <summary>
        /// Executes the <see cref="AddTagCommand"/> command.
        /// </summary>
        private void OnAddTagCommand()
        {
            var fc = new FormController<TagLink, SparePartsTagForm>(0, DataAction.DataInsert, DbContext, EditObject);
            if (fc.ShowDialog())
            {
                // Rebuilds the list from tracked links of this object, so links added in the
                // dialog but not yet saved appear too.
                TagLinks = new ObservableCollection<TagLink>(DbContext.TagLink.Local.Where(x => x.Vehicle == EditObject));
            }
        }

        /// <summary>
        /// Executes the <see cref="UpdateTagCommand"/> command.
        /// </summary>
        private void OnUpdateTagCommand()
        {
            // The dialog edits the same tracked instance, so changes show up without rebuilding
            // the list.
            var id = TagLink.Id;
            var fc = new FormController<TagLink, SparePartsTagForm>(id, DataAction.DataUpdate, DbContext, EditObject, TagLink);
            fc.ShowDialog();
        }

        /// <summary>
        /// Executes the <see cref="DeleteTagCommand"/> command.
        /// </summary>
        private void OnDeleteTagCommand()
        {
            var fc = new FormController<TagLink, SparePartsTagForm>(TagLink.Id, DataAction.DataDelete, DbContext, EditObject, TagLink);
            if (fc.ShowDialog())
            {
                // Removed from the list only when the dialog reports success.
                TagLinks.Remove(TagLink);
            }
        }
        #endregion
    }
}
