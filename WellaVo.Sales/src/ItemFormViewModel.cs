/*
 * Drives an edit form for one sale item, either a product or a service, chosen by the int in
 * Parameters[0]. InitModel loads or creates the item and its related data on a single DbContext:
 * picture, supplier list, skill link and tag links. The user's edits are kept as tracked entities
 * or pending flags, and SaveChanges queues every insert and removal on that context before handing
 * over to base.SaveChanges. InitModel must run before SelectedLevel, IsReserved or the selection
 * setters are used, since they dereference EditObject and SkillLink. The tag commands pass the
 * same context to ItemTagForm dialogs.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using DataAction = WellaVo.Infrastructure.DataAction;

namespace WellaVo.Sales
{
	/// <summary>
	/// NonShared makes MEF build a fresh instance for each import, so every open form has its own
	/// fields, commands and tracked state.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class ItemFormViewModel : FormViewModelBase<Item>
	{
		#region Private Fields

		/// <summary>
		/// Read once when the instance is built; CheckForMandatoryData adds it to
		/// NotificationMessages when the VatRate table yields no rows.
		/// </summary>
		private string vatRatesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:VatRatesRequiredNotificationMessage");
		/// <summary>
		/// Set in InitModel from Parameters[0]; it chooses the measure units, the visibility flags
		/// and the item category for new items.
		/// </summary>
		private SaleItemCategoryEnum saleCategory;
		/// <summary>
		/// Assigned only for new items; AddPriceListLineNewItem uses its Id to find the active
		/// price list, and that method runs only for DataAction.New.
		/// </summary>
		private Category category;
		/// <summary>
		/// The row linking the item, through ResourceGuid and table name, to its picture. LoadLogo
		/// finds it and StoreLogo creates it; a non-null value means the picture is already linked.
		/// </summary>
		private FilecabinetUsage fileCabinetUsage;
		/// <summary>
		/// Both flags stay true until a non-null selection has been handled once. This lets
		/// InitModel restore a stored skill type and skill without the change handlers wiping the
		/// loaded link.
		/// </summary>
		private bool firstCallSelectedSkillType = true;
		private bool firstCallSelectedSkill = true;
		private SkillType selectedSkillType;
		private Skill selectedSkill;
		private SkillLink link;
		private TagLink taglink;
		/// <summary>
		/// True when InitModel found a stored SkillLink; StoreLink uses it to choose between
		/// removing the link and adding one.
		/// </summary>
		private bool hasSkillLink;

		#endregion Private Fields
		#region Private Fields

        private string headerText;
        private List<SkillType> skillTypes;
        private List<Skill> skills;
        private ObservableCollection<Company> suppliers;
        private List<string> skillLevels;
        private List<TagType> tagTypes;
        private List<Tag> tags;
        private ObservableCollection<TagLink> tagLinks;
        private List<string> tagLevels;
        private Filecabinet logo;
        private bool displayLogo;
        private string noImageText;
        private string logoLabel;
        private DelegateCommand uploadImageCommand;
        private DelegateCommand downloadImageCommand;
        private DelegateCommand removeImageCommand;
        private string companyName;
        private bool companyVisible;
        private DelegateCommand addTagCommand;
        private DelegateCommand updateTagCommand;
        private DelegateCommand deleteTagCommand;
        #endregion Private Fields
		#region Constructor

		public ItemFormViewModel()
		{
			// Update and Delete are enabled only while a TagLink is selected; the TagLink setter
			// raises CanExecuteChanged so the buttons follow the selection.
			this.UploadImageCommand = new DelegateCommand(this.OnUploadImageCommand);
			this.DownloadImageCommand = new DelegateCommand(this.OnDownloadImageCommand);
			this.RemoveImageCommand = new DelegateCommand(this.OnRemoveImageCommand);
			this.AddTagCommand = new DelegateCommand(this.OnAddSkillCommand);
			this.UpdateTagCommand = new DelegateCommand(this.OnUpdateSkillCommand, () => this.TagLink != null);
			this.DeleteTagCommand = new DelegateCommand(this.OnDeleteSkillCommand, () => this.TagLink != null);
		}

		#endregion Constructor

		#region Public Properties

		/// <summary>
		/// Each read queries the VatRate table again and returns a new collection sorted by Value,
		/// so CheckForMandatoryData and every binding read also hit the database.
		/// </summary>
		public ObservableCollection<VatRate> VatRates
		{
			get
			{
				this.DbContext.VatRate.Load();

				return new ObservableCollection<VatRate>(
							this.DbContext.VatRate.Local.OrderBy(x => x.Value));
			}
		}

		/// <summary>
		/// Products load every unit outside the timeCat category; services load only units in
		/// timeCat or distanceCat. Local holds every MeasureUnit the context tracks, so units
		/// loaded by earlier queries on this context also show up.
		/// </summary>
		public ObservableCollection<MeasureUnit> MeasureUnits
		{
			get
			{
				var timeCat = CategoryEnums.GetCategory(CategoryTypeEnum.MeasureUnit, 1);
				var distanceCat = CategoryEnums.GetCategory(CategoryTypeEnum.MeasureUnit, 2);

				if (this.saleCategory == SaleItemCategoryEnum.Product)
				{
					this.DbContext.MeasureUnit.Where(x => x.CategoryId != timeCat.Id).Load();
				}
				else
				{
					this.DbContext.MeasureUnit.Where(x => x.CategoryId == timeCat.Id || x.CategoryId == distanceCat.Id).Load();
				}

				return this.DbContext.MeasureUnit.Local;
			}
		}

        public string HeaderText
        {
            get => this.headerText;
            set
            {
                if (string.Equals(this.headerText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.headerText = value;
                this.OnPropertyChanged("HeaderText");
            }
        }

		public bool IsReserved => this.EditObject.IsReserved;


		public bool IsProductVisibility => this.saleCategory != SaleItemCategoryEnum.Product;

		public bool CodesVisibility => this.saleCategory == SaleItemCategoryEnum.Product;

		/// <summary>
		/// True only when updating a reserved item; new items are never read-only, and a Delete of
		/// a reserved item gives false here.
		/// </summary>
		public override bool IsReadOnly => this.DataAction == DataAction.Update && this.EditObject.IsReserved;

		/// <summary>
		/// New items are always enabled. Otherwise a reserved item disables the controls, so for a
		/// Delete of a reserved item this is false even though IsReadOnly is false too.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return this.DataAction == DataAction.New || !this.EditObject.IsReserved;
			}
		}

        /// <summary>
        /// Returns null both when there is no picture and when removal is pending (DisplayLogo
        /// false). Logo itself is kept so StoreLogo can still delete its usage row at save.
        /// </summary>
        public byte[] Image
		{
			get
			{
				if (this.Logo == null || !this.DisplayLogo)
				{
					return null;
				}

				return this.Logo.FileContent;
			}
		}

		#region Skills & Language
		/// <summary>
		/// After the value is stored, SelectedSkillTypeChanged reloads the skill list and, past the
		/// first call, clears the chosen skill and level.
		/// </summary>
		public SkillType SelectedSkillType
		{
			get => this.selectedSkillType;
            set
            {
                if (Equals(this.selectedSkillType, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedSkillType, value);
                this.SelectedSkillTypeChanged();
            }
		}

        public List<SkillType> SkillType
        {
            get => this.skillTypes;
            set
            {
                if (Equals(this.skillTypes, value))
                {
                    return;
                }

                this.skillTypes = value;
                this.OnPropertyChanged("SkillType");
            }
        }

        public List<Skill> Skill
        {
            get => this.skills;
            set
            {
                if (Equals(this.skills, value))
                {
                    return;
                }

                this.skills = value;
                this.OnPropertyChanged("Skill");
            }
        }

        public ObservableCollection<Company> Suppliers
        {
            get => this.suppliers;
            set
            {
                if (Equals(this.suppliers, value))
                {
                    return;
                }

                this.suppliers = value;
                this.OnPropertyChanged("Suppliers");
            }
        }

		public Skill SelectedSkill
		{
			get => this.selectedSkill;
            set
            {
                if (Equals(this.selectedSkill, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedSkill, value);
                this.SelectedSkillChanged();
            }
		}

		public SkillLink SkillLink
		{
			get => this.link;
            set
            {
                if (Equals(this.link, value))
                {
                    return;
                }

                // SelectedLevel reads through SkillLink, so replacing the link must also refresh
                // the level binding.
                this.SetProperty(ref this.link, value);
                this.OnPropertyChanged("SelectedLevel");
            }
		}

        public List<string> SkillLevel
        {
            get => this.skillLevels;
            set
            {
                if (Equals(this.skillLevels, value))
                {
                    return;
                }

                this.skillLevels = value;
                this.OnPropertyChanged("SkillLevel");
            }
        }

		public bool DisplaySkill => this.saleCategory == SaleItemCategoryEnum.Service;

		/// <summary>
		/// Reads and writes Level directly on SkillLink, so the link must already exist; InitModel
		/// always sets one. The setter compares against the current level first.
		/// </summary>
		public string SelectedLevel
		{
			get => this.SkillLink.Level;
            set
            {
                if (string.Equals(this.SelectedLevel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SkillLink.Level = value;
                this.OnPropertyChanged("SelectedLevel");
            }
		}
		#endregion Skills & Languuage

		#region Advisor
        public List<TagType> TagTypes
        {
            get => this.tagTypes;
            set
            {
                if (Equals(this.tagTypes, value))
                {
                    return;
                }

                this.tagTypes = value;
                this.OnPropertyChanged("TagTypes");
            }
        }

        public List<Tag> Tags
        {
            get => this.tags;
            set
            {
                if (Equals(this.tags, value))
                {
                    return;
                }

                this.tags = value;
                this.OnPropertyChanged("Tags");
            }
        }

		/// <summary>
		/// Besides storing the link, the setter re-evaluates the Update and Delete commands and
		/// refreshes SelectedTagLevel, which reads through this link.
		/// </summary>
		public TagLink TagLink
		{
			get => this.taglink;
            set
            {
                if (Equals(this.taglink, value))
                {
                    return;
                }

                this.SetProperty(ref this.taglink, value);
                this.DeleteTagCommand.RaiseCanExecuteChanged();
                this.UpdateTagCommand.RaiseCanExecuteChanged();
                this.OnPropertyChanged("SelectedTagLevel");
            }
		}

        public ObservableCollection<TagLink> TagLinks
        {
            get => this.tagLinks;
            set
            {
                if (Equals(this.tagLinks, value))
                {
                    return;
                }

                this.tagLinks = value;
                this.OnPropertyChanged("TagLinks");
            }
        }

        public List<string> TagLevels
        {
            get => this.tagLevels;
            set
            {
                if (Equals(this.tagLevels, value))
                {
                    return;
                }

                this.tagLevels = value;
                this.OnPropertyChanged("TagLevels");
            }
        }

		public bool DisplayTag => this.saleCategory == SaleItemCategoryEnum.Service;

		/// <summary>
		/// Requires TagLink to be set, because the getter and the setter both go through
		/// TagLink.Level.
		/// </summary>
		public string SelectedTagLevel
		{
			get => this.TagLink.Level;
            set
            {
                if (string.Equals(this.SelectedTagLevel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.TagLink.Level = value;
                this.OnPropertyChanged("SelectedTagLevel");
            }
		}
		#endregion Advisor

		#region Picture
        /// <summary>
        /// Image depends on Logo, so both names are raised.
        /// </summary>
        public Filecabinet Logo
        {
            get => this.logo;
            set
            {
                if (Equals(this.logo, value))
                {
                    return;
                }

                this.logo = value;
                this.OnPropertyChanged("Image");
                this.OnPropertyChanged("Logo");
            }
        }

        /// <summary>
        /// Serves both display and deletion: if it is false at save time, StoreLogo removes the
        /// picture's usage row.
        /// </summary>
        public bool DisplayLogo
        {
            get => this.displayLogo;
            set
            {
                if (this.displayLogo == value)
                {
                    return;
                }

                this.displayLogo = value;
                this.OnPropertyChanged("Image");
                this.OnPropertyChanged("DisplayLogo");
            }
        }

        public string NoImageText
        {
            get => this.noImageText;
            set
            {
                if (string.Equals(this.noImageText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.noImageText = value;
                this.OnPropertyChanged("NoImageText");
            }
        }

        public string LogoLabel
        {
            get => this.logoLabel;
            set
            {
                if (string.Equals(this.logoLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.logoLabel = value;
                this.OnPropertyChanged("LogoLabel");
            }
        }

        public DelegateCommand UploadImageCommand
        {
            get => this.uploadImageCommand;
            set
            {
                if (Equals(this.uploadImageCommand, value))
                {
                    return;
                }

                this.uploadImageCommand = value;
                this.OnPropertyChanged("UploadImageCommand");
            }
        }

        public DelegateCommand DownloadImageCommand
        {
            get => this.downloadImageCommand;
            set
            {
                if (Equals(this.downloadImageCommand, value))
                {
                    return;
                }

                this.downloadImageCommand = value;
                this.OnPropertyChanged("DownloadImageCommand");
            }
        }

        public DelegateCommand RemoveImageCommand
        {
            get => this.removeImageCommand;
            set
            {
                if (Equals(this.removeImageCommand, value))
                {
                    return;
                }

                this.removeImageCommand = value;
                this.OnPropertyChanged("RemoveImageCommand");
            }
        }
		#endregion Picture

        public string CompanyName
        {
            get => this.companyName;
            set
            {
                if (string.Equals(this.companyName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.companyName = value;
                this.OnPropertyChanged("CompanyName");
            }
        }

        public bool CompanyVisible
        {
            get => this.companyVisible;
            set
            {
                if (this.companyVisible == value)
                {
                    return;
                }

                this.companyVisible = value;
                this.OnPropertyChanged("CompanyVisible");
            }
        }

		public bool IsService => this.saleCategory == SaleItemCategoryEnum.Service;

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
                this.OnPropertyChanged("AddTagCommand");
            }
        }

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
                this.OnPropertyChanged("UpdateTagCommand");
            }
        }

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
                this.OnPropertyChanged("DeleteTagCommand");
            }
        }
		#endregion Public Properties

		#region Overrides

		/// <summary>
		/// Parameters[0] must hold the sale category as an int. The later steps assume EditObject
		/// is set, as the GUID, header text and logo loading all read it.
		/// </summary>
		public override void InitModel()
		{
			this.DialogResult = false;

			// Get parameters
			this.saleCategory = (SaleItemCategoryEnum)(int)this.Parameters[0];

			// Setup icon paramenters
			this.NoImageText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoImageText");
			this.LogoLabel = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Picture");

			if (this.DataAction == DataAction.New)
			{
				this.DbContext.Category.Load();

				this.category = null;

				if (this.saleCategory == SaleItemCategoryEnum.Product)
				{
					this.category = CategoryEnums.GetCategory(CategoryTypeEnum.ItemType, 2);
				}
				else
				{
					this.category = CategoryEnums.GetCategory(CategoryTypeEnum.ItemType, 1);
				}
				// A new item keeps Id 0 until saved; LoadLogo treats Id 0 as "nothing stored yet".
				this.EditObject = new Item { CategoryId = this.category.Id, IsActive = true };
			}
			else
			{
				// Single throws when no item has EditObjectId.
				this.EditObject = this.DbContext.Item
								.Single(x => x.Id == this.EditObjectId);
				// SingleOrDefault throws if the item has more than one CompanyServiceLink. With
				// none, CompanyName stays null and the company field is hidden.
				var companyServiceLink = this.DbContext.CompanyServiceLink.SingleOrDefault(x => x.ItemId == this.EditObjectId);
				this.CompanyName = companyServiceLink?.Company?.Name;
				this.CompanyVisible = !string.IsNullOrWhiteSpace(this.CompanyName);
			}

			// Setup GUID
			if (!this.EditObject.ResourceGuid.HasValue)
			{
				// The picture usage rows are keyed on ResourceGuid, so it must exist before
				// LoadLogo and StoreLogo run.
				this.EditObject.ResourceGuid = Guid.NewGuid();
			}

			// Setup Header Text
			this.SetHeaderText();

			// Load Picture
			this.LoadLogo();

			// Load Resources
			this.SkillType = this.DbContext.SkillType.ToList();
			// Suppliers is the context's Local view, so it also lists any Company the context was
			// already tracking, not only active suppliers.
			this.DbContext.Company.Where(x => x.IsActive && x.IsSupplier).Load();
			this.Suppliers = this.DbContext.Company.Local;

			// Skill Link
			this.SkillLink = this.DbContext.SkillLink
				.SingleOrDefault(x => x.ItemId.HasValue && x.ItemId.Value == this.EditObjectId);
			// With no stored link, a new one pointing at the item is created but not added to the
			// context; StoreLink adds it only once a skill and a level are chosen.
			if (this.SkillLink == null)
			{
				this.SkillLink = new SkillLink { ItemId = this.EditObject.Id, LinkItem = this.EditObject };
			}
			else
			{
				this.hasSkillLink = true;
				// The type is set before the skill so the Skill list is filled first. Both
				// handlers run with their first-call flags still true, so the stored skill and
				// level survive.
				this.SelectedSkillType =
								this.DbContext.SkillType.SingleOrDefault(x => x.Id == this.SkillLink.Skill.TypeId);
				this.SelectedSkill = this.SkillLink.Skill;
			}

			this.TagTypes = this.DbContext.TagType.ToList();
			this.DbContext.TagLink.Where(x => x.ItemId.HasValue && x.ItemId.Value == this.EditObjectId).Load();
			// A copy of Local, so it includes any TagLink the context tracks, and later additions
			// to the context appear only when OnAddSkillCommand rebuilds it.
			this.TagLinks = new ObservableCollection<TagLink>(this.DbContext.TagLink.Local);
		}

		public override void CheckForMandatoryData()
		{
			if (!this.VatRates.Any())
			{
				this.NotificationMessages.Add(this.vatRatesRequiredNotificationMessage);
			}
		}

		/// <summary>
		/// Updates need no explicit call because EditObject is tracked. A new item is added
		/// together with a price-list line that references it, and a delete removes it. StoreLink
		/// and StoreLogo then run for every action before the base save.
		/// </summary>
		public override void SaveChanges()
		{
			this.DialogResult = true;

			switch (this.DataAction)
			{
				case DataAction.New:
					this.DbContext.Item.Add(this.EditObject);
					this.AddPriceListLineNewItem();
					break;
				case DataAction.Delete:
					this.DbContext.Item.Remove(this.EditObject);
					break;
			}

			// Execute store link
			this.StoreLink();

			// First only for 1 image
			this.StoreLogo();

			base.SaveChanges();
		}

		protected override bool IsModelValid()
		{
			// Runs only the entity validation of EditObject itself; related links and the picture
			// are not validated here.
			return this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid;
		}

		#endregion Overrides

		#region Private Methods

		private void AddPriceListLineNewItem()
		{
			// SqlQuery turns {0} into a parameter holding the category Id; when no active
			// price-list row exists for that type, no line is added.
			var sqlStmt = "select Id from ActivePriceListDetail where TypeId = {0}";
			int? listId = this.DbContext.Database.SqlQuery<int?>(sqlStmt, this.category.Id).FirstOrDefault();
			if (!listId.HasValue)
			{
				return;
			}

			// This queries the database, so lines added to this context but not yet saved are not
			// counted.
			var existingLines = this.DbContext.PriceListLine.Where(x => x.PriceListId == listId.Value).ToList();
			int lineNo = 0;
			if (existingLines.Count > 0)
			{
				lineNo = existingLines.Max(x => x.LineNo);
			}

			// Both quantity units take the item's MeasureUnit navigation, and both the minimum
			// quantity and the rounding step start at 1.
			var newItem = new PriceListLine
				   {
					   LineNo = ++lineNo,
					   ItemId = this.EditObject.Id,
					   ItemDetail = this.EditObject,
					   MinimumQuantity = 1,
					   RoundingStep = 1,
					   PriceListId = listId.Value,
					   CurrencyDetail = this.DbContext.GetMasterCompanyCurrency(),
					   MinQuantityMeasureUnit = this.EditObject.MeasureUnit,
					   RoundingStepMeasureUnit = this.EditObject.MeasureUnit
				   };

			this.DbContext.PriceListLine.Add(newItem);
		}

		private void SetHeaderText()
		{
			this.HeaderText = null;
			// Any category other than Service or Product leaves the prefix null, so the header
			// becomes " - " followed by the name. A new item without a name gives the localized
			// text followed by " - ".
			var saleCategory = (SaleItemCategoryEnum)(int)this.Parameters[0];
			switch (saleCategory)
			{
				case SaleItemCategoryEnum.Service:
					this.HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ServiceForm");
					break;

				case SaleItemCategoryEnum.Product:
					this.HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ProductForm");
					break;
			}

			this.HeaderText = $"{this.HeaderText} - {this.EditObject.Name}";
		}

		/// <summary>
		/// Handles three cases. No picture means nothing to do. A picture with no usage row,
		/// outside a delete, gets the Filecabinet and its usage added. A delete, or a hidden
		/// picture, removes the usage row if there is one. An upload over a loaded picture edits
		/// the tracked Filecabinet in place, so no rows are added for it here.
		/// </summary>
		private void StoreLogo()
		{
			if (this.Logo == null)
			{
				return;
			}

			if (this.DataAction != DataAction.Delete && this.fileCabinetUsage == null)
			{
				// New logo
				this.fileCabinetUsage = new FilecabinetUsage
				{
					TableGuid = this.EditObject.ResourceGuid,
					TableName = "Item",
					ResourceId = this.Logo.Id,
					Resource = this.Logo
				};

				this.DbContext.FileCabinet.Add(this.Logo);
				this.DbContext.FilecabinetUsage.Add(this.fileCabinetUsage);
			}

			// Only the usage row is removed here; the Filecabinet row itself is not removed in
			// this method.
			if (this.DataAction == DataAction.Delete || (!this.DisplayLogo))
			{
				// Delete logo
				if (this.fileCabinetUsage != null)
				{
					this.DbContext.FilecabinetUsage.Remove(this.fileCabinetUsage);
				}
			}
		}

		private void LoadLogo()
		{
			// Id 0 means an unsaved item, which cannot have a stored picture yet.
			if (this.EditObject.Id == 0)
			{
				return;
			}

			// The table name is matched without regard to case, so "item" matches the "Item" that
			// StoreLogo writes.
			this.DbContext.FilecabinetUsage
				.Where(x => x.TableGuid == this.EditObject.ResourceGuid && (string.Compare("item", x.TableName, true) == 0))
				.Load();
			// SingleOrDefault throws if more than one usage row matches the item's GUID and table
			// name.
			this.fileCabinetUsage = this.DbContext.FilecabinetUsage.Local
				.SingleOrDefault(x => x.TableGuid == this.EditObject.ResourceGuid &&
					  (string.Compare("item", x.TableName, true) == 0));

			if (this.fileCabinetUsage == null)
			{
				return;
			}

			this.DbContext.FileCabinet.Where(x => x.Id == this.fileCabinetUsage.ResourceId).Load();
			this.Logo = this.DbContext.FileCabinet.Local.SingleOrDefault(x => x.Id == this.fileCabinetUsage.ResourceId);
			// A usage row whose Filecabinet no longer exists leaves Logo null and the picture
			// hidden.
			this.DisplayLogo = this.Logo != null;
		}

		private void OnRemoveImageCommand()
		{
			// Only hides the picture; the stored picture is unlinked when StoreLogo runs at save,
			// so cancelling the form keeps it.
			this.DisplayLogo = false;
			this.OnPropertyChanged(() => this.Image);
		}

		private void OnDownloadImageCommand()
		{
			if (this.Logo == null || (!this.DisplayLogo))
			{
				return;
			}

			// Writes the stored bytes unchanged under the file name the user picks, starting from
			// the original file name; OverwritePrompt asks before an existing file is replaced.
			var fd = new SaveFileDialog();
			fd.FileName = this.Logo.OriginalFileName;
			fd.OverwritePrompt = true;
			fd.CreatePrompt = false;
			if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			using (var fs = fd.OpenFile())
			{
				fs.Write(this.Logo.FileContent, 0, this.Logo.FileContent.Length);
			}
		}

		private void OnUploadImageCommand()
		{
			var dlgOpenFile = new OpenFileDialog();
			dlgOpenFile.Multiselect = false;
			dlgOpenFile.Filter = "Image Files(*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;)|*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;";
			if (dlgOpenFile.ShowDialog() != System.Windows.Forms.DialogResult.OK && dlgOpenFile.CheckFileExists)
			{
				return;
			}

			// MimeMapping derives the type from the file extension only; the file content is not
			// inspected.
			var mimeFile = MimeMapping.GetMimeMapping(dlgOpenFile.FileName);

			// Show
			if (this.Logo == null)
			{
				// An existing Logo is reused and overwritten in place, so a loaded picture is
				// replaced rather than linked a second time.
				this.Logo = new Filecabinet();
			}

			this.Logo.OriginalFileName = Path.GetFileName(dlgOpenFile.FileName);
			// The whole file is read into memory and kept in FileContent until save.
			this.Logo.FileContent = File.ReadAllBytes(dlgOpenFile.FileName);
			this.Logo.MimeFileType = mimeFile;
			// Also reverses an earlier remove, so the picture is kept at save.
			this.DisplayLogo = true;
			this.OnPropertyChanged(() => this.Image);
		}

		/// <summary>
		/// Past the first call, a new type clears the chosen skill, SkillId and level on the link
		/// and in the selections. A null type empties both lists and returns before the flag is
		/// cleared.
		/// </summary>
		private void SelectedSkillTypeChanged()
		{
			if (!this.firstCallSelectedSkillType)
			{
				this.SkillLink.Skill = null;
				this.SkillLink.SkillId = 0;
				this.SkillLink.Level = null;
				this.SelectedSkill = null;
				this.SelectedLevel = null;
			}
            
			if (this.SelectedSkillType == null)
			{
				this.Skill = null;
				this.SkillLevel = null;

				return;
			}

			// Queries the database each time for the skills whose TypeId matches the chosen type.
			this.Skill = this.DbContext.Skill.Where(x => x.TypeId == this.SelectedSkillType.Id).ToList();
			this.firstCallSelectedSkillType = false;
		}

		private void SelectedSkillChanged()
		{
			// Past the first call, choosing another skill clears the stored level, so a level from
			// the old skill's list never stays on the link.
			if (!this.firstCallSelectedSkill)
			{
				this.SkillLink.Level = null;
				this.SkillLink.Skill = this.SelectedSkill;
				this.SkillLink.SkillId = 0;
			}

			if (this.SelectedSkill == null)
			{
				this.SkillLevel = null;
				return;
			}

			// SkillId was zeroed above, and here it is set to the chosen skill; a null skill
			// leaves it 0.
			this.SkillLink.SkillId = this.SelectedSkill.Id;
			this.SkillLink.Skill = this.SelectedSkill;
			// Levels are stored as one comma-separated string; "A,,B" gives the list A, B because
			// empty entries are dropped. A skill without levels gives an empty list.
			this.SkillLevel = string.IsNullOrWhiteSpace(this.SkillLink.Skill.Levels) ? new List<string>() : new List<string>(
				this.SkillLink.Skill.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			// The level list has just changed, so the view must read SelectedLevel again to match
			// it.
			this.OnPropertyChanged(() => this.SelectedLevel);

			this.firstCallSelectedSkill = false;
		}

		/// <summary>
		/// A link is saved only when both a skill and a level are set. A loaded link missing either
		/// is removed, and a new link with both is added. A loaded, complete link needs no call
		/// because the context already tracks its changes.
		/// </summary>
		private void StoreLink()
		{
			if (this.hasSkillLink)
			{
				if (this.SkillLink.Skill == null || string.IsNullOrEmpty(this.SkillLink.Level))
				{
					this.DbContext.SkillLink.Remove(this.SkillLink);
				}
			}
			else
			{
				if (this.SkillLink.Skill != null && (!string.IsNullOrEmpty(this.SkillLink.Level)))
				{
					this.DbContext.SkillLink.Add(this.SkillLink);
				}
			}
		}

		private void OnDeleteSkillCommand()
		{
            // The tag is removed from the visible list only when the dialog reports success.
            var controller = new Infrastructure.FormController<TagLink, ItemTagForm>(this.TagLink.Id, DataAction.Delete, this.DbContext, this.EditObject, this.TagLink);
			if (controller.ShowDialog())
			{
				this.TagLinks.Remove(this.TagLink);
			}
		}

		private void OnUpdateSkillCommand()
		{
			var linkId = this.TagLink.Id;
            // The dialog edits the tracked TagLink directly, so the list needs no rebuild and the
            // result is not used.
            var controller = new Infrastructure.FormController<TagLink, ItemTagForm>(linkId, DataAction.Update, this.DbContext, this.EditObject, this.TagLink);
			controller.ShowDialog();
		}

		private void OnAddSkillCommand()
		{
            var controller = new Infrastructure.FormController<TagLink, ItemTagForm>(0, DataAction.New, this.DbContext, this.EditObject);
			if (controller.ShowDialog())
			{
				// Rebuilt from the context's tracked TagLinks whose Item is this EditObject, so it
				// picks up links that the dialog added to the shared context.
				this.TagLinks = new ObservableCollection<TagLink>(
					this.DbContext.TagLink.Local.Where(x => x.Item == this.EditObject));
			}
		}

		#endregion Private Methods
	}
}
