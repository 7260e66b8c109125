/*
 * Shared, MEF-exported view model for the employee grid pane. It loads employee details that are
 * not marked IsDefault, optionally narrowed by the search text, merges them into an observable
 * collection, and restores the previous selection by Id. The add, edit and delete commands open a
 * modal employee form, then reload the grid and reselect the row. Edit and delete are enabled only
 * while a row is selected, and the SelectedItem setter keeps that state current. The DocuWare
 * command passes the selected employee's full name and personal number as search texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace WellaVo.Employee
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class EmployeePaneViewModel : PaneViewModelBase
    {
        private EmployeeDetail _selectedItem;
        private System.Collections.ObjectModel.ObservableCollection<EmployeeDetail> _EmployeeDetail;
        private EventHandler _EventHandler;

        #region Constructor

        [ImportingConstructor]
        public EmployeePaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and delete need a selected row; the SelectedItem setter raises
            // CanExecuteChanged so the bound buttons follow the selection.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            // The DocuWare command's availability follows HasDocuWareRights, which PrepareDocuware
            // sets and ResetViewModel clears.
            ShowDocuWareCommand = new DelegateCommand<WebBrowser>(this.OnShowDocuWareCommand, (x) => HasDocuWareRights);
            //Check the box by default
            SearchChecked = true;
            // The chained assignment sets both PeriodChecked and IsFilterButtonsEnable to false.
            PeriodChecked = IsFilterButtonsEnable = false;
            ModuleName = "Employee";
            // Exposing ReloadGridHandler through this property lets a reload signal run
            // LoadViewModel.
            EventHandler = ReloadGridHandler;
        }

        #endregion

        #region Properties

        public System.Collections.ObjectModel.ObservableCollection<EmployeeDetail> EmployeeDetail
        {
            get => _EmployeeDetail;
            set
            {
                if (Equals(_EmployeeDetail, value)) return;
                _EmployeeDetail = value;
                OnPropertyChanged(nameof(EmployeeDetail));
            }
        }

        public EmployeeDetail SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Reselecting the same item returns early, which also skips the command refresh
                // below.
                if (Equals(_selectedItem, value)) return;
                SetProperty(ref _selectedItem, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        public ReloadGridEvent ReloadGrid => ReloadGridEvent.Instance;

        public EventHandler EventHandler
        {
            get => _EventHandler;
            set
            {
                if (Equals(_EventHandler, value)) return;
                _EventHandler = value;
                OnPropertyChanged(nameof(EventHandler));
            }
        }
        #endregion

        #region Methods
        protected override void PrepareDocuware()
        {
            // Without application-level rights, HasDocuWareRights keeps its current value, for
            // example false after ResetViewModel.
            if (!ApplicationSettings.HasDocuWareRights)
                return;

            // Rights also require a DocuWare file cabinet for this module's name, "Employee".
            HasDocuWareRights = DocuWareSettingsHelper.IsFileCabinetExists(ModuleName) &&
                              ApplicationSettings.HasDocuWareRights;
        }

        #region LoadData
        protected override void LoadData(WellaVoDbContext db)
        {
            // The collection is created on the first load so that the merge below has a target.
            if (EmployeeDetail == null)
            {
                EmployeeDetail = new System.Collections.ObjectModel.ObservableCollection<EmployeeDetail>();
            }

            // The selected Id is remembered before reloading; 0 means nothing was selected, and
            // the reselect step below is skipped.
            var selectId = SelectedItem?.Id ?? 0;
            
            if (!string.IsNullOrWhiteSpace(base.SearchFilterText))
            {
                // The search filter built from the text is rewritten as x => !x.IsDefault &&
                // <search body>. Reusing the original parameter p keeps the combined lambda a
                // single valid expression for the query provider.
                base.SearchLambdaExpression = GetLambdaExpression<Data.Models.EmployeeDetail>();
                
                var searchFilter = SearchLambdaExpression as Expression<Func<Data.Models.EmployeeDetail, bool>>;
                var p = searchFilter.Parameters[0];
                var isDefault = Expression.PropertyOrField(p, nameof(Data.Models.EmployeeDetail.IsDefault));
                SearchLambdaExpression = Expression.Lambda<Func<Data.Models.EmployeeDetail, bool>>(
                    Expression.AndAlso(Expression.Not(isDefault), searchFilter.Body), p);
                // Country and Nationality are included with each row, and Load pulls the matching
                // rows into the context's Local cache that the merge reads.
                var query = db.EmployeeDetail.Where((Expression<Func<Data.Models.EmployeeDetail, bool>>)SearchLambdaExpression).Include(x => x.Country).Include(x => x.Nationality);
                query.Load();
            }
            else
            {
                var query = db.EmployeeDetail.Where(x => !x.IsDefault).Include(x => x.Country).Include(x => x.Nationality);
                query.Load();
            }

            // Local holds the entities tracked by this context, and they are merged into the
            // existing bound collection instead of replacing it.
            MergeLeftToRight(db.EmployeeDetail.Local, EmployeeDetail);
            OnPropertyChanged(() => EmployeeDetail);
            // SingleOrDefault yields null if the row is gone, which leaves edit and delete
            // disabled; it throws if two rows share the Id.
            if (selectId > 0 && EmployeeDetail != null)
            {
                SelectedItem = EmployeeDetail.SingleOrDefault(x => x.Id == selectId);
            }
        }
        public override void ResetViewModel()
        {
            // Clearing the selection first disables edit and delete before the rows vanish. Call
            // this only after LoadData has created EmployeeDetail.
            SelectedItem = null;
            EmployeeDetail.Clear();
            HasDocuWareRights = false;
        }
        #endregion

        #region Commands

        #region OnKeyUpCommand
        [CommandSecurity]
        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only the Enter key triggers a search; every other key is ignored.
            if (e.Key != Key.Return)
                return;
            base.SearchLambdaExpression = GetLambdaExpression<Data.Models.EmployeeDetail>();
            LoadViewModel();
        }

        #endregion

        #region SelectRow
        private void SelectRow(int id)
        {
            // This yields null when the Id is no longer in the collection, for example after a
            // delete.
            SelectedItem = EmployeeDetail.SingleOrDefault(x => x.Id == id);
        }
        #endregion

        #region OnAddCommand
        [CommandSecurity]
        private void OnAddCommand()
        {
            // The selection is captured before the dialog opens because the reload that follows
            // can change SelectedItem.
            var selected = SelectedItem;
            new FormController<Data.Models.Employee, EmployeeForm>().ShowDialog();
            LoadViewModel();
            if (selected != null)
            {
                SelectRow(selected.Id);
            }
        }

        #endregion

        #region OnEditCommand
        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem == null)
                return;
            var entry = SelectedItem.Id;
            // The form opens in Edit mode for the selected Id; after it closes, the grid reloads
            // and the same Id is selected again if it still exists.
            new FormController<Data.Models.Employee, EmployeeForm>(SelectedItem.Id, DataAction.Edit).ShowDialog();
            LoadViewModel();
            SelectRow(entry);
        }

        #endregion

        #region OnDeleteCommand
        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem == null)
                return;
            var entry = SelectedItem.Id;
            // After a confirmed delete, SelectRow finds nothing, so the selection becomes null.
            new FormController<Data.Models.Employee, EmployeeForm>(SelectedItem.Id, DataAction.Delete).ShowDialog();
            LoadViewModel();
            SelectRow(entry);
        }
        #endregion

        #region OnShowDocuWareCommand
        protected override void OnShowDocuWareCommand(WebBrowser web)
        {
            // Both the name and the personal number must be present; otherwise the search-text
            // list is null.
            if (SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.FullName) && !string.IsNullOrEmpty(SelectedItem.PersonalNo))
            {
                DocuWareSearchTextsList = new List<string>() {SelectedItem.FullName,SelectedItem.PersonalNo};
            }
            else
            {
                DocuWareSearchTextsList = null;
            }
            base.OnShowDocuWareCommand(web);
        }
        #endregion

        #endregion

        #region EventHanlders

        #region ReloadGridHandler
        /// <summary>
        /// Sender and arguments are ignored; any reload signal simply reruns LoadViewModel.
        /// </summary>
        private void ReloadGridHandler(object sender, EventArgs e)
        {
            LoadViewModel();
        }

        #endregion

        #endregion

        #endregion
    }
}
