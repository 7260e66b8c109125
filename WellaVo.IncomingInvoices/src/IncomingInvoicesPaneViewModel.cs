/*
 * Shows incoming invoices in a pane and opens add, edit and delete forms for them. LoadData
 * fetches invoices either through a search expression or by received date, and merges the
 * context's Local cache into the bound collection. It then re-finds the previous selection by Id.
 * Each record command opens a FormController dialog for the selected invoice and then calls
 * LoadViewModel to refresh the list. Pressing Enter builds a search expression from the filter
 * text before reloading.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using MethodDecoratorInterfaces;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace WellaVo.IncomingInvoices
{
	/// <summary>
	/// With a Shared creation policy, MEF hands out one instance per container, so the list and the
	/// selection persist wherever the pane is imported.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export]
	public class IncomingInvoicesPaneViewModel : PaneViewModelBase
	{
		#region Constructors
		[ImportingConstructor]
		public IncomingInvoicesPaneViewModel()
		{
			// Own commands
			AddCommand = new DelegateCommand(OnAddCommand);
			// Edit and delete stay disabled until an invoice is selected; the SelectedItem setter
			// raises CanExecuteChanged so they re-evaluate.
			EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
			DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
			// The DocuWare command's availability follows HasDocuWareRights, which PrepareDocuware
			// computes.
			ShowDocuWareCommand = new DelegateCommand<WebBrowser>((x) => OnShowDocuWareCommand(x), (x) => HasDocuWareRights);

			// The pane starts in date-period filtering rather than free-text search.
			SearchChecked = false;
			PeriodChecked = true;

			IsFilterButtonsEnable = true;

			ModuleName = "IncomingInvoices";
		}
		#endregion Constructors

		#region Prised
		private Currency _CompanyCurrency;
		public Currency CompanyCurrency
		{
			get { return _CompanyCurrency; }
			set
			{
				if (Equals(_CompanyCurrency, value)) return;
				_CompanyCurrency = value;
				OnPropertyChanged("CompanyCurrency");
			}
		}

		private IncomingInvoice selectedItem;
		public IncomingInvoice SelectedItem
		{
			get { return selectedItem; }
			set
			{
				// An equal value returns early, so neither the change notification nor the command
				// refresh fires.
				if (Equals(selectedItem, value)) return;
				SetProperty(ref selectedItem, value, "SelectedItem");
				((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
			}
		}

		private ObservableCollection<IncomingInvoice> _IncomingInvoices;
		public ObservableCollection<IncomingInvoice> IncomingInvoice
		{
			get { return _IncomingInvoices; }
			set
			{
				if (Equals(_IncomingInvoices, value)) return;
				_IncomingInvoices = value;
				OnPropertyChanged("IncomingInvoice");
			}
		}
		#endregion Prised

		#region Interface implementation
		protected override void PrepareDocuware()
		{
			// When the application flag is false, HasDocuWareRights is left unchanged; otherwise
			// it also requires a file cabinet for this module name.
			if (!ApplicationSettings.HasDocuWareRights) return;
			HasDocuWareRights = DocuWareSettingsHelper.IsFileCabinetExists(ModuleName) && ApplicationSettings.HasDocuWareRights;
		}

		protected override void LoadData(WellaVoDbContext db)
		{
			if (IncomingInvoice == null) IncomingInvoice = new ObservableCollection<IncomingInvoice>(); 
			// The Id is kept so the selection can be found again after the merge; 0 means there is
			// nothing to restore.
			var selectedItemId = (SelectedItem != null) ? SelectedItem.Id : 0;
			if(CompanyCurrency == null)
			{
				// The master company currency is fetched only once and then cached.
				CompanyCurrency = db.GetMasterCompanyCurrency();
			}

			// A set search expression takes precedence over the date range.
			if (SearchLambdaExpression != null)
			{
				db.IncomingInvoice.Where(SearchLambdaExpression as Expression<Func<IncomingInvoice, bool>>).Include(x => x.Currency).Include(x => x.Issuer).Load();
			}
			else
			{
				// Both date bounds are inclusive.
				db.IncomingInvoice.Where(x => x.ReceivedDate >= StartDate && x.ReceivedDate <= endDate).Include(x => x.Currency).Include(x => x.Issuer).Load();
			}

			// Load fills the context's Local cache, and that cache is what gets merged into the
			// bound collection.
			MergeLeftToRight(db.IncomingInvoice.Local, IncomingInvoice);

			if (selectedItemId > 0 && IncomingInvoice != null)
			{
				// Yields null if the invoice is gone, which clears the selection; duplicate Ids
				// would throw.
				SelectedItem = IncomingInvoice.SingleOrDefault(x => x.Id == selectedItemId);
			}
		}

		public override void ResetViewModel()
		{
			SelectedItem = null;
			IncomingInvoice.Clear();
		}

		public override void OnKeyUpCommand(KeyEventArgs e)
		{
			// Only Enter reloads; blank filter text leaves the previous search expression in
			// place.
			if (e.Key != Key.Enter) return;
			if (!string.IsNullOrWhiteSpace(SearchFilterText))
			{
				SearchLambdaExpression = GetLambdaExpression<IncomingInvoice>();
			}
			LoadViewModel();
		}
		#endregion Interface implementation

		#region Records handling
		[CommandSecurity]
		private void OnAddCommand()
		{
			var itemId = SelectedItem;
			var itemForm = new FormController<IncomingInvoice, IncomingInvoiceForm>().ShowDialog();
			LoadViewModel();
			if (selectedItem != null) SelectedItem = itemId;
		}

		[CommandSecurity]
		private void OnEditCommand()
		{
			var itemId = SelectedItem;
			if (itemId == null) return;
			// Opens the form in update mode for the selected Id, then reloads and reselects the
			// held instance.
			var itemForm = new FormController<IncomingInvoice, IncomingInvoiceForm>(SelectedItem.Id, DataAction.Update).ShowDialog();
			LoadViewModel();
			SelectedItem = itemId;
		}

		[CommandSecurity]
		private void OnDeleteCommand()
		{
			if (SelectedItem == null) return;
			var itemForm = new FormController<IncomingInvoice, IncomingInvoiceForm>(SelectedItem.Id, DataAction.Delete).ShowDialog();
			LoadViewModel();
		}

		[CommandSecurity]
		protected override void OnShowDocuWareCommand(WebBrowser web)
		{
			// The selected invoice's DocuWare document id becomes the only search text; with no
			// selection the list is null.
			DocuWareSearchTextsList = (SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.DocuwareDocumentId.ToString())) ? new List<string> { SelectedItem.DocuwareDocumentId.ToString() } : null;
			base.OnShowDocuWareCommand(web);
		}
		#endregion Records handling
	}
}
