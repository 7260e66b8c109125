/*
 * Drives a pane that lists database roles, apart from three built-in role names, and lets the user
 * add, edit or delete a role through a modal form or re-register commands. LoadData fills RoleList
 * from the context's local role set and restores the earlier selection by Uid. Each add, edit and
 * delete handler remembers the selected Uid, shows a FormController dialog, reloads through
 * LoadViewModel and then reselects that row. Edit and Delete are enabled only while a role is
 * selected, and the SelectedItem setter refreshes that state. Registration asks for confirmation
 * first, then runs the permission loader and reports its counts in a second dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Administration
{
    /// <summary>
    /// The export is Shared, so imports from the same container receive one instance and one
    /// selection state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RolePaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Backing field read directly by the Edit and Delete CanExecute lambdas.
        /// </summary>
        DbRole selectedItem;

        [ImportingConstructor]
        public RolePaneViewModel()
        {
            this.RegisterCommandsVisibility = true;

            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            // Edit and Delete stay disabled until SelectedItem is set, because they dereference
            // SelectedItem.Uid.
            this.EditCommand = new DelegateCommand(this.OnEditCommand, () => this.selectedItem != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.selectedItem != null);
            this.RegisterCommandsCommand = new DelegateCommand(this.OnRegisterCommandsCommand);
        }

        #region ViewModelProperties    

        private ConfirmRegisterForm confirmRegisterForm;
        public ConfirmRegisterForm _confirmRegisterForm
        {
            get { return this.confirmRegisterForm; }
            set
            {
                if (this.confirmRegisterForm == value) { return; }
                this.confirmRegisterForm = value;
                OnPropertyChanged("_confirmRegisterForm");
            }
        }

        private RegitrationInfoForm regitrationInfoForm;
        public RegitrationInfoForm _regitrationInfoForm
        {
            get { return this.regitrationInfoForm; }
            set
            {
                if (this.regitrationInfoForm == value) { return; }
                this.regitrationInfoForm = value;
                OnPropertyChanged("_regitrationInfoForm");
            }
        }

        private ObservableCollection<DbRole> roleList;
        public ObservableCollection<DbRole> RoleList
        {
            get { return this.roleList; }
            set
            {
                if (this.roleList == value) { return; }
                this.roleList = value;
                OnPropertyChanged("RoleList");
            }
        }

        public DbRole SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                // Returning early on an equal value skips the two CanExecuteChanged raises below.
                if (Equals(this.selectedItem, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedItem, value, () => this.SelectedItem);
                ((DelegateCommand)this.EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (this.RoleList == null)
            {
                this.RoleList = new ObservableCollection<DbRole>();
            }

            // Remembers the selected Uid before reloading, with 0 meaning nothing was selected;
            // with Uid 7 selected, the role whose Uid is 7 is looked up again after the merge, and
            // selection becomes null if it is gone.
            int index = this.SelectedItem?.Uid ?? 0;
            // Load only fills the context's Local set, so the merge source is every role the
            // context tracks, not just this query's rows.
            db.DbRole.Where(x => x.Name != "HCAdmin" && x.Name != "HCDbUser" && x.Name != "HCMobileUser").Load();
            this.MergeLeftToRight(db.DbRole.Local, this.RoleList);

            if (index > 0 && this.RoleList != null)
            {
                // SingleOrDefault throws if two roles in the list share a Uid.
                this.SelectedItem = this.RoleList.SingleOrDefault(x => x.Uid == index);
            }
        }
        #endregion

        public override void ResetViewModel()
        {
            // Clearing the selection first disables Edit and Delete before the list empties.
            this.SelectedItem = null;
            this.RoleList.Clear();
        }

        private void SelectRow(int id)
        {
            this.SelectedItem = this.RoleList.SingleOrDefault(x => x.Uid == id);
        }

        [CommandSecurity]
        void OnAddCommand()
        {
            // Captured before the dialog; if nothing was selected, no row is reselected after the
            // reload.
            var selectedItem = this.SelectedItem;

            // Show Form
            FormController<DbRole, RoleForm> formController = new FormController<DbRole, RoleForm>(0, DataAction.Add);
            formController.ShowDialog();
            this.LoadViewModel();

            if (selectedItem != null)
            {
                this.SelectRow(selectedItem.Uid);
            }
        }

        [CommandSecurity]
        void OnEditCommand()
        {

            // The Uid is copied before the dialog so the same row can be reselected after
            // LoadViewModel refreshes the list.
            int lastRow = this.SelectedItem.Uid;

            // Show Form
            FormController<DbRole, RoleForm> formController = new FormController<DbRole, RoleForm>(this.SelectedItem.Uid, DataAction.Edit);
            formController.ShowDialog();
            this.LoadViewModel();
            this.SelectRow(lastRow);
        }

        [CommandSecurity]
        void OnDeleteCommand()
        {

            var lastRow = this.SelectedItem.Uid;
            FormController<DbRole, RoleForm> formController = new FormController<DbRole, RoleForm>(this.SelectedItem.Uid, DataAction.Delete);
            formController.ShowDialog();
            this.LoadViewModel();
            // After a delete the row is gone, so SelectRow finds nothing and the selection becomes
            // null, which disables Edit and Delete again.
            this.SelectRow(lastRow);
        }

        [CommandSecurity]
        void OnRegisterCommandsCommand()
        {
            try
            {
                this._confirmRegisterForm = ServiceLocator.Current.GetInstance<ConfirmRegisterForm>();
                this._confirmRegisterForm.ViewModel.InitModel();
                // Makes the first window in the application's window collection the owner of the
                // modal dialog.
                this._confirmRegisterForm.Owner = Application.Current.Windows[0];
                this._confirmRegisterForm.ShowDialog();

                // Registration runs only when the confirm dialog's view model reports a true
                // DialogResult.
                if (this._confirmRegisterForm.ViewModel.DialogResult)
                {
                    // The wait cursor covers the registration call; the finally block clears it
                    // even when something throws.
                    Mouse.OverrideCursor = Cursors.Wait;

                    int commandCount, insertedCommands, deletedCommands;
                    // The three out values are the total, inserted and deleted counts, passed in
                    // that order as format arguments below.
                    WellaVo.Infrastructure.Security.PermissionLoader.RegisterCommands(out commandCount, out insertedCommands, out deletedCommands);

                    // Show registration result
                    this._regitrationInfoForm = ServiceLocator.Current.GetInstance<RegitrationInfoForm>();
                    this._regitrationInfoForm.ViewModel.InitModel();

                    string msgString = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ActionsRegistrationInfoMessage");

                    this._regitrationInfoForm.ViewModel.DialogMessage = string.Format(msgString, commandCount, insertedCommands, deletedCommands);

                    // The cursor is cleared before the result dialog opens so the dialog does not
                    // show the wait cursor.
                    Mouse.OverrideCursor = null;
                    this._regitrationInfoForm.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                // Errors from either dialog or the registration call end up here, and the cursor
                // is still restored by the finally block.
                ErrorBox error = new ErrorBox(ex, ex.Message);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
