/*
 * A dialog view model that creates, renames or deletes a database role and edits its member list,
 * applying role changes as T-SQL statements through the Entity Framework context. InitModel loads
 * the role, a detached copy of its saved name and Uid (currentRole), and its mappings. Command
 * handlers only change tracked DbRoleMapping entities. SaveChanges then reads the change tracker
 * to issue ALTER ROLE ADD/DROP MEMBER for each change, keeping the linked group in step through
 * the group helper. The role named "HCAdmin" is singled out: its members cannot all be removed,
 * and its members also join or leave "HCSrvAdmin" on the server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RoleFormViewModel : FormViewModelBase<DbRole>
    {
        #region Fields

        private DbRoleMapping selectedItem;

        private DbRole role;
        private ObservableCollection<DbRoleMapping> roleMembers;
        /// <summary>
        /// Copy of the role's name and Uid as loaded, kept apart from later edits to role, so a
        /// rename can be detected and child dialogs and member lookups use the saved name.
        /// </summary>
        private DbRole currentRole;
        private bool isNotAdminRole;

        private ICommand editRoleRightsCommand;
        private ICommand addUserCommand;
        private ICommand removeUserCommand;
        private ICommand removeAllUsersCommand;
        private bool isDelete;

        #endregion

        #region c_tor

        [ImportingConstructor]
        public RoleFormViewModel()
        {
            // Rights can be edited only for a role whose current name already exists in the
            // database and is not "HCAdmin"; after typing a new, unsaved name the command turns
            // off until the name matches again.
            EditRoleRightsCommand = new DelegateCommand(OnEditRoleRightsCommand,
                () => role != null && DbContext.DbRole.Any(r => r.Name == role.Name) && role.Name != "HCAdmin");
            AddUserCommand = new DelegateCommand(OnAddUserCommand);
            // For an ordinary role a row must be selected. For the admin role there must be more
            // than one member, so its last member cannot be removed; e.g. one member disables the
            // command.
            RemoveUserCommand = new DelegateCommand(OnRemoveUserCommand,
                () => (selectedItem != null && IsNotAdminRole) ||
                      (roleMembers?.Count > 1 && !IsNotAdminRole));
            // Removing all members is offered only for a non-admin role that has at least one
            // member.
            RemoveAllUsersCommand = new DelegateCommand(OnRemoveAllUsersCommand,
                () => roleMembers?.Count > 0 && IsNotAdminRole);
        }

        #endregion

        #region Properties

        public ICommand EditRoleRightsCommand
        {
            get => this.editRoleRightsCommand;
            set
            {
                if (object.Equals(this.editRoleRightsCommand, value))
                {
                    return;
                }

                this.editRoleRightsCommand = value;
                this.OnPropertyChanged("EditRoleRightsCommand");
            }
        }

        public ICommand AddUserCommand
        {
            get => this.addUserCommand;
            set
            {
                if (object.Equals(this.addUserCommand, value))
                {
                    return;
                }

                this.addUserCommand = value;
                this.OnPropertyChanged("AddUserCommand");
            }
        }

        public ICommand RemoveUserCommand
        {
            get => this.removeUserCommand;
            set
            {
                if (object.Equals(this.removeUserCommand, value))
                {
                    return;
                }

                this.removeUserCommand = value;
                this.OnPropertyChanged("RemoveUserCommand");
            }
        }

        public ICommand RemoveAllUsersCommand
        {
            get => this.removeAllUsersCommand;
            set
            {
                if (object.Equals(this.removeAllUsersCommand, value))
                {
                    return;
                }

                this.removeAllUsersCommand = value;
                this.OnPropertyChanged("RemoveAllUsersCommand");
            }
        }

        public bool IsDelete
        {
            get => isDelete;
            set
            {
                if (isDelete == value)
                {
                    return;
                }

                isDelete = value;
                OnPropertyChanged("IsDelete");
            }
        }

        public bool IsNotAdminRole
        {
            get => isNotAdminRole;
            set
            {
                if (isNotAdminRole == value)
                {
                    return;
                }

                // Both remove commands depend on this flag, so their enabled state is refreshed
                // here.
                SetProperty(ref isNotAdminRole, value);
                (RemoveUserCommand as DelegateCommand).RaiseCanExecuteChanged();
                (RemoveAllUsersCommand as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        public string RoleName
        {
            get => role.Name;
            set
            {
                if (string.Equals(RoleName, value, StringComparison.Ordinal))
                    return;
                role.Name = value;

                // Renaming changes the EditRoleRights condition, which checks the name against
                // stored roles, so it is re-evaluated.
                this.OnPropertyChanged(() => Role);
                ((DelegateCommand)EditRoleRightsCommand).RaiseCanExecuteChanged();
                OnPropertyChanged("RoleName");
            }
        }

        public DbRole Role
        {
            get => role;
            set
            {
                if (Equals(role, value))
                {
                    return;
                }

                role = value;
                OnPropertyChanged("RoleName");
                OnPropertyChanged("Role");
            }
        }

        public ObservableCollection<DbRoleMapping> RoleMembers
        {
            get => roleMembers;
            set
            {
                if (Equals(roleMembers, value))
                {
                    return;
                }

                SetProperty(ref roleMembers, value);
                this.OnPropertyChanged(() => RoleMembers);
            }
        }

        public DbRoleMapping SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }

                SetProperty(ref selectedItem, value);

                ((DelegateCommand)RemoveUserCommand).RaiseCanExecuteChanged();
            }
        }

        #endregion 

        #region Methods

        public override void InitModel()
        {
            switch (DataAction)
            {
                case DataAction.Add:
                    EditObject = new DbRole();
                    break;
                case DataAction.Read:
                case DataAction.Edit:
                case DataAction.Delete:
                    // Single throws if no role has this Uid.
                    EditObject = DbContext.DbRole.Single(x => x.Uid == EditObjectId);
                    break;
            }

            IsDelete = DataAction == DataAction.Delete;

            role = EditObject;
            // Detached copy: later edits to role.Name do not reach it, so UpdateDbRole can compare
            // old and new names.
            currentRole = new DbRole { Name = role.Name, Uid = role.Uid };
            roleMembers = new ObservableCollection<DbRoleMapping>(LoadMembers(role.Name));

            DbContext.DbRole.Load();

            //indicates if role is HCAdmin role or not. Role which name is HCAdmin can be only one
            IsNotAdminRole = DbContext.DbRole.SingleOrDefault(r => r.Name == "HCAdmin") == null ||
                             role.Uid != DbContext.DbRole.Single(r => r.Name == "HCAdmin").Uid;
            ((DelegateCommand)EditRoleRightsCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Role and membership changes are run as SQL statements rather than saved as rows by the
        /// context.
        /// </summary>
        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.Add:
                    CreateDbRole();
                    UpdateRoleMembers();
                    break;

                case DataAction.Edit:
                    UpdateDbRole();
                    UpdateRoleMembers();
                    // Only when the role row itself is unmodified, every pending mapping change is
                    // marked Unchanged and the context saved, so memberships already applied by
                    // ALTER ROLE are not also written as rows. ToList is needed to run the lazy
                    // Select that sets the states.
                    if (!DbContext.ChangeTracker.Entries().Where(e => e.Entity is DbRole && e.State == EntityState.Modified).Any())
                    {
                        DbContext.ChangeTracker.Entries().Where(e => e.Entity is DbRoleMapping && e.State != EntityState.Unchanged)
                           .Select(e => { e.State = EntityState.Unchanged; return e; }).ToList();
                        DbContext.SaveChanges();
                    }
                    break;

                case DataAction.Delete:
                    DeleteDbRole();
                    break;
            }
        }

        public void CreateDbRole()
        {
            // Brackets delimit the name as an identifier, so closing brackets inside it are
            // doubled.
            ExecSql(string.Format("CREATE ROLE [{0}]", EscapeIdentifier(role.Name)), null);
        }

        public void UpdateDbRole()
        {
            // Issues a rename only when the name differs from the one loaded in InitModel.
            if (currentRole.Name != role.Name) {
                ExecSql(string.Format("ALTER ROLE [{0}] WITH NAME = [{1}]", EscapeIdentifier(currentRole.Name), EscapeIdentifier(role.Name)), null);
            }
        }

        /// <summary>
        /// Members are dropped first, since SQL Server refuses DROP ROLE while the role has
        /// members. On the first failed removal an alert names the user and the method returns,
        /// leaving the link, permissions and role in place.
        /// </summary>
        public void DeleteDbRole()
        {
            //remove all members from the role
            foreach (string userName in DbContext.DbRoleMapping.Where(r => r.RoleName == Role.Name).Select(r => r.UserName).ToList())
            {
                if (!RemoveUserFromRole(userName))
                {
                    string message = "WellaVo.Resources:Strings:UnableAddUserToDMSGroupMessage".GetLocalizedValue<string>();
                    MessageService.ShowAlertMessage($"{message} {userName}");
                    return;
                }
            }

            DWGroupDbRoleLink dWGroupDbRoleLink = DbContext.DWGroupDbRoleLink.FirstOrDefault(x => x.RoleId == Role.Uid);
            if (dWGroupDbRoleLink != null)
                DbContext.DWGroupDbRoleLink.Remove(dWGroupDbRoleLink);

            // Link and permission rows referencing the role Uid are deleted and saved before the
            // role is dropped.
            DbContext.ActionPermission.RemoveRange(DbContext.ActionPermission.Where(a => a.RoleId == Role.Uid));
            DbContext.SaveChanges();

            ExecSql(string.Format("DROP ROLE [{0}]", EscapeIdentifier(Role.Name)), null);
        }

        /// <summary>
        /// Invalid input is reported by throwing with a localized message rather than returning
        /// false, so this method only ever returns true.
        /// </summary>
        protected override bool IsModelValid()
        {
            if (DataAction == DataAction.Add)
            {
                if (role.Name == string.Empty || role.Name == null)
                {
                    throw new Exception("WellaVo.Resources:Strings:ErrorRoleNameCannotBeEmpty".GetLocalizedValue<string>());
                }

                // A new role may not share its name with an existing role or a server login.
                if (IsRoleExisting(role.Name) || IsLoginExisting(role.Name))
                {
                    throw new Exception("WellaVo.Resources:Strings:ErrorRoleUserAlreadyExists".GetLocalizedValue<string>());
                }
            }
            else if (DataAction == DataAction.Edit)
            {
                if (role.Name == string.Empty || role.Name == null)
                {
                    throw new Exception("WellaVo.Resources:Strings:ErrorRoleNameCannotBeEmpty".GetLocalizedValue<string>());
                }
            }

            return true;
        }

        /// <summary>
        /// The SQL runs when the group helper succeeds, or when it reports no linked group (out
        /// value null); otherwise nothing is executed and false is returned.
        /// </summary>
        private bool AddUserToRole(string userName)
        {
            string sqlToExec = string.Format("ALTER ROLE [{0}] ADD MEMBER [{1}]", EscapeIdentifier(role.Name), EscapeIdentifier(userName));

            DWGroupDbRoleLink roleDWGroup;
            if (DocuWareGroupHelper.AddUserToDocuWareGroup(DbContext, userName, true, role, out roleDWGroup)
                || roleDWGroup == null)
            {
                ExecSql(sqlToExec, null);

                // Members of the admin role also get the extra database and server role.
                if (role.Name == "HCAdmin")
                    AssignAdditionalRole(userName);

                return true;
            }

            return false;
        }

        private IEnumerable<DbRoleMapping> LoadMembers(string roleName)
        {
            return DbContext.DbRoleMapping.Where(r => r.RoleName == roleName);
        }

        private bool IsRoleExisting(string role)
        {
            return DbContext.DbRole.Any(r => r.Name == role);
        }

        /// <summary>
        /// The name is embedded as a quoted literal, hence EscapeLiteral.
        /// </summary>
        private bool IsLoginExisting(string loginName)
        {
            string sqlToExec = string.Format("select loginname from master.dbo.syslogins where name = '{0}'", EscapeLiteral(loginName));
            // The query returns one row for each matching login.
            return DbContext.Database.SqlQuery<string>(sqlToExec).Any();
        }

        /// <summary>
        /// A null or empty db runs the statement in the context's current database; otherwise it is
        /// prefixed with a USE for that database.
        /// </summary>
        private int ExecSql(string sql, string db)
        {
            if (!string.IsNullOrEmpty(db)) {
                sql = "use [" + db + "];" + sql;
            }

            return DbContext.Database.ExecuteSqlCommand(sql);
        }

        private static string EscapeIdentifier(string name)
        {
            // Doubles closing brackets for use inside [ ]; e.g. "a]b" becomes "a]]b". Null stays
            // null.
            return name?.Replace("]", "]]");
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for use inside ' '; e.g. "O'Neil" becomes "O''Neil". Null
            // stays null.
            return value?.Replace("'", "''");
        }

        private void OnEditRoleRightsCommand()
        {
            // The dialog shares this DbContext, so its changes stay pending in the same change
            // tracker.
            FormController<DbRole, MapRoleCommandsForm> roleRightsFormController = new FormController<DbRole, MapRoleCommandsForm>(currentRole, DataAction.Edit, DbContext);
            roleRightsFormController.ShowDialog();
        }

        private void OnAddUserCommand()
        {
            // The selection dialog adds mappings to the shared context; the grid is rebuilt from
            // the context's local entities afterwards so they appear.
            FormController<DbRole, UserSelectForm> filterForm = new FormController<DbRole, UserSelectForm>(currentRole, DataAction.Edit, DbContext);
            filterForm.ShowDialog();
            UpdateUsersGrid();
        }

        /// <summary>
        /// Only marks the mapping deleted in the context; the DROP MEMBER statement is issued later
        /// by UpdateRoleMembers on save.
        /// </summary>
        private void OnRemoveUserCommand()
        {
            var userToRemove = SelectedItem;
            if (userToRemove == null)
                return;
            roleMembers.Remove(userToRemove);
            DbContext.DbRoleMapping.Remove(userToRemove);
        }

        private void OnRemoveAllUsersCommand()
        {
            roleMembers.Clear();
            // Removing an entity from the Local collection marks it Deleted, as with Remove on the
            // set. Only mappings already loaded under the saved role name are affected.
            foreach (var member in DbContext.DbRoleMapping.Local.Where(r => r.RoleName == currentRole.Name)
                                           .Select(r => r).ToList())
            {
                DbContext.DbRoleMapping.Local.Remove(member);
            }

            (RemoveAllUsersCommand as DelegateCommand).RaiseCanExecuteChanged();
            this.OnPropertyChanged(() => RoleMembers);
        }

        /// <summary>
        /// Mirrors AddUserToRole with the helper's flag false. Two consecutive backslashes in the
        /// name become one in the SQL statement only; the helper gets the name unchanged.
        /// </summary>
        private bool RemoveUserFromRole(string userName)
        {
            string sqlToExec = string.Format("ALTER ROLE [{0}] DROP MEMBER [{1}]", EscapeIdentifier(role.Name), EscapeIdentifier(userName.Replace("\\\\", "\\")));

            DWGroupDbRoleLink roleDWGroup;
            if (DocuWareGroupHelper.AddUserToDocuWareGroup(DbContext, userName, false, role, out roleDWGroup)
                || roleDWGroup == null)
            {
                ExecSql(sqlToExec, null);

                if (role.Name == "HCAdmin")
                    RemoveAdditionalRole(userName);

                return true;
            }

            return false;
        }

        private void UpdateUsersGrid()
        {
            // Rebuilt from Local, so the grid shows loaded and newly added mappings but not those
            // marked Deleted.
            roleMembers = new ObservableCollection<DbRoleMapping>(DbContext.DbRoleMapping.Local
                                                                           .Where(r => r.RoleName == currentRole.Name));
            (RemoveAllUsersCommand as DelegateCommand).RaiseCanExecuteChanged();
            this.OnPropertyChanged(() => RoleMembers);
        }

        /// <summary>
        /// Walks every tracked mapping: Added entries add the member, Deleted entries drop it if
        /// IsForDelete agrees. Modified and Unchanged entries are skipped. Failures are collected
        /// so one alert lists them all instead of stopping at the first.
        /// </summary>
        private void UpdateRoleMembers()
        {
            var roleMappingsChanges = DbContext.ChangeTracker.Entries().Where(e => e.Entity is DbRoleMapping);

            List<string> failedUserNamesForProcessing = new List<string>();
            foreach (var entry in roleMappingsChanges)
            {
                bool succeed = true;
                string userName = null;
                switch (entry.State)
                {
                    case EntityState.Added:
                        userName = entry.CurrentValues.GetValue<object>("UserName").ToString();
                        succeed = AddUserToRole(userName);
                        break;
                    case EntityState.Deleted:
                        userName = entry.OriginalValues.GetValue<object>("UserName").ToString();
                        if (IsForDelete(roleMappingsChanges, userName))
                        {
                            succeed = RemoveUserFromRole(userName);
                        }
                        break;
                }

                // Names are recorded only for Added or Deleted entries that failed; a skipped
                // delete keeps succeed true.
                if (!succeed & !string.IsNullOrEmpty(userName))
                {
                    failedUserNamesForProcessing.Add(userName);
                }
            }

            //Notify about unsuccessful operations
            if (failedUserNamesForProcessing.Count > 0)
            {
                string message = "WellaVo.Resources:Strings:UnableAddUserToDMSGroupMessage".GetLocalizedValue<string>();
                message = $"{message} {string.Join(" ,", failedUserNamesForProcessing)}";
                MessageService.ShowAlertMessage(message);
            }
        }

        /// <summary>
        /// A delete is issued only if the user has at least one Deleted entry and a mapping for
        /// this role is found by querying the set. The query goes to the database, so mappings
        /// marked deleted but unsaved still count; a user who was added and then removed before
        /// saving has no stored row and is skipped.
        /// </summary>
        private bool IsForDelete(IEnumerable<DbEntityEntry> roleMappingsChanges, string userName)
        {
            bool isInBaseCollection = DbContext.DbRoleMapping.Where(r => r.RoleName == role.Name)
                                              .Where(r => r.UserName == userName).Any();

            int deleteCount = 0;

            foreach (var entity in roleMappingsChanges)
            {
                if (entity.State == EntityState.Deleted && entity.OriginalValues.GetValue<object>("UserName").ToString() == userName)
                {
                    deleteCount++;
                }
            }

            return deleteCount > 0 & isInBaseCollection;
        }

        private void AssignAdditionalRole(string username)
        {
            ChangeAdditionalRole("ADD", username);
        }

        private void RemoveAdditionalRole(string username)
        {
            ChangeAdditionalRole("DROP", username);
        }

        /// <summary>
        /// Operation is "ADD" or "DROP". The first statement targets the "HCAdmin" database role in
        /// the context's database; the second targets the "HCSrvAdmin" server role, run in master.
        /// </summary>
        private void ChangeAdditionalRole(string operation, string username)
        {
            string sqlToExec = "ALTER ROLE [{0}] {1} MEMBER [{2}]";

            ExecSql(string.Format(sqlToExec, "HCAdmin", operation, EscapeIdentifier(username)), DbContext.GetDatabaseName());

            string serverSqlToExec = string.Format("ALTER SERVER ROLE [{0}] {1} MEMBER [{2}]", "HCSrvAdmin", operation, EscapeIdentifier(username));
            ExecSql(serverSqlToExec, "master");
        }

        #endregion

    }
}
