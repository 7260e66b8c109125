/*
 * Administration pane that lists roles, leaving out three reserved names, and drives add, edit and
 * delete dialogs plus a permission command registration flow. Add, edit and delete each open a
 * FormController dialog for an AzureRoleForm, then call LoadViewModel and select the affected row
 * again by Uid. LoadData keeps one RoleList instance across reloads and restores the selection by
 * Uid. The SelectedItem setter re-evaluates whether Edit and Delete can run. The register flow
 * asks for confirmation, runs PermissionLoader.RegisterCommands and reports its three counts in a
 * localized message.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Security;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AzureRolePaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Backing field for SelectedItem. The Edit and Delete CanExecute lambdas read it directly,
        /// so those commands are enabled only while a role is selected.
        /// </summary>
        private DbRole selectedItem;
        private ConfirmRegisterForm mConfirmRegisterForm;
        private RegitrationInfoForm mRegitrationInfoForm;

        #region Ctors

        [ImportingConstructor]
        public AzureRolePaneViewModel()
        {
            RegisterCommandsVisibility = true;

            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => selectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => selectedItem != null);
            RegisterCommandsCommand = new DelegateCommand(OnRegisterCommandsCommand);
        }
        #endregion

        #region Properties
        public ConfirmRegisterForm _confirmRegisterForm
        {
            get { return mConfirmRegisterForm; }
            set
            {
                if (Equals(mConfirmRegisterForm, value)) return;
                mConfirmRegisterForm = value;
                OnPropertyChanged(() => _confirmRegisterForm);
            }
        }

        public RegitrationInfoForm _regitrationInfoForm
        {
            get { return mRegitrationInfoForm; }
            set
            {
                if (Equals(mRegitrationInfoForm, value)) return;
                mRegitrationInfoForm = value;
                OnPropertyChanged(() => _regitrationInfoForm);
            }
        }

        /// <summary>
        /// Linq sorgusu üzerinden gelen veriler ile doldurulur.
        /// </summary>
        private ObservableCollection<DbRole> roleList;

        public ObservableCollection<DbRole> RoleList
        {
            get { return roleList; }
            set
            {
                if (Equals(roleList, value)) return;
                roleList = value;
                OnPropertyChanged(() => RoleList);
            }
        }

        public DbRole SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;
                selectedItem = value;
                OnPropertyChanged(() => SelectedItem);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// LoadData metodu içerisine Dbcontext.Local 'de veriler bulunur. Bunlar ObservableCollection'lara aktarılır.
        /// </summary>
        protected override void LoadData(WellaVoDbContext dbContext)
        {
            if (RoleList == null)
                RoleList = new ObservableCollection<DbRole>();

            // Load pulls the matching roles into the context's Local set, and the Where filter
            // keeps the three reserved role names out of the pane.
            dbContext.DbRole.Where(x => x.Name != "HCAdmin" && x.Name != "HCDbUser" && x.Name != "HCMobileUser").Load();

            // The selected Uid is kept before merging so the selection can be found again
            // afterwards, and 0 means nothing was selected. Example: with Uid 7 selected,
            // SelectedItem afterwards becomes the listed role with Uid 7, or null if no such role
            // remains.
            int index = SelectedItem?.Uid ?? 0;
            MergeLeftToRight(dbContext.DbRole.Local, RoleList);

            if (index > 0 && RoleList != null)
                SelectedItem = RoleList.SingleOrDefault(x => x.Uid == index);
        }

        /// <summary>
        /// SingleOrDefault yields null when no role has this id, as after a delete. That clears the
        /// selection and disables Edit and Delete. Two roles with the same Uid would throw.
        /// </summary>
        private void SelectRow(int id)
        {
            SelectedItem = RoleList.SingleOrDefault(x => x.Uid == id);
        }

        #endregion


        #region Commands
        [CommandSecurity]
        private void OnAddCommand()
        {
            var dialog = new FormController<DbRole, AzureRoleForm>().ShowDialog();
            LoadViewModel();

            if (this.selectedItem != null)
                SelectRow(selectedItem.Uid);
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            // The Uid is captured before the dialog and reload so the same role can be selected
            // again. SelectedItem is non-null here because the command's CanExecute requires it.
            var currentIndex = SelectedItem.Uid;

            var dialog = new FormController<DbRole, AzureRoleForm>(SelectedItem.Uid, DataAction.Update).ShowDialog();

            LoadViewModel();
            SelectRow(currentIndex);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            var currentIndex = SelectedItem.Uid;
            var dialog = new FormController<DbRole, AzureRoleForm>(SelectedItem.Uid, DataAction.Delete).ShowDialog();
            LoadViewModel();
            // If the role was deleted, SelectRow finds no match and clears the selection.
            SelectRow(currentIndex);
        }

        [CommandSecurity]
        private void OnRegisterCommandsCommand()
        {
            try
            {
                _confirmRegisterForm = ServiceLocator.Current.GetInstance<ConfirmRegisterForm>();
                _confirmRegisterForm.ViewModel.InitModel();
                _confirmRegisterForm.Owner = System.Windows.Application.Current.Windows[0];
                _confirmRegisterForm.ShowDialog();

                if (_confirmRegisterForm.ViewModel.DialogResult == true)
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    int activeActionCount, newActionsCount, inactiveActionsCount;
                    // The three out values are the active, new and inactive action counts. They
                    // fill placeholders {0}, {1} and {2} of the localized message in that order.
                    PermissionLoader.RegisterCommands(out activeActionCount, out newActionsCount, out inactiveActionsCount);

                    _regitrationInfoForm = ServiceLocator.Current.GetInstance<RegitrationInfoForm>();
                    _regitrationInfoForm.ViewModel.InitModel();
                    var remainMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ActionsRegistrationInfoMessage");

                    _regitrationInfoForm.ViewModel.DialogMessage = string.Format(remainMessage, activeActionCount, newActionsCount, inactiveActionsCount);

                    // The normal cursor comes back before the modal info dialog opens, so the
                    // dialog does not show the wait cursor while the user reads the message.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    _regitrationInfoForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ErrorBox eb = new ErrorBox(ex, ex.Message);
            }
            finally
            {
                // Runs after success, cancellation or an exception, so the wait cursor set above
                // is not left in place.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
        #endregion

        public override void ResetViewModel()
        {
            this.SelectedItem = null;
            // RoleList is created by LoadData, so this assumes a load has already happened.
            this.RoleList.Clear();
        }
    }
}
