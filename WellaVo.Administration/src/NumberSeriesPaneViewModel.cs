/*
 * Lists number series details in one shared pane and opens the number series dialog to add, edit
 * or delete the selected series. After each dialog closes, the pane reloads its data and reselects
 * the previous row by RowId, while LoadData itself restores the selection by Id. Edit needs a
 * selection, and delete also requires that the selected series is not in use.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
    /// <summary>
    /// Shared creation means every import gets this same pane, so its list and selection persist
    /// across uses until ResetViewModel clears them.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NumberSeriesPaneViewModel : PaneViewModelBase
    {
        private NumberSeriesDetail selectedItem;
        private ObservableCollection<NumberSeriesDetail> numberSeriesDetail;

        public NumberSeriesPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, CanExecuteDeleteCommand);
        }

        public ObservableCollection<NumberSeriesDetail> NumberSeriesDetail
        {
            get => numberSeriesDetail;
            set
            {
                if (Equals(numberSeriesDetail, value)) return;
                numberSeriesDetail = value;
                OnPropertyChanged();
            }
        }

        public NumberSeriesDetail SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value)) return;
                // Both commands depend on the selection, so their enabled state is refreshed on
                // every change; without this the buttons would keep their previous state.
                SetProperty(ref selectedItem, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (NumberSeriesDetail == null)
            {
                NumberSeriesDetail = new ObservableCollection<NumberSeriesDetail>();
            }
            // The selected Id is captured before the merge so the selection can be restored
            // afterwards; 0 stands for no selection and skips the restore.
            var id = SelectedItem != null ? SelectedItem.Id : 0;

            db.NumberSeriesDetail.Load();
            MergeLeftToRight(db.NumberSeriesDetail.Local, NumberSeriesDetail);

            if (id > 0 && NumberSeriesDetail != null)
                SelectedItem = NumberSeriesDetail.SingleOrDefault(x => x.Id == id);
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            NumberSeriesDetail.Clear();
        }

        private void SelectRow(long id)
        {
            SelectedItem = NumberSeriesDetail.SingleOrDefault(x => x.RowId == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            var localSelectedItem = SelectedItem;
            new FormController<NrSeries, NumberSeriesForm>().ShowDialog();
            LoadViewModel();

            if (localSelectedItem != null)
            {
                SelectRow(localSelectedItem.RowId);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            // RowId is read before the dialog and the reload, because the reload may replace
            // SelectedItem; if the row no longer exists, SelectRow leaves nothing selected.
            var localId = SelectedItem.RowId;
            new FormController<NrSeries, NumberSeriesForm>(SelectedItem.Id, DataAction.Edit).ShowDialog();
            LoadViewModel();
            SelectRow(localId);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            var localId = SelectedItem.RowId;
            new FormController<NrSeries, NumberSeriesForm>(SelectedItem.Id, DataAction.Delete).ShowDialog();
            LoadViewModel();
            SelectRow(localId);
        }

        private bool CanExecuteDeleteCommand()
        {
            return SelectedItem != null && !SelectedItem.IsUsed;
        }
    }
}
