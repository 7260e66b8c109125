/*
 * Edits how one category's ClassFieldsDescription records map onto fields fetched through
 * DocuwareConnectionHelper, stored as a ClassFieldsDescriptionDWFieldHeader with link and filter
 * entities. InitModel reads the category from Parameters[0], checks permission, loads cabinets,
 * the header, its dialogs and fields, the category's fields, and then builds the Links rows. The
 * cabinet and dialog commands refetch the field lists and reset every link row and filter. The
 * edited header, Links and Filters all share one DbContext. Filter commands add or remove filter
 * entities at once, while SaveChanges turns Links into inserts and deletes before the base save.
 * IsModelValid checks for duplicates, empty free-text constants, type mismatches and required
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Data.Entity;
using WellaVo.Data.Models;

namespace WellaVo.Administration
{
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
	public class ClassFieldsDWFieldLinkFormViewModel: FormViewModelBase<ClassFieldsDescriptionDWFieldHeader>
	{
		#region Members

		/// <summary>
		/// Marker used as the PropertyName of the free-text field and as the Id of the synthetic
		/// item added to DocuWareFields. HasDuplication and InitializeLinksVM compare it ignoring
		/// case, while the other lookups are case-sensitive.
		/// </summary>
		private const string FreeTextConstant = "FreeText";

		/// <summary>
		/// Set by InitModel. When false, InitModel stops early and CheckForMandatoryData adds the
		/// login message.
		/// </summary>
		private bool hasDocuWareRights;

		/// <summary>
		/// Becomes true only after InitModel has built Links. Until then
		/// SetDocumentFiledsAndFileDialogs returns at once, which also keeps ClearSeletion from
		/// iterating a Links collection that may still be null.
		/// </summary>
		private bool initlized;

		private readonly string localizeFreeText = ResourceService.GetTextResource("FreeText");
		private readonly string loadingString = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Loading");
		private readonly string docuWareFieldsConstantLinks = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DbToDocuWareLinks");
		private readonly string uploadTemplate = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UploadTemplate");
		private readonly string downloadTemplate = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DownloadTemplate");

		private ClassFieldsDescriptionDWFieldLinkVM selectedLink;

		private ClassFieldsDescriptionDWFieldFilterVM selectedFilter;

		/// <summary>
		/// Property metadata from DocuWareImportFile.GetPropertyInfoList for the current category,
		/// handed to every link row view model.
		/// </summary>
		private PropertyInfo[] properties;

		private string header;

		private Visibility isPaidStatusVisible;

		private Visibility isFilterVisible;

		private Category fieldType;

		private ObservableCollection<string> statusValues;

		private bool isCompanyTemplate;

		private bool isStatusesVisible;

		private ObservableCollection<ClassFieldsDescription> listOfFields;

		private ObservableCollection<ClassFieldsDescriptionDWFieldLinkVM> links;

		/// <summary>
		/// Replaced as a whole on each refetch; InitializeFreeTextField may then append the
		/// synthetic free-text item to the new list.
		/// </summary>
		private List<DocuWareItem> docuWareFields;

		private List<DocuWareFileCabinet> fileCabinets;

		private List<DocuWareDialog> fileDialogs;

		private DelegateCommand fileCabinteSelectionChangedCommand;

		private DelegateCommand dialogSelectionChangedCommand;

		private DelegateCommand addFilterCommand;

		private DelegateCommand editFilterCommand;

		private DelegateCommand deleteFilterCommand;

		private DelegateCommand addFreeTextLinkCommand;

		private DelegateCommand deleteFreeTextLinkCommand;

		private ObservableCollection<ClassFieldsDescriptionDWFieldFilterVM> filters;

		private ObservableCollection<FilterConnectionType> filterTypes;

		private bool isIncomingInvoice;

		#endregion Members

		#region Constructors

		public ClassFieldsDWFieldLinkFormViewModel()
		{
			FileCabinteSelectionChangedCommand = new DelegateCommand(OnFileCabinteSelectionChangedCommand);
			DialogSelectionChangedCommand = new DelegateCommand(OnDialogSelectionChangedCommand);
			DocuWareFields = new List<DocuWareItem>();
			FileDialogs = new List<DocuWareDialog>();
			AddFilterCommand = new DelegateCommand(OnAddFilterCommand);
			// Edit and delete are enabled only while a filter is selected, and delete-free-text
			// only while the selected row is a free-text row. The SelectedFilter and SelectedLink
			// setters raise CanExecuteChanged so the buttons follow the selection.
			EditFilterCommand = new DelegateCommand(OnEditFilterCommand, () => SelectedFilter != null);
			DeleteFilterCommand = new DelegateCommand(OnDeleteFilterCommand, () => SelectedFilter != null);
			AddFreeTextLinkCommand = new DelegateCommand(OnAddFreeTextLinkCommand);
			DeleteFreeTextLinkCommand = new DelegateCommand(OnDeleteFreeTextLinkCommand, () => SelectedLink != null && SelectedLink.IsFreeText);
		}
		#endregion Constructors

		#region Properties

		public ClassFieldsDescriptionDWFieldFilterVM SelectedFilter
		{
			get { return selectedFilter; }
			set
			{
				if (object.Equals(selectedFilter, value))
				{
					return;
				}
				SetProperty(ref selectedFilter, value);
				DeleteFilterCommand.RaiseCanExecuteChanged();
				EditFilterCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Reads and writes straight through EditObject, so it depends on InitModel having set the
		/// header. Empty or whitespace input is stored as null: setting "  " stores null, and
		/// setting null afterwards returns early at the ordinal comparison.
		/// </summary>
		public string PaidStatusValue
		{
			get
			{
				return EditObject.PaidStatusValue;
			}
			set
			{
				if (string.Equals(PaidStatusValue, value, StringComparison.Ordinal))
				{
					return;
				}

				if (string.IsNullOrWhiteSpace(value))
				{
					EditObject.PaidStatusValue = null;
				}
				else
				{
					EditObject.PaidStatusValue = value;
				}

				OnPropertyChanged(() => PaidStatusValue);
				OnPropertyChanged("PaidStatusValue");
			}
		}

		public ClassFieldsDescriptionDWFieldLinkVM SelectedLink
		{
			get { return selectedLink; }
			set
			{
				if (object.Equals(selectedLink, value))
				{
					return;
				}
				SetProperty(ref selectedLink, value);
				DeleteFreeTextLinkCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Same pattern as PaidStatusValue: blank input is stored on EditObject as null.
		/// </summary>
		public string ImportedStatudValue
		{
			get
			{
				return EditObject.ImportedStatudValue;
			}
			set
			{
				if (string.Equals(ImportedStatudValue, value, StringComparison.Ordinal))
				{
					return;
				}

				if (string.IsNullOrWhiteSpace(value))
				{
					EditObject.ImportedStatudValue = null;
				}
				else
				{
					EditObject.ImportedStatudValue = value;
				}

				OnPropertyChanged(() => ImportedStatudValue);
				OnPropertyChanged("ImportedStatudValue");
			}
		}

		/// <summary>
		/// Same pattern as PaidStatusValue: blank input is stored on EditObject as null.
		/// </summary>
		public string DeletedStatusValue
		{
			get
			{
				return EditObject.DeletedStatusValue;
			}
			set
			{
				if (string.Equals(DeletedStatusValue, value, StringComparison.Ordinal))
				{
					return;
				}

				if (string.IsNullOrWhiteSpace(value))
				{
					EditObject.DeletedStatusValue = null;
				}
				else
				{
					EditObject.DeletedStatusValue = value;
				}

				OnPropertyChanged(() => DeletedStatusValue);
				OnPropertyChanged("DeletedStatusValue");
			}
		}

		public string Header
		{
			get { return header; }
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

		/// <summary>
		/// InitModel only ever collapses this, so it keeps the default value Visible unless the
		/// category No differs from 1.
		/// </summary>
		public Visibility IsPaidStatusVisible
		{
			get { return isPaidStatusVisible; }
			set
			{
				if (isPaidStatusVisible == value)
				{
					return;
				}
				isPaidStatusVisible = value;
				OnPropertyChanged("IsPaidStatusVisible");
			}
		}

		public Visibility IsFilterVisible
		{
			get { return isFilterVisible; }
			set
			{
				if (isFilterVisible == value)
				{
					return;
				}
				isFilterVisible = value;
				OnPropertyChanged("IsFilterVisible");
			}
		}

		public Category FieldType
		{
			get { return fieldType; }
			set
			{
				if (object.Equals(fieldType, value))
				{
					return;
				}
				fieldType = value;
				OnPropertyChanged("FieldType");
			}
		}

		public ObservableCollection<string> StatusValues
		{
			get { return statusValues; }
			set
			{
				if (object.Equals(statusValues, value))
				{
					return;
				}
				statusValues = value;
				OnPropertyChanged("StatusValues");
			}
		}

		public bool IsCompanyTemplate
		{
			get { return isCompanyTemplate; }
			set
			{
				if (isCompanyTemplate == value)
				{
					return;
				}
				isCompanyTemplate = value;
				OnPropertyChanged("IsCompanyTemplate");
			}
		}

		public bool IsStatusesVisible
		{
			get { return isStatusesVisible; }
			set
			{
				if (isStatusesVisible == value)
				{
					return;
				}
				isStatusesVisible = value;
				OnPropertyChanged("IsStatusesVisible");
			}
		}

		/// <summary>
		/// A new status field clears PaidStatusValue and ImportedStatudValue and refills
		/// StatusValues for the new field, through SetSelectListStatus with clearValue true.
		/// </summary>
		public string StatusFieldId
		{
			get
			{
				return EditObject.StatusFieldId;
			}
			set
			{
				if (string.Equals(StatusFieldId, value, StringComparison.Ordinal))
				{
					return;
				}
				EditObject.StatusFieldId = value;
				SetSelectListStatus(value, true);
				OnPropertyChanged("StatusFieldId");
			}
		}

		public ObservableCollection<ClassFieldsDescription> ListOfFields
		{
			get { return listOfFields; }
			set
			{
				if (object.Equals(listOfFields, value))
				{
					return;
				}
				listOfFields = value;
				OnPropertyChanged("ListOfFields");
			}
		}

		public ObservableCollection<ClassFieldsDescriptionDWFieldLinkVM> Links
		{
			get { return links; }
			set
			{
				if (object.Equals(links, value))
				{
					return;
				}
				links = value;
				OnPropertyChanged("Links");
			}
		}

		public List<DocuWareItem> DocuWareFields
		{
			get { return docuWareFields; }
			set
			{
				if (object.Equals(docuWareFields, value))
				{
					return;
				}
				docuWareFields = value;
				OnPropertyChanged("DocuWareFields");
			}
		}

		public List<DocuWareFileCabinet> FileCabinets
		{
			get { return fileCabinets; }
			set
			{
				if (object.Equals(fileCabinets, value))
				{
					return;
				}
				fileCabinets = value;
				OnPropertyChanged("FileCabinets");
			}
		}

		public List<DocuWareDialog> FileDialogs
		{
			get { return fileDialogs; }
			set
			{
				if (object.Equals(fileDialogs, value))
				{
					return;
				}
				fileDialogs = value;
				OnPropertyChanged("FileDialogs");
			}
		}

		public DelegateCommand FileCabinteSelectionChangedCommand
		{
			get { return fileCabinteSelectionChangedCommand; }
			set
			{
				if (object.Equals(fileCabinteSelectionChangedCommand, value))
				{
					return;
				}
				fileCabinteSelectionChangedCommand = value;
				OnPropertyChanged("FileCabinteSelectionChangedCommand");
			}
		}

		public DelegateCommand DialogSelectionChangedCommand
		{
			get { return dialogSelectionChangedCommand; }
			set
			{
				if (object.Equals(dialogSelectionChangedCommand, value))
				{
					return;
				}
				dialogSelectionChangedCommand = value;
				OnPropertyChanged("DialogSelectionChangedCommand");
			}
		}

		public DelegateCommand AddFilterCommand
		{
			get { return addFilterCommand; }
			set
			{
				if (object.Equals(addFilterCommand, value))
				{
					return;
				}
				addFilterCommand = value;
				OnPropertyChanged("AddFilterCommand");
			}
		}

		public DelegateCommand EditFilterCommand
		{
			get { return editFilterCommand; }
			set
			{
				if (object.Equals(editFilterCommand, value))
				{
					return;
				}
				editFilterCommand = value;
				OnPropertyChanged("EditFilterCommand");
			}
		}

		public DelegateCommand DeleteFilterCommand
		{
			get { return deleteFilterCommand; }
			set
			{
				if (object.Equals(deleteFilterCommand, value))
				{
					return;
				}
				deleteFilterCommand = value;
				OnPropertyChanged("DeleteFilterCommand");
			}
		}

		public DelegateCommand AddFreeTextLinkCommand
		{
			get { return addFreeTextLinkCommand; }
			set
			{
				if (object.Equals(addFreeTextLinkCommand, value))
				{
					return;
				}
				addFreeTextLinkCommand = value;
				OnPropertyChanged("AddFreeTextLinkCommand");
			}
		}

		public DelegateCommand DeleteFreeTextLinkCommand
		{
			get { return deleteFreeTextLinkCommand; }
			set
			{
				if (object.Equals(deleteFreeTextLinkCommand, value))
				{
					return;
				}
				deleteFreeTextLinkCommand = value;
				OnPropertyChanged("DeleteFreeTextLinkCommand");
			}
		}

		public ObservableCollection<ClassFieldsDescriptionDWFieldFilterVM> Filters
		{
			get { return filters; }
			set
			{
				if (object.Equals(filters, value))
				{
					return;
				}
				filters = value;
				OnPropertyChanged("Filters");
			}
		}

		public ObservableCollection<FilterConnectionType> FilterTypes
		{
			get { return filterTypes; }
			set
			{
				if (object.Equals(filterTypes, value))
				{
					return;
				}
				filterTypes = value;
				OnPropertyChanged("FilterTypes");
			}
		}

		/// <summary>
		/// Stored on EditObject.FilterConnectionType; the choices come from FilterTypes, which
		/// InitializeFilterType fills with every enum value.
		/// </summary>
		public FilterConnectionTypeEnum SelectedFilterType
		{
			get
			{
				return EditObject.FilterConnectionType;
			}
			set
			{
				if (SelectedFilterType == value)
				{
					return;
				}

				EditObject.FilterConnectionType = value;

				OnPropertyChanged(() => SelectedFilterType);
				OnPropertyChanged("SelectedFilterType");
			}
		}

		public bool IsIncomingInvoice
		{
			get { return isIncomingInvoice; }
			set
			{
				if (isIncomingInvoice == value)
				{
					return;
				}
				isIncomingInvoice = value;
				OnPropertyChanged("IsIncomingInvoice");
			}
		}

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// The order matters. Fields must be fetched before filters and links look up their items,
		/// and initlized is set only after InitializeLinksVM. The finally block resets the wait
		/// cursor on every exit, including the early return without rights.
		/// </summary>
		public override void InitModel()
		{
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;

				// Without rights the method returns before EditObject is loaded or Links is built;
				// CheckForMandatoryData then reports the missing login.
				hasDocuWareRights = DocuwareConnectionHelper.HasPermission();

				if (!hasDocuWareRights)
				{
					return;
				}

				// A null result leaves FileCabinets unchanged, null on a fresh instance, which is
				// why the cabinet lookup below uses the null-conditional operator.
				var currentFileCabinets = DocuwareConnectionHelper.GetAllFileCabintes(null, ValteMexSettings.DocuwareOrganisationName, null);
				if (currentFileCabinets != null)
				{
					FileCabinets = currentFileCabinets;
				}

				// The first parameter must be a Category. Any other value gives null, and
				// FieldType.Id in the query below then fails.
				FieldType = Parameters[0] as Category;
				properties = DocuWareImportFile.GetPropertyInfoList(FieldType);
				// Only the first header with this TypeId is used. If none exists, a new unsaved
				// header is created below.
				EditObject = DbContext.ClassFieldsDescriptionDWFieldHeader.FirstOrDefault(x => x.TypeId == FieldType.Id);

				if (FieldType.No != 1)
				{
					IsPaidStatusVisible = Visibility.Collapsed;
				}

				if (FieldType.No != 8)
				{
					IsFilterVisible = Visibility.Collapsed;
				}

				if (FieldType.No == 8)
				{
					IsIncomingInvoice = true;
				}
				else
				{
					IsIncomingInvoice = false;
				}

				// A new header gets only TypeId, and its Id stays 0 until it is saved.
				// OnAddFilterCommand checks that Id to choose how a filter is attached.
				if (EditObject == null)
				{
					EditObject = new ClassFieldsDescriptionDWFieldHeader()
					{
						TypeId = FieldType.Id
					};
				}
				else
				{
					// For a saved header, dialogs and fields come from its stored cabinet, and a
					// stored DialogId narrows the fields to that dialog. If the cabinet is not in
					// FileCabinets, both lists keep their empty initial values.
					var fileCabiniet = FileCabinets?.FirstOrDefault(x => string.Compare(x.Id, EditObject.FileCabinetId) == 0);
					if (fileCabiniet != null)
					{
						FileDialogs = DocuwareConnectionHelper.GetStoreDialogs(fileCabiniet.Name, ValteMexSettings.DocuwareOrganisationName, null);

						if (EditObject.DialogId != null)
						{
							DocuWareFields = DocuwareConnectionHelper.GetAllFieldsForDialog(fileCabiniet.Name, EditObject.DialogId, null, ValteMexSettings.DocuwareOrganisationName, "DW");
						}
						else
						{
							DocuWareFields = DocuwareConnectionHelper.GetAllFieldsForCabinet(fileCabiniet.Name, null, ValteMexSettings.DocuwareOrganisationName, "DW");
						}
					}
				}

				// ListOfFields copies Local, which holds every tracked ClassFieldsDescription
				// entity, not only the rows this query loaded.
				DbContext.ClassFieldsDescription.Where(x => x.TypeId == FieldType.Id).Load();
				ListOfFields = new ObservableCollection<ClassFieldsDescription>(DbContext.ClassFieldsDescription.Local);
				if (!string.IsNullOrEmpty(EditObject.StatusFieldId))
				{
					SetSelectListStatus(EditObject.StatusFieldId, false);
				}

				// Invoices enables filters and statuses; Purchase enables statuses and the company
				// template; every other type enables neither.
				var type = (DocuwareFieldsType) FieldType.No;

				var isFilterTypeVisible = type == DocuwareFieldsType.Invoices;
				IsStatusesVisible = isFilterTypeVisible || type == DocuwareFieldsType.Purchase;
				IsCompanyTemplate = type == DocuwareFieldsType.Purchase;

				if (isFilterTypeVisible)
				{
					InitializeFilters();
				}

				// Runs before InitializeLinksVM, so a saved link whose DWFieldName equals
				// FreeTextConstant can resolve to the synthetic item.
				InitializeFreeTextField();
				SetHeader(type);
				InitializeLinksVM();
				initlized = true;
				InitializeFilterType();

				// For incoming invoices, free text is a selectable field item. For other
				// categories, saved constant-text links are shown as separate free-text rows
				// instead.
				if (!IsIncomingInvoice)
				{
					InitializeFreeTextLinksVM();
				}
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Only Links are compared here, since the filter commands already changed filter entities
		/// in the context. A row is inserted when it has a DWFieldName or is free text and its
		/// entity Id is 0. A row is deleted when its DWFieldName is blank, its Id is set and
		/// ConstantValue is null. Example: a saved row with Id 5 and a cleared field is removed,
		/// while an unsaved row with nothing picked is neither added nor removed.
		/// </summary>
		public override void SaveChanges()
		{
			var newLinks = Links.Where(x => (!string.IsNullOrWhiteSpace(x.DWFieldName) || x.IsFreeText) && x.DbLink.Id == 0).Select(x => x.DbLink).ToList();
			var removedLinks = Links.Where(x => string.IsNullOrWhiteSpace(x.DWFieldName) && x.DbLink.Id != 0 && x.ConstantValue == null).Select(x => x.DbLink).ToList();

			if (newLinks.Count > 0)
			{
				DbContext.ClassFieldsDescriptionDWFieldLink.AddRange(newLinks);
			}

			if (removedLinks.Count > 0)
			{
				DbContext.ClassFieldsDescriptionDWFieldLink.RemoveRange(removedLinks);
			}

			base.SaveChanges();
		}

		public override void CheckForMandatoryData()
		{
			if (!hasDocuWareRights)
			{
				NotificationMessages.Add(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocuWareLoginFormMessage"));
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Checks run in order and stop at the first failure with an alert: duplicates, free-text
		/// rows with empty ConstantText, then type mismatches. The last check returns false with no
		/// message. Example: three required Ids but only two linked rows gives 2 against 3, so the
		/// result is false.
		/// </summary>
		protected override bool IsModelValid()
		{
			this.NotificationMessages.Clear();

			// requiredFields holds item Ids, and each row's DWFieldName is compared with them,
			// matching how InitializeLinksVM resolves DWFieldName against item Ids.
			var requiredFields = DocuWareFields.Where(x => x.IsRequirde).Select(x => x.Id).ToList();
			var countRequiredLinks = 0;

			var errorCounter = 0;
			if (HasDuplication())
			{
				WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessageByConstantName("DWDuplicateFieldsMessage");
				return false;
			}

			foreach (var link in Links)
			{
				if (!string.IsNullOrEmpty(link.DWFieldName) && requiredFields.Contains(link.DWFieldName))
				{
					countRequiredLinks++;
				}

				if (link.IsFreeText && string.IsNullOrEmpty(link.DbLink.ConstantText))
				{
					errorCounter++;
				}
			}

			if (errorCounter > 0)
			{
				WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessageByConstantName("FreeTextConstantMessage");
				return false;
			}

			// The type check runs only when fields were fetched. With an empty list,
			// requiredFields is also empty, so the method returns true after the first two checks.
			if (DocuWareFields != null && DocuWareFields.Count > 0)
			{
				var wrong = DocuWareImportFileUI.GetMessagesForWrongTypes(Links.Where(x => x.DWFieldName != null), DocuWareFields, FieldType);
				if (wrong.Count() > 0)
				{
					WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessage(string.Join(Environment.NewLine, wrong));
					return false;
				}
			}

			return requiredFields.Count == 0 || requiredFields.Count == countRequiredLinks;
		}
		#endregion

		#region Commands Methods

		/// <summary>
		/// Acts on whatever EditObject.FileCabinetId holds when the command runs; the cursor is
		/// restored even if a fetch throws.
		/// </summary>
		[CommandSecurity]
		private void OnFileCabinteSelectionChangedCommand()
		{
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				SetDocumentFiledsAndFileDialogs(false);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Acts on EditObject.DialogId as it stands when the command runs; the cursor is restored
		/// even if a fetch throws.
		/// </summary>
		[CommandSecurity]
		private void OnDialogSelectionChangedCommand()
		{
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				SetDocumentFiledsAndFileDialogs(true);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}
		#endregion Commands Methods

		#region Private Methods

		/// <summary>
		/// Called with false for a cabinet change and true for a dialog change. If the changed Id
		/// is empty, the lists, the dialog, the rows and the filters are cleared. The method stops
		/// only when no cabinet is selected, so clearing just the dialog falls through and
		/// refetches the cabinet-wide fields. Every path past the guard ends in ClearSeletion, so
		/// any change drops all picked links and deletes the filters from the context.
		/// </summary>
		private void SetDocumentFiledsAndFileDialogs(bool isDialog)
		{
			if (!initlized)
			{
				return;
			}

			if ((!isDialog && string.IsNullOrEmpty(EditObject.FileCabinetId)) ||
				(isDialog && string.IsNullOrEmpty(EditObject.DialogId)))
			{
				DocuWareFields.Clear();
				FileDialogs.Clear();
				EditObject.DialogId = null;
				ClearSeletion();

				if (Filters != null)
				{
					Filters.Clear();
				}

				if (string.IsNullOrEmpty(EditObject.FileCabinetId))
				{
					return;
				}
			}

			var selectedFileCabinet = FileCabinets.FirstOrDefault(x => string.Compare(x.Id, EditObject.FileCabinetId) == 0);
			if (selectedFileCabinet != null)
			{
				// Dialogs are refetched when the cabinet changed or the dialog was cleared; any
				// other dialog change keeps the current dialog list.
				if (!isDialog || string.IsNullOrEmpty(EditObject.DialogId))
				{
					FileDialogs = DocuwareConnectionHelper.GetStoreDialogs(selectedFileCabinet.Name, ValteMexSettings.DocuwareOrganisationName, null);
				}

				if (EditObject.DialogId != null)
				{
					DocuWareFields = DocuwareConnectionHelper.GetAllFieldsForDialog(selectedFileCabinet.Name, EditObject.DialogId, null, ValteMexSettings.DocuwareOrganisationName, "DW");
				}
				else
				{
					DocuWareFields = DocuwareConnectionHelper.GetAllFieldsForCabinet(selectedFileCabinet.Name, null, ValteMexSettings.DocuwareOrganisationName, "DW");
				}
			}

			InitializeFreeTextField();
			ClearSeletion();
		}

		/// <summary>
		/// Resets every row through its Clear method, then removes all filters from both Filters
		/// and the context.
		/// </summary>
		private void ClearSeletion()
		{
			foreach (var item in Links)
			{
				item.Clear();
			}

			ClearFilters();
		}

		/// <summary>
		/// Rows with a null DWFieldName or the free-text marker, in any case, may repeat. Any other
		/// name that appears twice makes the result true; for example, names A, B, A give 3 rows
		/// against 2 distinct names.
		/// </summary>
		private bool HasDuplication()
		{
			//we get all docuwaer fields wich has been linked allready
			var item = Links.Where(x => x.DWFieldName != null && string.Compare(x.DWFieldName, FreeTextConstant, true) != 0).Select(x => x.DWFieldName).ToList();

			//we count duplicates
			var distinctedQuantity = item.Distinct().Count();

			//if count do not match it meens we have duplicate links and return true to
			//metdion that it is an error
			if (item.Count != distinctedQuantity) { return true; }

			return false;
		}

		/// <summary>
		/// Keeps the existing StatusValues instance when there is one, so bound views keep the same
		/// collection. InitModel passes clearValue false so the saved paid and imported values
		/// survive the first load.
		/// </summary>
		private void SetSelectListStatus(string selectedFieldName, bool clearValue)
		{
			if (StatusValues == null)
			{
				StatusValues = new ObservableCollection<string>();
			}
			else
			{
				StatusValues.Clear();
			}

			if (clearValue)
			{
				PaidStatusValue = null;
				ImportedStatudValue = null;
			}

			DocuWareFieldHelper.SetFieldValuesList(selectedFieldName, StatusValues, EditObject);
		}

		/// <summary>
		/// Listed upload types get the category text plus the upload label, Invoices gets the
		/// download label, and any other type gets the generic links title.
		/// </summary>
		private void SetHeader(DocuwareFieldsType type)
		{
			switch (type)
			{
				case DocuwareFieldsType.Claims:
				case DocuwareFieldsType.Purchase:
				case DocuwareFieldsType.Reports:
				case DocuwareFieldsType.ExternalReports:
				case DocuwareFieldsType.Delivery:
				case DocuwareFieldsType.Tasks:
				case DocuwareFieldsType.JournalReferralMedicine:
					Header = CategoryEnums.GetCategoryLocalizeText(FieldType) + " " + this.uploadTemplate;
					break;
				case DocuwareFieldsType.Invoices:
					Header = CategoryEnums.GetCategoryLocalizeText(FieldType) + " " + this.downloadTemplate;
					break;
				default:
					Header = this.docuWareFieldsConstantLinks;
					break;
			}
		}

		/// <summary>
		/// Filters is rebuilt from every tracked filter entity in Local. Descriptions need
		/// DocuWareFields, which InitModel has fetched before calling this.
		/// </summary>
		private void InitializeFilters()
		{
			DbContext.ClassFieldsDescriptionDWFieldFilter.Where(x => x.ClassFieldsDescriptionDWFieldHeaderId == this.EditObject.Id).Load();
			Filters = new ObservableCollection<ClassFieldsDescriptionDWFieldFilterVM>();
			foreach (var entity in DbContext.ClassFieldsDescriptionDWFieldFilter.Local)
			{
				AddFilterVm(entity);
			}
		}

		/// <summary>
		/// The description is null when the filter's field Id is not among the current
		/// DocuWareFields.
		/// </summary>
		private void AddFilterVm(ClassFieldsDescriptionDWFieldFilter filter)
		{
			var description = DocuWareFields.FirstOrDefault(x => string.Compare(x.Id, filter.DocuWareField) == 0)?.DisplayName;
			Filters.Add(new ClassFieldsDescriptionDWFieldFilterVM(filter, description));
		}

		/// <summary>
		/// The dialog works on a fresh entity, which is attached only on confirmation. It is linked
		/// by navigation reference while the header has no Id, and by foreign key otherwise, then
		/// added to the context and to Filters.
		/// </summary>
		[CommandSecurity]
		private void OnAddFilterCommand()
		{
			var filter = new ClassFieldsDescriptionDWFieldFilter();

			var controller = new FormController<ClassFieldsDescriptionDWFieldFilter, ClassFieldsDWFieldFilterForm>(filter, DataAction.Add, DbContext, EditObject, DocuWareFields, Filters);

			if (controller.ShowDialog())
			{
				if (EditObject.Id == 0)
				{
					filter.ClassFieldsDescriptionDWFieldHeader = EditObject;
				}
				else
				{
					filter.ClassFieldsDescriptionDWFieldHeaderId = EditObject.Id;
				}

				DbContext.ClassFieldsDescriptionDWFieldFilter.Add(filter);

				AddFilterVm(filter);
			}
		}

		/// <summary>
		/// The entity itself goes to the dialog. On confirmation, only the row's description is
		/// looked up again, because the field may have changed.
		/// </summary>
		[CommandSecurity]
		private void OnEditFilterCommand()
		{
			var selectedFilter = SelectedFilter;

			var controller = new FormController<ClassFieldsDescriptionDWFieldFilter, ClassFieldsDWFieldFilterForm>(selectedFilter.Filter, DataAction.Edit, DbContext, EditObject, DocuWareFields, Filters);

			if (controller.ShowDialog())
			{
				var description = DocuWareFields.FirstOrDefault(x => string.Compare(x.Id, selectedFilter.Filter.DocuWareField) == 0)?.DisplayName;
				selectedFilter.Update(description);
			}
		}

		/// <summary>
		/// The row and its entity are removed only when the dialog confirms; the deletion then
		/// reaches the database on the next save.
		/// </summary>
		[CommandSecurity]
		private void OnDeleteFilterCommand()
		{
			var selectedFilter = SelectedFilter;

			var controller = new FormController<ClassFieldsDescriptionDWFieldFilter, ClassFieldsDWFieldFilterForm>(selectedFilter.Filter, DataAction.Delete, DbContext, EditObject, DocuWareFields, Filters);

			if (controller.ShowDialog())
			{
				Filters.Remove(selectedFilter);
				DbContext.ClassFieldsDescriptionDWFieldFilter.Remove(selectedFilter.Filter);
			}
		}

		/// <summary>
		/// Select is lazy, but RemoveRange enumerates it before Filters.Clear runs, so the entities
		/// are still found.
		/// </summary>
		private void ClearFilters()
		{
			if (Filters == null || Filters.Count == 0)
			{
				return;
			}

			var items = Filters.Select(x => x.Filter);
			DbContext.ClassFieldsDescriptionDWFieldFilter.RemoveRange(items);
			Filters.Clear();
		}

		/// <summary>
		/// Builds one wrapper per FilterConnectionTypeEnum value, in the order Enum.GetValues
		/// returns them, sorted by underlying value.
		/// </summary>
		private void InitializeFilterType()
		{
			FilterTypes = new ObservableCollection<FilterConnectionType>();
			foreach (FilterConnectionTypeEnum type in Enum.GetValues(typeof(FilterConnectionTypeEnum)))
			{
				FilterTypes.Add(new FilterConnectionType(type));
			}
		}

		/// <summary>
		/// The new row points at the field whose PropertyName equals the marker exactly, or at null
		/// if there is none. Its entity has Id 0, so SaveChanges inserts it as a free-text row.
		/// </summary>
		private void OnAddFreeTextLinkCommand()
		{
			var newLink = new ClassFieldsDescriptionDWFieldLinkVM(ListOfFields.FirstOrDefault(x=> string.Compare(x.PropertyName, FreeTextConstant) == 0), null, null, EditObject, true, IsIncomingInvoice, properties);
			Links.Add(newLink);
		}

		/// <summary>
		/// Only an entity that has been saved, with Id above 0, is removed from the context. An
		/// unsaved row just leaves Links, so SaveChanges never sees it.
		/// </summary>
		private void OnDeleteFreeTextLinkCommand()
		{
			if (SelectedLink == null || !SelectedLink.IsFreeText)
			{
				return;
			}

			if (SelectedLink.DbLink.Id > 0)
			{
				DbContext.ClassFieldsDescriptionDWFieldLink.Remove(SelectedLink.DbLink);
			}

			Links.Remove(SelectedLink);
		}

		/// <summary>
		/// Adds one row per category field except the free-text marker. Each row gets the first
		/// tracked link for that field and the item matching that link's DWFieldName, or null for
		/// either.
		/// </summary>
		private void InitializeLinksVM()
		{
			if (Links == null)
			{
				Links = new ObservableCollection<ClassFieldsDescriptionDWFieldLinkVM>();
			}

			// Loads the links of every header with this TypeId into Local, which the lookups below
			// and InitializeFreeTextLinksVM then search.
			DbContext.ClassFieldsDescriptionDWFieldLink.Where(x => x.ClassFieldsDescriptionDWFieldHeader.TypeId == FieldType.Id).Load();

			foreach (var field in ListOfFields)
			{
				if (string.Compare(field.PropertyName, FreeTextConstant, true) == 0)
				{
					continue;
				}

				var databaseLink = DbContext.ClassFieldsDescriptionDWFieldLink.Local.FirstOrDefault(x => x.ClassFieldsDescriptionId == field.Id);
				DocuWareItem item = null;

				if (databaseLink != null && DocuWareFields != null)
				{
					item = DocuWareFields.FirstOrDefault(x => string.Compare(x.Id, databaseLink.DWFieldName) == 0);
				}

				this.Links.Add(new ClassFieldsDescriptionDWFieldLinkVM(field, databaseLink, item, this.EditObject, false, IsIncomingInvoice, properties));
			}
		}

		/// <summary>
		/// Adds a free-text row for every tracked link of this category that has ConstantText. Its
		/// field is looked up by id and is null when ListOfFields does not hold it.
		/// </summary>
		private void InitializeFreeTextLinksVM()
		{
			var linksWithConstant = DbContext.ClassFieldsDescriptionDWFieldLink.Local.Where(
				x => !string.IsNullOrEmpty(x.ConstantText) && x.ClassFieldsDescriptionDWFieldHeader.TypeId == this.FieldType.Id);

			foreach (var databaseLink in linksWithConstant)
			{
				DocuWareItem item = null;

				if (databaseLink != null && DocuWareFields != null)
				{
					item = DocuWareFields.FirstOrDefault(x => string.Compare(x.Id, databaseLink.DWFieldName) == 0);
				}

				var field = ListOfFields.FirstOrDefault(x => x.Id == databaseLink.ClassFieldsDescriptionId);

				this.Links.Add(new ClassFieldsDescriptionDWFieldLinkVM(field, databaseLink, item, this.EditObject, true, IsIncomingInvoice, properties));
			}
		}

		/// <summary>
		/// Acts only for incoming invoices. It adds the marker item at most once, and only when
		/// real fields were fetched, so an empty list stays empty. It is called again after each
		/// refetch because a refetch replaces the list.
		/// </summary>
		private void InitializeFreeTextField()
		{
			if (!IsIncomingInvoice)
			{
				return;
			}

			var freeTextDocuWareField = DocuWareFields.FirstOrDefault(x => string.Compare(x.Id, FreeTextConstant) == 0);
			if (freeTextDocuWareField == null && DocuWareFields.Count > 0)
			{
				DocuWareFields.Add(new DocuWareItem()
				{
					Id = FreeTextConstant,
					DisplayName = localizeFreeText
				});
			}
		}
		#endregion
	}
}
