/*
 * Lists the login users of the current database, fetched through WebApiClient, as AzureDbUser
 * rows, and opens an AzureUserForm dialog to add, edit or delete one. After each dialog closes,
 * the command calls LoadViewModel and tries to reselect the affected user by name. The userName
 * field is set on each load. It disables deleting that login and is passed to CanAlterLogin before
 * adding or deleting.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Collections.ObjectModel;
using WellaVo.Data.Helpers;
using WellaVo.Data.Models;
using WellaVo.Data;
using WellaVo.Infrastructure.MessageService;

namespace WellaVo.Administration
{
    [Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
    public class AzureUserPaneViewModel : PaneViewModelBase
    {
        AzureDbUser selectedItem;
        ObservableCollection<AzureDbUser> userList;
        string userName;

        [ImportingConstructor]
        public AzureUserPaneViewModel()
        {
            this.AddCommand = new DelegateCommand(OnAddCommand);
            this.EditCommand = new DelegateCommand(OnEditCommand, () => selectedItem != null);
            // Delete stays disabled for the row whose SQL username equals the current user's name,
            // compared case-sensitively.
            this.DeleteCommand = new DelegateCommand(OnDeleteCommand, () => selectedItem != null && string.Compare(selectedItem.GetSqlUsername(), userName) != 0);
        }

        public ObservableCollection<AzureDbUser> UserList
        {
            get => userList;
            set
            {
                if (Equals(userList, value))
                    return;
                userList = value;
                OnPropertyChanged("UserList");
            }
        }

        public AzureDbUser SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value))
                    return;
                // Commands re-query their can-execute conditions only when told, so both are
                // raised after each selection change.
                SetProperty(ref selectedItem, value, nameof(SelectedItem));
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            // The name is taken before the list is replaced, because the old row objects are
            // dropped.
            string prev = SelectedItem?.UserName;
            // A fresh collection is set on every load, so the setter raises a UserList change; on
            // a null or empty result the list stays empty and no selection is restored.
            this.UserList = new ObservableCollection<AzureDbUser>();
            userName = db.GetUserName();
            List<UserOfDbNetwork> result = WebApiClient.Instance.GetAllUsersForDatabaseNetwork(db.GetDatabaseName());
            if (result == null || result.Count == 0)
                return;
            foreach (var item in result)
            {
                // A missing create date becomes the load time, and Mapped is true only when the
                // API reports 1: a value of 0 or 2 gives false.
                var createDate = item.CreateDate ?? DateTime.Now;
                var user = new AzureDbUser
                {
                    UserName = item.UserName,
                    CreateDate = createDate,
                    Mapped = item.Mapped == 1 ? true : false,
                };
                UserList.Add(user);
            }
            if(!string.IsNullOrWhiteSpace(prev) && this.UserList != null)
            {
                // Matching ignores case here, so "Admin" reselects "admin"; SingleOrDefault throws
                // if two names match that way.
                this.SelectedItem = this.UserList.SingleOrDefault(x => string.Compare(x.UserName, prev, true) == 0);
            }
        }

        private void SelectRow(string upn)
        {
            // Unlike the reload, this match is case-sensitive; when nothing matches, as after a
            // delete, SelectedItem becomes null.
            this.SelectedItem = this.UserList.SingleOrDefault(x => x.UserName == upn);
        }

        [CommandSecurity]
        void OnAddCommand()
        {
            // Adding requires CanAlterLogin for the current user; otherwise an alert is shown and
            // no dialog opens.
            if (WebApiClient.Instance.CanAlterLogin(userName) == false)
            {
                MessageService.ShowAlertMessageByConstantName("DoNotHavePermissionToCreateNewUser");
                return;
            }
            var prevItem = this.SelectedItem;
            var ctrl = new FormController<AzureDbUser, AzureUserForm>();
            ctrl.ShowDialog();
            LoadViewModel();
            // Any selection still set after the reload is matched again by exact name among the
            // new rows.
            if(selectedItem != null)
            {
                SelectRow(selectedItem.UserName);
            }
        }

        [CommandSecurity]
        void OnEditCommand()
        {
            // The name is saved before the dialog so the row can be found again in the reloaded
            // list.
            var prev = SelectedItem.UserName;
            var ctrl = new FormController<AzureDbUser, AzureUserForm>(SelectedItem, DataAction.Update);
            ctrl.ShowDialog();
            LoadViewModel();
            SelectRow(prev);
        }

        [CommandSecurity]
        void OnDeleteCommand()
        {
            if(WebApiClient.Instance.CanAlterLogin(userName) == false)
            {
                MessageService.ShowAlertMessageByConstantName("DoNotHavePermissionToCreateNewUser");
                return;
            }
            var prev = SelectedItem.UserName;
            var ctrl = new FormController<AzureDbUser, AzureUserForm>(SelectedItem, DataAction.Delete);
            ctrl.ShowDialog();
            LoadViewModel();
            SelectRow(prev);
        }

    }
}
