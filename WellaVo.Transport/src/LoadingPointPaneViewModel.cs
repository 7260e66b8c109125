/*
 * Keeps the pane's list of loading points, each loaded with its country, and the add, edit and
 * delete commands that act on it. LoadData loads either all rows or those matching the current
 * search expression, merges the context's local rows into the bound collection and selects the
 * earlier row again by Id. Pressing Return rebuilds the search expression and then reloads. Each
 * command opens the modal form, reloads after the form closes and then selects the row it started
 * from.
 */
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using WellaVo.Resources;
using Microsoft.Practices.Prism.Commands;

using WellaVo.Infrastructure;
using WellaVo.Data.Models;

namespace WellaVo.Transport
{
    [Export]
    public class LoadingPointPaneViewModel : PaneViewModelBase
    {
        private LoadingPoint selectedItem;

        ObservableCollection<LoadingPoint> loadingPointList;

        [ImportingConstructor]
        public LoadingPointPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and delete stay disabled until a row is selected; the SelectedItem setter
            // raises CanExecuteChanged so the buttons follow the selection.
            EditCommand = new DelegateCommand(OnEditCommand, () => selectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => selectedItem != null);
            PeriodChecked = false;
            SearchChecked = true;
        }

        public ObservableCollection<LoadingPoint> LoadingPointList
        {
            get => loadingPointList;
            set
            {
                if (Equals(loadingPointList, value)) return;
                loadingPointList = value;
                OnPropertyChanged("LoadingPointList");
            }
        }

        public LoadingPoint SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // Returning early when the same row is assigned again keeps the commands from
                // being re-evaluated for no change.
                if (Equals(selectedItem, value)) return;
                this.SetProperty(ref this.selectedItem, value, "SelectedItem");
                (EditCommand as DelegateCommand).RaiseCanExecuteChanged();
                (DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;
            // The filter is rebuilt only on Return, so typing alone never queries the database.
            SearchLambdaExpression = GetLambdaExpression<LoadingPoint>();
            LoadViewModel();
        }
        
        protected override void LoadData(WellaVoDbContext db)
        {
            if(LoadingPointList == null)
                LoadingPointList = new ObservableCollection<LoadingPoint>();
            // The Id is kept rather than the object, so the row can be found again after the
            // refresh; 0 means nothing was selected.
            var index = SelectedItem==null?0:SelectedItem.Id;
            if(SearchLambdaExpression != null)
                db.LoadingPoint.Include(x => x.Country).Where(SearchLambdaExpression as Expression<System.Func<LoadingPoint, bool>>).Load();
            else
                db.LoadingPoint.Include(x => x.Country).Load();
            // Local holds the rows this context tracks, which include those loaded just above.
            MergeLeftToRight(db.LoadingPoint.Local, LoadingPointList);
            if (index > 0 && LoadingPointList != null)
                SelectedItem = LoadingPointList.SingleOrDefault(x => x.Id == index);
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            LoadingPointList.Clear();
        }

        private void SelectRow(int id)
        {
            SelectedItem = LoadingPointList.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        void OnAddCommand()
        {
            // The row is captured before the dialog opens so it can be selected again after the
            // reload; a newly added row is not selected.
            var si = SelectedItem;
            new FormController<LoadingPoint, LoadingPointForm>().ShowDialog();
            LoadViewModel();
            if (si != null)
                SelectRow(si.Id);
        }

        [CommandSecurity]
        void OnEditCommand()
        {
            if (SelectedItem != null)
            {
                var id = SelectedItem.Id;
                new FormController<LoadingPoint, LoadingPointForm>(SelectedItem.Id, DataAction.Update).ShowDialog();
                LoadViewModel();
                SelectRow(id);
            }
        }

        [CommandSecurity]
        void OnDeleteCommand()
        {
            if (SelectedItem != null)
            {
                var id = SelectedItem.Id;
                new FormController<LoadingPoint, LoadingPointForm>(SelectedItem.Id, DataAction.Delete).ShowDialog();
                LoadViewModel();
                // If the row was removed, SelectRow finds no match and the selection becomes null.
                SelectRow(id);
            }
        }
    }
}
