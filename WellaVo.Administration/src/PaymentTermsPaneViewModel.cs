/*
 * Backs the shared pane that lists payment terms. LoadData brings the context's records into a
 * single observable collection and restores the previous selection by id. Add, edit and delete
 * each open the payment-terms form modally, reload the pane and then reselect the row that was
 * selected before. Edit and delete are enabled only while a row is selected, and the SelectedItem
 * setter re-raises their can-execute state.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;

using Microsoft.Practices.Prism.Commands;
using System.Linq;

namespace WellaVo.Administration
{
	/// <summary>
	/// MVVM модель панели PaymentTerms
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class PaymentTermsPaneViewModel : PaneViewModelBase
	{
		private PaymentTerms selectedItem;
		/// <summary>
		/// Created once in LoadData and kept afterwards, so bindings hold the same instance;
		/// ResetViewModel only empties it.
		/// </summary>
		private ObservableCollection<PaymentTerms> paymentTerms;

		public PaymentTermsPaneViewModel()
		{
			AddCommand = new DelegateCommand(OnAddCommand);
			EditCommand = new DelegateCommand(OnEditCommand, () => this.SelectedItem != null);
			DeleteCommand = new DelegateCommand(OnDeleteCommand, () => this.SelectedItem != null);
		}

		public ObservableCollection<PaymentTerms> PaymentTerms
		{
			get
			{
				return paymentTerms;
			}

			set
			{
				if (Equals(paymentTerms, value))
				{
					return;
				}

				paymentTerms = value;
				OnPropertyChanged("PaymentTerms");
			}
		}

		public PaymentTerms SelectedItem
		{
			get
			{
				return selectedItem;
			}

			set
			{
				if (Equals(selectedItem, value))
				{
					return;
				}

				this.SetProperty(ref selectedItem, value);
				((DelegateCommand)this.EditCommand).RaiseCanExecuteChanged();
				((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
			}
		}

		protected override void LoadData(WellaVoDbContext db)
		{
			if (this.PaymentTerms == null)
			{
				this.PaymentTerms = new ObservableCollection<PaymentTerms>();
			}

			// The selected id is taken before the merge, with 0 meaning no selection; only ids
			// above 0 are restored.
			var filterInitialSubject = this.SelectedItem != null ? this.SelectedItem.Id : 0;

			db.PaymentTerms.Load();
			// The tracked entities in Local are merged into the bound collection instead of
			// replacing it.
			this.MergeLeftToRight(db.PaymentTerms.Local, this.PaymentTerms);

			if (filterInitialSubject > 0 && this.PaymentTerms != null)
			{
				// Yields null when the record is gone after reload, which clears the selection.
				this.SelectedItem = this.PaymentTerms.SingleOrDefault(x => x.Id == filterInitialSubject);
			}
		}

		public override void ResetViewModel()
		{
			this.SelectedItem = null;
			this.PaymentTerms.Clear();
		}

		private void SelectRow(int id)
		{
			SelectedItem = PaymentTerms.SingleOrDefault(x => x.Id == id);
		}

		[CommandSecurity]
		private void OnAddCommand()
		{
			// Keeps the selected object, not the new one: with row 5 selected, row 5 is selected
			// again after the add.
			var id = this.SelectedItem;

			// Id 0 with DataAction.New makes the form build a fresh entity instead of loading one.
			var window = new FormController<PaymentTerms, PaymentTermsForm>(0, DataAction.New);
			window.ShowDialog();
			this.LoadViewModel();

			if (id != null)
			{
				this.SelectRow(id.Id);
			}
		}

		[CommandSecurity]
		private void OnEditCommand()
		{
			var id = this.SelectedItem.Id;

			var window = new FormController<PaymentTerms, PaymentTermsForm>(this.SelectedItem.Id, DataAction.Edit);
			window.ShowDialog();

			this.LoadViewModel();
			// The same id is reselected so the edited row stays highlighted after reload.
			this.SelectRow(id);
		}

		[CommandSecurity]
		private void OnDeleteCommand()
		{
			var id = this.SelectedItem.Id;

			var window = new FormController<PaymentTerms, PaymentTermsForm>(this.SelectedItem.Id, DataAction.Delete);
			window.ShowDialog();

			this.LoadViewModel();
			// After a delete the id is usually absent, so the selection becomes null and edit and
			// delete are disabled.
			this.SelectRow(id);
		}
	}
}
