/*
 * Backs a dialog that lists application users with a mapped flag each, so they can be attached to
 * one role. In Edit mode InitModel fills usersList: a role with a non-zero Uid lists only users
 * with no mapping to that role name among the context's tracked mappings, while Uid 0 lists every
 * user. SaveChanges adds one DbRoleMapping to the context for each flagged user and does not call
 * the context's save itself. Setting IsAllChecked flags or unflags every row and swaps in a new
 * list so the view re-reads it. Names with the external marker are converted for display only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    /// <summary>
    /// NonShared gives each import a fresh instance, so list and check state never carry over
    /// between dialogs.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UserSelectFormViewModel : FormViewModelBase<WellaVo.Data.Models.DbRole>
    {
        /// <summary>
        /// One row per user: the entity, its display name and the flag that decides whether a
        /// mapping is created. IsMapped raises no change notification.
        /// </summary>
        public class UserToRole
        {
            public AppUser User { get; set; }
            public string Username { get; set; }
            public bool IsMapped { get; set; }
        }

        /// <summary>
        /// Any stored user name containing this marker is shown through SqlUsernameToAADUsername,
        /// while User.Name keeps the raw value that mappings store.
        /// </summary>
        public const string ExternalUserConst = "#EXT#";
        bool isAllChecked;
        UserToRole selectedItem;
        ObservableCollection<UserToRole> usersList;

        [ImportingConstructor]
        public UserSelectFormViewModel()
        {
        }



        public UserToRole SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (Equals(this.selectedItem, value))
                {
                    return;
                }
                this.SetProperty(ref this.selectedItem, value, () => this.SelectedItem);
            }
        }

        // Datasource for the listbox.
        public ObservableCollection<UserToRole> UsersList
        {
            get { return this.usersList; }
            set
            {
                if (Equals(this.usersList, value))
                {
                    return;
                }
                this.SetProperty(ref this.usersList, value, () => this.UsersList);                
                this.OnPropertyChanged(() => this.UsersList);
            }
        }

        public override bool IsAllChecked
        {
            get { return this.isAllChecked; }
            set
            {
                if (this.isAllChecked == value)
                {
                    return;
                }
                this.SetProperty(ref this.isAllChecked, value, () => this.IsAllChecked);
                // Each change of the property rewrites every row's IsMapped; InitModel resets the
                // field directly so rows are left untouched.
                this.OnCheckAllCommand();
            }
        }


        #region Parameters      
        private DbRole role;

        public DbRole Role
        {
            get { return this.role; }
            set
            {
                if (Equals(this.role, value))
                {
                    return;
                }
                this.role = value;
                this.OnPropertyChanged("Role");
            }
        }
        #endregion Parameters   

        public override void InitModel()
        {
            if (DataAction == DataAction.Edit)
            {
                // Uid 0 is treated as a role that has no mappings yet, so every user is offered.
                if (EditObject.Uid != 0)
                {
                    this.Role = this.EditObject;
                    // Assigns the field, not the property, so no UsersList change is raised here.
                    this.usersList = new ObservableCollection<UserToRole>(this.LoadUsers(this.Role.Name));
                }
                else
                {
                    this.Role = this.EditObject;
                    this.usersList = new ObservableCollection<UserToRole>(this.LoadAllUsers());
                }
            }

            this.isAllChecked = false;
        }

        public override void SaveChanges()
        {
            if (DataAction == WellaVo.Infrastructure.DataAction.Edit)
            {
                // Saving mapped users. AppUser.
                List<AppUser> mappedUsers = (from u in this.usersList where u.IsMapped select u.User).ToList();

                // Three flagged users give three Add calls, each copying the role's Uid and Name
                // with the user's Id and raw Name.
                for (int i = 0; i < mappedUsers.Count(); i++)
                {
                    this.DbContext.DbRoleMapping.Add(new DbRoleMapping
                    {
                        RoleId = this.Role.Uid,
                        UserId = mappedUsers[i].Id,
                        RoleName = this.Role.Name,
                        UserName = mappedUsers[i].Name
                    });
                }
            }
        }

        // Select all users.
        private IEnumerable<UserToRole> LoadAllUsers()
        {
            var allUsersList = new List<UserToRole>();

            foreach (var user in this.DbContext.AppUser.ToList())
            {
                allUsersList.Add(new UserToRole
                {
                    User = user,
                    IsMapped = false,
                    Username = user.Name.Contains(ExternalUserConst) ? WellaVoDbContext.SqlUsernameToAADUsername(user.Name) : user.Name
                });
            }

            return allUsersList;
        }

        // Return the list of available users to map in current role.
        private IEnumerable<UserToRole> LoadUsers(string roleName)
        {
            // Only mappings already tracked in the context's Local set are checked, matched by
            // RoleName and UserName rather than by ids.
            IEnumerable<string> existingUsersList = (from r in this.DbContext.DbRoleMapping.Local where r.RoleName == roleName select r.UserName);

            var allUsersList = new List<UserToRole>();

            // A user whose raw Name equals an existing mapping's UserName for this role is left
            // out of the list.
            foreach (var user in this.DbContext.AppUser.Where(u => !existingUsersList.Contains(u.Name)).ToList())
            {
                allUsersList.Add(new UserToRole
                {
                    User = user,
                    IsMapped = false,
                    Username = user.Name.Contains(ExternalUserConst) ? WellaVoDbContext.SqlUsernameToAADUsername(user.Name) : user.Name
                });
            }

            return allUsersList;
        }

        private void OnCheckAllCommand()
        {
            ObservableCollection<UserToRole> list = new ObservableCollection<UserToRole>();

            foreach (var item in this.usersList)
            {
                item.IsMapped = this.IsAllChecked;
                list.Add(item);
            }
            // A new collection instance plus the change raise make the view re-read rows whose
            // IsMapped changed without notifying.
            this.usersList = list;
            this.OnPropertyChanged(() => this.UsersList);
        }
    }
}
