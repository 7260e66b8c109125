/*
 * Lists transport contracts for a shared pane and opens a modal form to add, edit or delete one.
 * LoadData loads contracts into the context, either those in the chosen date period or those
 * matching the search expression. It then merges the context's local set into Contracts and
 * restores the selected row by Id. Each command reloads through LoadViewModel when its dialog
 * closes and reselects a row by Id. CheckForMandatoryData adds notifications when this entity's
 * number series has expired or none is open.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;

using Microsoft.Practices.Prism.Commands;

using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;

using WPFLocalizeExtension.Extensions;

namespace WellaVo.Transport
{
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class TransportContractPaneViewModel : PaneViewModelBase
	{
		private const string NrSeriesEntityName = "TransportContract";
		/// <summary>
		/// Both messages are used as format strings, with NrSeriesEntityName as their argument.
		/// </summary>
		string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
		string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");

		private Contract selectedItem;
		private ObservableCollection<Contract> contracts;

		public TransportContractPaneViewModel()
		{
			AddCommand = new DelegateCommand(OnAddCommand);
			// Edit and Delete are enabled only while a row is selected. The SelectedItem setter
			// re-raises CanExecuteChanged so the buttons follow the selection.
			EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
			DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
		}

		public ObservableCollection<Contract> Contracts
		{
			get { return contracts; }
			set
			{
				if (Equals(contracts, value)) return;
				SetProperty(ref contracts, value);
			}
		}

		public Contract SelectedItem
		{
			get { return selectedItem; }
			set
			{
				if (Equals(selectedItem, value)) return;
				SetProperty(ref selectedItem, value);

				((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
			}
		}

		public override void OnKeyUpCommand(System.Windows.Input.KeyEventArgs e)
		{
			// Only the Return key rebuilds the search expression and reloads; every other key is
			// ignored.
			if (e.Key != Key.Return) return;

			SearchLambdaExpression = GetLambdaExpression<Contract>();
			LoadViewModel();
		}

		protected override void LoadData(WellaVoDbContext db)
		{
			if (Contracts == null) Contracts = new ObservableCollection<Contract>();

			// The Id is kept because the merge may change the list. Zero means nothing was
			// selected, so no reselect is tried.
			var id = SelectedItem != null ? SelectedItem.Id : 0;

			// A checked period takes precedence over any search expression. Related entities are
			// included so the grid can show them without further queries.
			if (PeriodChecked.HasValue && PeriodChecked.Value)
				db.Contract
					.Where(x => x.Date >= this.StartDate && x.Date <= this.endDate)
					.Include(x => x.Client)
					.Include(x => x.ClientContact)
					.Include(x => x.Dispatcher)
					.Include(x => x.Payer)
					.Include(x => x.Creator)
					.Include(x => x.Status)
					.Load();
			else if (SearchLambdaExpression != null)
				db.Contract
					.Where(SearchLambdaExpression as Expression<Func<Contract, bool>>)
					.Include(x => x.Client)
					.Include(x => x.ClientContact)
					.Include(x => x.Dispatcher)
					.Include(x => x.Payer)
					.Include(x => x.Creator)
					.Include(x => x.Status)
					.Load();

			MergeLeftToRight(db.Contract.Local, Contracts);

			// If no contract has this Id, SingleOrDefault yields null and the selection clears.
			// Two matches would throw.
			if (id > 0 && Contracts != null)
				SelectedItem = Contracts.SingleOrDefault(x => x.Id == id);
		}

		public override void ResetViewModel()
		{
			SelectedItem = null;

			Contracts.Clear();
		}

		public override void CheckForMandatoryData()
		{
			using (var ctx = new WellaVoDbContext())
			{
				// Kolla nummerserier
				
				if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(ctx, NrSeriesEntityName))
					NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));

				// The two checks are independent, so both messages can be added.
				if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(ctx, NrSeriesEntityName))
					NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityName));
			}
		}
		#region Helpers

		private void SelectRow(int id)
		{
			SelectedItem = Contracts.SingleOrDefault(x => x.Id == id);
		}

		#endregion

		#region Commands

		[CommandSecurity]
		private void OnAddCommand()
		{
			// This holds the previously selected contract, so after adding, the old row is
			// reselected rather than the new one.
			var selectedId = SelectedItem;

			new FormController<Contract, TransportContractForm>().ShowDialog();

			LoadViewModel();
			if (selectedId != null) SelectRow(selectedId.Id);
		}

		[CommandSecurity]
		private void OnEditCommand()
		{
			int id = SelectedItem.Id;
			new FormController<Contract, TransportContractForm>(SelectedItem.Id, DataAction.Update).ShowDialog();

			LoadViewModel();
			// If the row no longer exists after reload, as after a delete, SelectedItem becomes
			// null and Edit and Delete disable.
			SelectRow(id);
		}

		[CommandSecurity]
		private void OnDeleteCommand()
		{
			int id = SelectedItem.Id;
			new FormController<Contract, TransportContractForm>(SelectedItem.Id, DataAction.Delete).ShowDialog();

			LoadViewModel();
			SelectRow(id);
		}

		#endregion


	}
}
