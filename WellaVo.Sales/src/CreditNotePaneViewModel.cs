/*
 * View model for a pane that lists credit notes in a grid and runs add, edit, delete, print and
 * search actions on them. LoadData fills the grid from the database, filtering either by a date
 * period or by a search expression, and then restores the previously selected row by its Id. The
 * add, edit and delete commands open a modal CreditNote form, then reload the grid and reselect a
 * row. The inPrintMode flag is shared between printing and ReloadGridHandler so that reload events
 * arriving while printing are ignored.
 */
using System;
using WellaVo.Data.NumberSeries;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Windows.Input;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Commands;
using MethodDecorator.Fody.Interfaces;
using WPFLocalizeExtension.Extensions;
using System.Linq.Expressions;

namespace WellaVo.Sales
{
	/// <summary>
	/// With the shared creation policy, one exported instance is reused by every importer, so the
	/// list, the selection and the print flag are shared wherever this pane is imported.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export]
	public class CreditNotePaneViewModel : PaneViewModelBase
	{
		private CreditNote selectedItem;
		private ObservableCollection<CreditNote> creditNoteList;
		/// <summary>
		/// This series and the one on the next line are the two number series that
		/// CheckForMandatoryData checks.
		/// </summary>
		private const string NrSeriesEntityName = "CreditNoteDraftNo";
		private const string NrSeriesEntityCreditNoteName = "CreditNote";
		/// <summary>
		/// This flag is true only inside OnPrintCommand. It is cleared in the finally block there,
		/// even if printing throws.
		/// </summary>
		private bool inPrintMode;
		private EventHandler eventHandler;

		private string companyFinanceRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CompanyFinanceRequiredNotificationMessage");
		/// <summary>
		/// This string and the next are format strings. Their placeholder is filled with the number
		/// series name.
		/// </summary>
		private string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
		private string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");

		/// <summary>
		/// The <see cref="CreditNotePaneViewModel"/> class constructor.
		/// </summary>
		[ImportingConstructor]
		public CreditNotePaneViewModel()
		{
			AddCommand = new DelegateCommand(OnAddCommand);
			// Edit and Delete can run only while a row is selected. The SelectedItem setter
			// re-raises CanExecuteChanged so the buttons follow the selection.
			EditCommand = new DelegateCommand(OnEditCommand, () => selectedItem != null);
			DeleteCommand = new DelegateCommand(OnDeleteCommand, () => selectedItem != null);
			PrintCommand = new DelegateCommand(OnPrintCommand);
			SelectedItems = new ObservableCollection<Object>();
			// The reload handler is exposed as a bindable property. It reloads the grid unless a
			// print is in progress.
			EventHandler = ReloadGridHandler;
			SetMonthFilter();
		}

		public EventHandler EventHandler
		{
			get => eventHandler;
			set
			{
				if (Equals(eventHandler, value)) return;
				eventHandler = value;
				OnPropertyChanged("EventHandler");
			}
		}

		public ReloadGridEvent ReloadGrid
		{
			get { return ReloadGridEvent.Instance; }
		}


		/// <summary>
		/// Gets or sets the DataGrid's source.
		/// </summary>
		public ObservableCollection<CreditNote> CreditNoteList
		{
			get { return creditNoteList; }
			set
			{
				if (Equals(creditNoteList, value)) return;
				SetProperty(ref creditNoteList, value);
			}
		}

		/// <summary>
		/// Gets or sets the selected DataGrid's row.
		/// </summary>
		public CreditNote SelectedItem
		{
			get { return selectedItem; }
			set
			{
				// Returning early on an unchanged value avoids needless command refreshes.
				if (Equals(selectedItem, value)) return;
				SetProperty(ref selectedItem, value);
				((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
				((DelegateCommand)SendDocumentCommand).RaiseCanExecuteChanged();
			}
		}

		public void ReloadGridHandler(object sender, EventArgs args)
		{
			if (inPrintMode) return;
			LoadViewModel();
		}

		/// <summary>
		/// The selected Id is remembered before loading, so the same record can be reselected after
		/// the entities tracked by db are merged into the bound list.
		/// </summary>
		protected override void LoadData(WellaVoDbContext db)
		{
			if (CreditNoteList == null) CreditNoteList = new ObservableCollection<CreditNote>();
			var id = SelectedItem != null ? SelectedItem.Id : 0;

			// The period filter takes precedence over the search expression. If neither applies,
			// no query runs and only entities already tracked by db are merged.
			if (PeriodChecked != null && (bool)PeriodChecked)
			{
				// The lines, together with their item, unit and back reference, are included so
				// they are loaded in the same query rather than lazily.
				db.CreditNote
					.Where(x => x.Date >= StartDate && x.Date <= endDate)
					.Include(x => x.Seller)
					.Include(x => x.Buyer)
					.Include(x => x.CreditNoteStatus)
					.Include(x => x.CurrencyDetail)
					.Include(x => x.CreditNoteLines)
					.Include(x => x.CreditNoteLines.Select(z => z.SellItem))
					.Include(x => x.CreditNoteLines.Select(z => z.MeasureUnit))
					.Include(x => x.CreditNoteLines.Select(z => z.CreditNote))
					.Load();
			}
			else
			{
				if (SearchLambdaExpression != null)
				{
					db.CreditNote
						.Where(SearchLambdaExpression as Expression<Func<CreditNote, bool>>)
						.Include(x => x.Seller)
						.Include(x => x.Buyer)
						.Include(x => x.CreditNoteStatus)
						.Include(x => x.CurrencyDetail)
						.Include(x => x.CreditNoteLines)
						.Include(x => x.CreditNoteLines.Select(z => z.SellItem))
						.Include(x => x.CreditNoteLines.Select(z => z.MeasureUnit))
						.Include(x => x.CreditNoteLines.Select(z => z.CreditNote))
						.Load();
				}
			}

			MergeLeftToRight(db.CreditNote.Local, CreditNoteList);

			// An id of 0 means nothing was selected. For example, if Id 42 was selected and is
			// still present, it becomes selected again; if it is gone, SingleOrDefault returns
			// null and the selection clears.
			if (id > 0 && CreditNoteList != null)
			{
				SelectedItem = CreditNoteList.SingleOrDefault(x => x.Id == id);
			}

			HasDocuWareRights = ApplicationSettings.HasDocuWareRights;
		}

		public override void ResetViewModel()
		{
			SelectedItem = null;
			CreditNoteList.Clear();
		}

		/// <summary>
		/// Every failing check adds its own message, so a company with no finance record and with
		/// both series expired and closed gets five messages.
		/// </summary>
		public override void CheckForMandatoryData()
		{
			using (var db = new WellaVoDbContext())
			{
				db.CompanyFinance.Load();
				var currentCompany = db.GetCurrentCompany();

				// All CompanyFinance rows are loaded, and the current company is then filtered in
				// memory from Local.
				if (!db.CompanyFinance.Local
					.Where(x => x.CompanyId == currentCompany.Id)
					.ToList()
					.Any())
					NotificationMessages.Add(companyFinanceRequiredNotificationMessage);

				if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db,NrSeriesEntityName))
					NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));

				if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityName))
					NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityName));

				if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityCreditNoteName))
					NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityCreditNoteName));

				if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityCreditNoteName))
					NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityCreditNoteName));
			}
		}

		/// <summary>
		/// Called when the PrintCommand is executed.
		/// </summary>
		[CommandSecurity()]
		void OnPrintCommand()
		{
			// With nothing selected, the method returns before the cursor or the print flag is
			// touched.
			if (SelectedItems.Count == 0)
				return;

			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				inPrintMode = true;

				// Selected notes already sent by email are not printed; they are only reported.
				// All other selected notes are printed by their Id.
				var sentDocuments = SelectedItems
					.Select(x => x as CreditNote)
					.Where(x => x.SentToEmail)
					.ToList();

				PrintDocumentAction.Print(SelectedItems
					.Select(x => x as CreditNote)
					.Where(x => !x.SentToEmail)
					.Select(x => x.Id)
					.ToList(), false);

				if (sentDocuments.Any())
				{
					ShowSentDocumentMessage(sentDocuments);
				}

				// The selection is copied before the reload, and afterwards it is matched against
				// the reloaded list.
				var temp = new ObservableCollection<Object>(SelectedItems);
				LoadViewModel();
				ReloadSelectedItems(temp);
			}
			finally
			{
				// The cursor and the flag are restored even when printing throws.
				Mouse.OverrideCursor = null;
				inPrintMode = false;
			}
		}

		private static void ShowSentDocumentMessage(List<CreditNote> sentDocuments)
		{
			var message = new StringBuilder(string.Empty);
			foreach (var doc in sentDocuments)
			{
				message.Append(doc.No + ",");
			}

			MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocumentsAlreadySent"));
		}

		/// <summary>
		/// The selection becomes null when no row has the given Id.
		/// </summary>
		void SelectRow(int id)
		{
			SelectedItem = CreditNoteList.SingleOrDefault(x => x.Id == id);
		}

		/// <summary>
		/// Called when the AddCommand is executed.
		/// </summary>
		[CommandSecurity()]
		void OnAddCommand()
		{
			// The selection is captured before the dialog opens. After the add, the previous row
			// is reselected rather than the new one.
			var selected = SelectedItem;

			var serviceContractFormController = new FormController<CreditNote, CreditNoteForm>();

			serviceContractFormController.ShowDialog();

			LoadViewModel();

			if (selected != null)
			{
				SelectRow(selected.Id);
			}
		}

		/// <summary>
		/// Called when the EditCommand is executed.
		/// </summary>
		[CommandSecurity()]
		void OnEditCommand()
		{
			if (SelectedItem != null)
			{
				// The Id is kept before the reload so that the edited row can be found again
				// afterwards.
				var index = SelectedItem.Id;

				var serviceContractFormController =
					new FormController<CreditNote, CreditNoteForm>(SelectedItem.Id, DataAction.Update);
				serviceContractFormController.ShowDialog();

				LoadViewModel();

				SelectRow(index);
			}
		}

		/// <summary>
		/// Called when a key is released in the search fields.
		/// </summary>
		public override void OnKeyUpCommand(KeyEventArgs e)
		{
			// Only the Enter key triggers a search. It builds a CreditNote predicate that LoadData
			// uses when no period is checked.
			if (e.Key != Key.Enter)
				return;

			// Get Lambda Expression for CreditNote
			SearchLambdaExpression = GetLambdaExpression<CreditNote>();

			//Load Data 
			LoadViewModel();
		}

		/// <summary>
		/// Called when the DeleteCommand is executed.
		/// </summary>
		[CommandSecurity()]
		void OnDeleteCommand()
		{
			if (SelectedItem != null)
			{
				// After a delete, SelectRow finds no row with this Id if the note is gone, which
				// clears the selection.
				var index = SelectedItem.Id;
				var pricelistFormController =
					new FormController<CreditNote, CreditNoteForm>(SelectedItem.Id, DataAction.Delete);
				pricelistFormController.ShowDialog();

				LoadViewModel();

				SelectRow(index);
			}
		}

		private void ReloadSelectedItems(ObservableCollection<object> temp)
		{
			if (temp == null || temp.Count == 0)
				return;

			// Only the copied items that Contains finds in the reloaded list are reselected. The
			// property change is raised so that the view picks up the new collection.
			SelectedItems = new ObservableCollection<Object>(CreditNoteList.Where(x => temp.Contains(x)));
			OnPropertyChanged("SelectedItems");
		}
	}
}
