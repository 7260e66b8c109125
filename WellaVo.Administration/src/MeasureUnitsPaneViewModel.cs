/*
 * Shared pane listing measure units with their categories, opening a modal MeasureUnitsForm for
 * add, edit and delete. Each command shows the dialog, calls LoadViewModel, and then reselects a
 * row by id, because the list contents may have changed. LoadData keeps one collection instance
 * bound and restores the selection by id after merging. Changing the selection re-evaluates
 * whether Edit and Delete can run.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration {
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class MeasureUnitsPaneViewModel : WellaVo.Infrastructure.PaneViewModelBase {    

		private MeasureUnit selectedItem;
		private ObservableCollection<MeasureUnit> units;

		public MeasureUnitsPaneViewModel() {
			AddCommand = new DelegateCommand(OnAddCommand);
			// Edit is enabled only when a row is selected.
			EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
			// System units can never be deleted from this pane, even when one is selected.
			DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null && !SelectedItem.IsSystem);
		}

		public ObservableCollection<MeasureUnit> MeasureUnits {
			get { return units; }
			set {
				// Skips SetProperty when the same instance is assigned again, so no change
				// notification is raised.
				if (Equals(MeasureUnits, value)) return;
				SetProperty(ref units, value);
			}
		}

		public MeasureUnit SelectedItem {
			get { return selectedItem; }
			set {
				if (Equals(selectedItem, value)) return;
				SetProperty(ref selectedItem, value);
				((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Loads the data model, and executes if on open the pane
		/// </summary>
		/// <param name="db">DB context.</param>
		protected override void LoadData(WellaVoDbContext db) {
			// Stores the id rather than the object, so the selection can be found again after the
			// merge; 0 means nothing was selected.
			var key = SelectedItem == null ? 0 : SelectedItem.Id;

			if (MeasureUnits == null) {
				MeasureUnits = new ObservableCollection<MeasureUnit>();
			}

			db.MeasureUnit.Include(x => x.Category).Load();
			// Fills the existing bound collection from the context's Local cache instead of
			// replacing it, so the view keeps the same instance.
			MergeLeftToRight(db.MeasureUnit.Local, MeasureUnits);

			// If the selected unit no longer exists, SingleOrDefault returns null and the
			// selection is cleared.
			if (key > 0) {
				SelectedItem = MeasureUnits.SingleOrDefault(x => x.Id == key);
			}
		}

		/// <summary>
		/// Resets the view model.
		/// </summary>
		public override void ResetViewModel() {
			SelectedItem = null;
			// Empties the collection instead of assigning a new one, so bindings stay attached.
			MeasureUnits.Clear();
		}

		#region Helpers
		/// <summary>
		/// Selects the row after service call.
		/// </summary>
		/// <param name="id">Identifier.</param>
		private void SelectRow(int id) {
			SelectedItem = MeasureUnits.SingleOrDefault(x => x.Id == id);
		}

		#endregion

		#region Commands

		[CommandSecurity()]
		private void OnAddCommand() {
			// A new unit's id is not known here, so the previous selection is restored instead.
			var item = SelectedItem;
			var controller = new FormController<MeasureUnit, MeasureUnitsForm>();
			controller.ShowDialog();

			LoadViewModel();
			if (item != null) {
				SelectRow(item.Id);
			}
		}

		[CommandSecurity()]
		private void OnEditCommand() {
			if (SelectedItem != null) {
				var key = SelectedItem.Id;
				var controller = new FormController<MeasureUnit, MeasureUnitsForm>(SelectedItem.Id, DataAction.Update);
				controller.ShowDialog();

				LoadViewModel();
				SelectRow(key);
			}
		}

		[CommandSecurity()]
		private void OnDeleteCommand() {
			if ( SelectedItem != null) {
				var key = SelectedItem.Id;
				var controller = new FormController<MeasureUnit, MeasureUnitsForm>(SelectedItem.Id, DataAction.Delete);
				controller.ShowDialog();

				// After a successful delete SelectRow finds nothing and clears the selection;
				// after a cancel it restores the same row.
				LoadViewModel();
				SelectRow(key);
			}
		}
		#endregion
	}
}
