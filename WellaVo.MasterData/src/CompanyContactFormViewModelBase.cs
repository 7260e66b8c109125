/*
 * Backs a form for editing one company contact, working on the shared DbContext and the base
 * class's EditObject. InitModel loads the lookup lists and the contact's logo, fixes the
 * main-contact default and snapshots the contact. The image commands then change Logo and
 * DisplayLogo in memory only. SaveChanges runs on confirm: it moves the main-contact flag away
 * from the parent, adds or removes the contact, then calls StoreLogo and SaveAddress, which stage
 * logo and address rows. None of these methods calls the context's save.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Logging;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    /// <summary>
    /// EditObject, DbContext, Parameters, DataAction, DialogResult and NotificationService are used
    /// here but come from the generic base.
    /// </summary>
    public abstract class CompanyContactFormViewModelBase : FormViewModelBase<CompanyContact>
    {
        #region Fields

        /// <summary>
        /// InitModel copies these four entries into SalutationNames each time it runs.
        /// </summary>
        protected readonly string[] salutationNames = new string[4] {"Mr.", "Mrs.", "Ms. and Miss / Herr", "Frau"};

        /// <summary>
        /// Link row from EditObject.ResourceGuid to the logo's file cabinet entry. LoadLogo sets it
        /// and StoreLogo creates it when it is null. Null means no stored link has been found or
        /// staged yet.
        /// </summary>
        protected FilecabinetUsage fileCabinetUsage;

        /// <summary>
        /// InitModel fills this with a copy of EditObject's values, taken after its defaults are
        /// applied.
        /// </summary>
        protected CompanyContact originalValuesContact;

	    #endregion Fields

	    #region Constructors

        /// <summary>
        /// Each command is created once here, and all three handlers work through Logo and
        /// DisplayLogo.
        /// </summary>
        public CompanyContactFormViewModelBase()
        {
			this.UploadImageCommand = new DelegateCommand(this.OnUploadImageCommand);
			this.DownloadImageCommand = new DelegateCommand(this.OnDownloadImageCommand);
			this.RemoveImageCommand = new DelegateCommand(this.OnRemoveImageCommand);
		}

		#endregion Constructors

		#region Properties

		private ObservableCollection<string> salutationNames_;

		/// <summary>
		/// This setter raises a change only when the reference differs, and the properties below
		/// follow the same pattern.
		/// </summary>
		public ObservableCollection<string> SalutationNames
		{
			get { return salutationNames_; }
			set
			{
				if (object.Equals(salutationNames_, value)) return;

				salutationNames_ = value;
				OnPropertyChanged("SalutationNames");
			}
		}

		

		private DelegateCommand uploadImageCommand;

		public DelegateCommand UploadImageCommand
		{
			get { return uploadImageCommand; }
			set
			{
				if (object.Equals(uploadImageCommand, value)) return;

				uploadImageCommand = value;
				OnPropertyChanged("UploadImageCommand");
			}
		}

		private DelegateCommand downloadImageCommand;

		public DelegateCommand DownloadImageCommand
		{
			get { return downloadImageCommand; }
			set
			{
				if (object.Equals(downloadImageCommand, value)) return;

				downloadImageCommand = value;
				OnPropertyChanged("DownloadImageCommand");
			}
		}

		private DelegateCommand removeImageCommand;

		public DelegateCommand RemoveImageCommand
		{
			get { return removeImageCommand; }
			set
			{
				if (object.Equals(removeImageCommand, value)) return;

				removeImageCommand = value;
				OnPropertyChanged("RemoveImageCommand");
			}
		}

		private Filecabinet logo;

		/// <summary>
		/// The setter also raises "Image" because Image is computed from Logo and DisplayLogo.
		/// </summary>
		public Filecabinet Logo
		{
			get { return logo; }
			set
			{
				if (object.Equals(logo, value)) return;

				logo = value;
				OnPropertyChanged("Image");
				OnPropertyChanged("Logo");
			}
		}


		private bool displayLogo;

		/// <summary>
		/// Setting this to false hides the logo but keeps Logo. StoreLogo later treats a hidden
		/// logo as one to remove.
		/// </summary>
		public bool DisplayLogo
		{
			get { return displayLogo; }
			set
			{
				if (displayLogo == value) return;

				displayLogo = value;
				OnPropertyChanged("Image");
				OnPropertyChanged("DisplayLogo");
			}
		}

		private string noImageText;

		public string NoImageText
		{
			get { return noImageText; }
			set
			{
				if (string.Equals(noImageText, value, StringComparison.Ordinal)) return;

				noImageText = value;
				OnPropertyChanged("NoImageText");
			}
		}

		private ObservableCollection<Category> maritalStatus;

		public ObservableCollection<Category> MaritalStatus
		{
			get { return maritalStatus; }
			set
			{
				if (object.Equals(maritalStatus, value)) return;

				maritalStatus = value;
				OnPropertyChanged("MaritalStatus");
			}
		}

		private ObservableCollection<Category> relationshipStatus;

		public ObservableCollection<Category> RelationshipStatus
		{
			get { return relationshipStatus; }
			set
			{
				if (object.Equals(relationshipStatus, value)) return;

				relationshipStatus = value;
				OnPropertyChanged("RelationshipStatus");
			}
		}

		private ObservableCollection<Language> languages;

		public ObservableCollection<Language> Languages
		{
			get { return languages; }
			set
			{
				if (object.Equals(languages, value)) return;

				languages = value;
				OnPropertyChanged("Languages");
			}
		}

		private ObservableCollection<Country> countries;

		public ObservableCollection<Country> Countries
		{
			get { return countries; }
			set
			{
				if (object.Equals(countries, value)) return;

				countries = value;
				OnPropertyChanged("Countries");
			}
		}

		private bool isSelectMainContactEnabled;

		public bool IsSelectMainContactEnabled
		{
			get { return isSelectMainContactEnabled; }
			set
			{
				if (isSelectMainContactEnabled == value) return;

				isSelectMainContactEnabled = value;
				OnPropertyChanged("IsSelectMainContactEnabled");
			}
		}

		/// <summary>
		/// Bytes come back only when a logo exists and is shown. After OnRemoveImageCommand this
		/// returns null even though Logo.FileContent is still filled.
		/// </summary>
		public byte[] Image
		{
			get
			{
				if (Logo == null || !DisplayLogo)
					return null;

				return Logo.FileContent;
			}
		}

		/// <summary>
		/// Each read queries the database for the company's open addresses (no ThruDate) and loads
		/// them. It then filters Local, so addresses added to the context but not yet saved are
		/// included too. A new list is built on every get.
		/// </summary>
		public List<CompanyAddress> AdditionalAddresses
		{
			get
			{
				this.DbContext.CompanyAddress.Where(x => x.CompanyId == this.EditObject.CompanyId && x.ThruDate == null).Load();
				return new List<CompanyAddress>(this.DbContext.CompanyAddress.Local.Where(x => x.CompanyId == this.EditObject.CompanyId && !x.ThruDate.HasValue));
			}
		}

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// A null address clears all six fields. Otherwise the contact takes the address's country,
		/// city and zipcode and is linked to it by Id and reference.
		/// </summary>
		public virtual void SetAddress(CompanyAddress addr)
        {
			if (addr == null)
            {
				EditObject.CountryId = null;
				EditObject.Country = null;
				EditObject.City = null;
				EditObject.Zipcode = null;
				EditObject.CompanyAddressId = null;
				EditObject.CompanyAddress = null;
            }
			else
            {
				EditObject.CountryId = addr.CountryId;
				EditObject.Country = addr.Country;
				EditObject.City = addr.City;
				EditObject.Zipcode = addr.Zipcode;
				EditObject.CompanyAddressId = addr.Id;
				EditObject.CompanyAddress = addr;
			}
        }


		/// <summary>
		/// There are three cases. With no linked address, it finds or creates one through
		/// GetAddress; if that returns null, nothing changes. With a linked address and all fields
		/// filled, a changed field (e.g. city "A" edited to "B") stages a new address; the old row
		/// is left as it is. With a linked address and incomplete fields, the contact is unlinked.
		/// </summary>
		protected virtual void SaveAddress()
        {
			if (EditObject.CompanyAddressId == null)
            {
				var addr = GetAddress();
				if (addr != null)
                {
					EditObject.CompanyAddress = addr;
					// A newly created address still has Id 0 here; it gets its real Id only when
					// the context is saved.
					EditObject.CompanyAddressId = EditObject.CompanyAddress?.Id;
					// Only a newly created address is added; one found by the query is already
					// stored and tracked.
					if (addr.Id == 0)
						DbContext.CompanyAddress.Add(EditObject.CompanyAddress);

					return;
				}
            }
			else if (AddressIsFilledUp())
            {
				// address-changed
				if (!AddressEquals())
                {
					EditObject.CompanyAddress = CreateAddressFromLocal();
					EditObject.CompanyAddressId = EditObject.CompanyAddress.Id;
					DbContext.CompanyAddress.Add(EditObject.CompanyAddress);
				}
            }
            else
            {
				EditObject.CompanyAddress = null;
				EditObject.CompanyAddressId = null;
			}
		}


		/// <summary>
		/// The query runs against the database, not Local, so an address that has only been added
		/// is not found. A match needs equal address, zipcode, city, country and company.
		/// </summary>
		protected virtual CompanyAddress GetAddress()
        {
			// Without a country there is no address to find or create.
			if (EditObject.CountryId == null)
				return null;

			var resultSet = DbContext.CompanyAddress.Where(x => String.Compare(x.Address, this.EditObject.Address) == 0 &&
				x.CountryId == EditObject.CountryId.Value && String.Compare(x.Zipcode, EditObject.Zipcode) == 0 &&
				String.Compare(x.City, EditObject.City) == 0 && x.CompanyId == EditObject.CompanyId)
				.FirstOrDefault();

			// If nothing matches and a field is missing, null is returned, so SaveAddress leaves
			// the contact unlinked.
			if (resultSet == null && AddressIsFilledUp())
				resultSet = CreateAddressFromLocal();

			return resultSet;
		}

		/// <summary>
		/// Whitespace-only text counts as missing, and a CountryId of 0 counts as no country.
		/// </summary>
		protected virtual bool AddressIsFilledUp()
        {
			if (String.IsNullOrWhiteSpace(EditObject.Address))
				return false;

			if (String.IsNullOrWhiteSpace(EditObject.City))
				return false;

			if (String.IsNullOrWhiteSpace(EditObject.Zipcode))
				return false;

			if (EditObject.CountryId == null || EditObject.CountryId.Value == 0)
				return false;

			return true;
        }


		/// <summary>
		/// This reads EditObject.CompanyAddress without a null check, and SaveAddress calls it only
		/// when CompanyAddressId is set. String.Compare treats two nulls as equal and is
		/// case-sensitive.
		/// </summary>
		protected virtual bool AddressEquals()
        {
			if (String.Compare(EditObject.Address, EditObject.CompanyAddress.Address) != 0)
			    return false;

			if (String.Compare(EditObject.City, EditObject.CompanyAddress.City) != 0)
				return false;

			if (String.Compare(EditObject.Zipcode, EditObject.CompanyAddress.Zipcode) != 0)
				return false;

			if (EditObject.CountryId != EditObject.CompanyAddress.CountryId)
				return false;

			return true;
        }


		/// <summary>
		/// This needs CountryId and Company to be non-null: CountryId.Value throws when it has no
		/// value, and Company.Id throws on a null Company. AddressIsFilledUp guarantees only the
		/// country. Coordinates start at 0 and FromDate at the current time.
		/// </summary>
		protected virtual CompanyAddress CreateAddressFromLocal()
        {
			return new CompanyAddress()
			{
				FromDate = DateTime.Now,
				Address = EditObject.Address,
				City = EditObject.City,
				Country = EditObject.Country,
				CountryId = EditObject.CountryId.Value,
				Zipcode = EditObject.Zipcode,
				Company = EditObject.Company,
				CompanyId = EditObject.Company.Id,
				Name = EditObject.Name,
				Latitude = 0,
				Longitude = 0,
			};
		}


		/// <summary>
		/// The table name match ignores case. SingleOrDefault on Local throws if more than one
		/// tracked usage matches. When no usage exists, it returns early and leaves Logo and
		/// DisplayLogo as they were.
		/// </summary>
		protected void LoadLogo()
        {
			this.DbContext.FilecabinetUsage.Where(x => x.TableGuid == EditObject.ResourceGuid && String.Compare("companycontact", x.TableName, true) == 0).Load();
			fileCabinetUsage = DbContext.FilecabinetUsage.Local.SingleOrDefault(x => x.TableGuid == EditObject.ResourceGuid && String.Compare("companycontact", x.TableName, true) == 0);
			if (fileCabinetUsage == null)
				return;

			this.DbContext.FileCabinet.Where(x => x.Id == fileCabinetUsage.ResourceId).Load();
			Logo = DbContext.FileCabinet.Local.SingleOrDefault(x => x.Id == fileCabinetUsage.ResourceId);
			DisplayLogo = Logo != null;
		}

		/// <summary>
		/// With a logo, no usage and no delete, the logo and a new usage row named "CompanyContact"
		/// are both added. On delete, or when the logo is hidden, any usage and the logo are
		/// removed. Example: a logo uploaded and then hidden before saving is added and then
		/// removed in the same call; in EF6, removing an added entity detaches it.
		/// </summary>
		protected void StoreLogo()
        {
			if (Logo == null)
				return; // nothing to do

			if (DataAction != DataAction.Delete && fileCabinetUsage == null)
            { 
				// possibly added before

				fileCabinetUsage = new FilecabinetUsage()
				{
					TableGuid = EditObject.ResourceGuid,
					TableName = "CompanyContact",
					ResourceId = Logo.Id,
					Resource = Logo
				};
				DbContext.FileCabinet.Add(Logo);
				DbContext.FilecabinetUsage.Add(fileCabinetUsage);
			}

			if (DataAction == DataAction.Delete || !DisplayLogo)
            {
				// remove
				if (fileCabinetUsage != null)
                {

					DbContext.FilecabinetUsage.Remove(fileCabinetUsage);
					DbContext.FileCabinet.Remove(Logo);
				}
			}
		}



		#endregion Public Methods

		#region Commands

		/// <summary>
		/// Only the visibility changes here. The bytes stay in Logo until StoreLogo removes them on
		/// save.
		/// </summary>
		protected void OnRemoveImageCommand()
        {
			DisplayLogo = false;

			OnPropertyChanged(() => Image);
		}

		/// <summary>
		/// This writes the logo bytes to the chosen file. A hidden or missing logo does nothing,
		/// and OverwritePrompt asks before replacing an existing file.
		/// </summary>
		protected void OnDownloadImageCommand()
        {
			if (Logo == null || !DisplayLogo)
				return;

			var saveFileDialog = new SaveFileDialog();
			saveFileDialog.FileName = Logo.OriginalFileName;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.CreatePrompt = false;

			var result = saveFileDialog.ShowDialog();

			if (result != System.Windows.Forms.DialogResult.OK)
				return;

			using (Stream streamFile = saveFileDialog.OpenFile())
			{
				streamFile.Write(Logo.FileContent, 0, Logo.FileContent.Length);

			}
		}

		/// <summary>
		/// An existing Logo entity is reused, with its name, bytes and MIME type overwritten in
		/// place. Uploading therefore changes a loaded logo rather than creating a second one.
		/// </summary>
		protected void OnUploadImageCommand()
        {
			var openDialog = new OpenFileDialog();
			openDialog.Multiselect = false;
			openDialog.Filter = "Image Files(*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;)|*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;";
			var result = openDialog.ShowDialog();

			if (result != System.Windows.Forms.DialogResult.OK && openDialog.CheckFileExists)
				return;

			// The MIME type comes from the file name's extension, e.g. "logo.png" gives
			// "image/png".
			var mimeType = System.Web.MimeMapping.GetMimeMapping(openDialog.FileName);

			if (Logo == null)
            {
				Logo = new Filecabinet();
			}

			Logo.OriginalFileName = Path.GetFileName(openDialog.FileName);
			Logo.FileContent = File.ReadAllBytes(openDialog.FileName);
			Logo.MimeFileType = mimeType;
			DisplayLogo = true;

			OnPropertyChanged("Image");
		}
		#endregion Commands

		#region CRUD Methods

		/// <summary>
		/// DialogResult is set first. The parent is read from Parameters[1]; when its Id differs,
		/// or both contacts are new with Id 0, a main EditObject takes the flag from it. Example:
		/// parent Id 5 is main and the new contact (Id 0) is main, so the parent's IsMainContact
		/// becomes false.
		/// </summary>
		public override void SaveChanges()
        {
			DialogResult = true;

			// if we have more than one main contact
			if (Parameters[1] is CompanyContact companyContact)
            {
				if (companyContact.Id != EditObject.Id || (companyContact.Id == EditObject.Id && EditObject.Id == 0))
                {
					// we are cloning the parent entry or creating a new one
					if (EditObject.IsMainContact && EditObject != companyContact)
						companyContact.IsMainContact = false;
				}
            }


			// Add the newly CompanyContact to DbContext
			if (DataAction == DataAction.New)
				this.DbContext.CompanyContact.Add(EditObject);

			else if (DataAction == DataAction.Delete)
				DbContext.CompanyContact.Remove(EditObject);

            // The logo and address are handled after the contact has been added or removed, and
            // they run for deletes too.
            StoreLogo();

			SaveAddress();
		}


        

        /// <summary>
        /// Parameters[2] is cast to bool and must be present, while Parameters[1] may be null. A
        /// contact that is not yet main becomes main when there is no parent or the parent is not
        /// main. Example: with no parent it becomes true; with a main parent it stays false.
        /// </summary>
        public override void InitModel()
        {
			DialogResult = false;
			IsDetail = true;

			// The query puts favourite countries first, then sorts by name.
			this.DbContext.Country.OrderByDescending(x => x.IsFavorite)
				.ThenBy(x => x.Name)
				.Load();

			Countries = DbContext.Country.Local;

			this.DbContext.Language.Load();
			Languages = DbContext.Language.Local;

			RelationshipStatus = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.CompanyContactKind);
			MaritalStatus = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.MaritalStatusKind);

			NoImageText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoImageText", null, null);

			var isCloned = (bool) Parameters[2];

			var parentContact = (CompanyContact) Parameters[1];
			var currentlyUsedMainContact = parentContact != null && parentContact.IsMainContact;

			if (!EditObject.IsMainContact)
				EditObject.IsMainContact = !currentlyUsedMainContact; // the "new" maincontact

			// Cloned contacts cannot change their main-contact selection.
			IsSelectMainContactEnabled = !isCloned;
            
			// LoadLogo and StoreLogo key on ResourceGuid, so a new guid finds no logo.
			if (EditObject.ResourceGuid == null)
				EditObject.ResourceGuid = Guid.NewGuid();

			LoadLogo();


			SalutationNames = new ObservableCollection<string>(salutationNames);

			// The snapshot is taken last, so it already holds the defaults set above.
			originalValuesContact = new CompanyContact();
			originalValuesContact.InjectFrom(EditObject);
		}

		/// <summary>
		/// Only EF validation of EditObject is checked. The earlier "InvalidData" alert is closed
		/// first so that just one is shown.
		/// </summary>
		protected override bool IsModelValid()
        {
			var validationResult = DbContext.Entry(EditObject).GetValidationResult();

			if (validationResult.IsValid)
			    return true;

			var msg = GetNotificationErrorMessage();

			NotificationService.CloseAlert("InvalidData");
			NotificationService.ShowNotification(msg, "NotificationInvalidData", "InvalidData");

			return false;
		}

		#endregion CRUD Methods

	}
}
