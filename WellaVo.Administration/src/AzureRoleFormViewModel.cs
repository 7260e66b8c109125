/*
 * Edits one database role and its members, turning edits made in the form into SQL role
 * statements. InitModel must run first: it loads the role, keeps a copy of its loaded name in
 * currentRole and fills roleMembers. The commands record member additions and removals only in the
 * shared DbContext change tracker. SaveChanges then picks a path by DataAction. It runs CREATE,
 * ALTER or DROP ROLE through ExecSql and turns Added and Deleted DbRoleMapping entries into ADD or
 * DROP MEMBER statements, each after a call to the group helper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Administration
{
    /// <summary>
    /// NonShared makes MEF build a new instance for each import, so role, currentRole and
    /// roleMembers belong to one open form.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AzureRoleFormViewModel : FormViewModelBase<DbRole>
    {
        /// <summary>
        /// Pairs a tracked mapping entity with the name shown in the grid; removal uses the entity
        /// to delete it from the context.
        /// </summary>
        public class DbRoleMappingDTO
        {
            public DbRoleMapping DbRoleMapping { get; set; }
            public string Username { get; set; }
        }

        /// <summary>
        /// User names containing this marker are shown through SqlUsernameToAADUsername instead of
        /// as stored.
        /// </summary>
        public const string ExternalUserConst = "#EXT#";
        /// <summary>
        /// Localized once per instance and reused as the progress dialog captions in SaveChanges.
        /// </summary>
        private readonly string updatingPleaseWait = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UpdatingPleaseWait");
        private readonly string deletingPleaseWait = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DeletingPleaseWait");

        private DbRoleMappingDTO selectedItem;
        private ICommand editRoleRightsCommand;
        private ICommand addUserCommand;
        private ICommand removeUserCommand;
        private ICommand removeAllUsersCommand;
        private bool isDelete;
        private DbRole role;
        private ObservableCollection<DbRoleMappingDTO> roleMembers;
        private bool isNotAdminRole;
        /// <summary>
        /// Copy of the role's name and Uid as loaded. It keeps the old name while role.Name is
        /// edited, so UpdateDbRole can rename from it and the dialogs and the user grid filter on
        /// it.
        /// </summary>
        DbRole currentRole;

        [ImportingConstructor]
        public AzureRoleFormViewModel()
        {
            // Enabled only when a role is set, a stored role already has this name and it is not
            // HCAdmin. Because the name is checked against DbRole, the RoleName setter re-raises
            // CanExecuteChanged.
            EditRoleRightsCommand = new DelegateCommand(OnEditRoleRightsCommand, () => role != null && DbContext.DbRole.Any(r => r.Name == role.Name) && role.Name != "HCAdmin");
            AddUserCommand = new DelegateCommand(OnAddUserCommand);
            // For a normal role a selection is required. For the admin role there must be more
            // than one member: with one member, Count > 1 is false and the command is disabled, so
            // the last admin member can't be removed.
            RemoveUserCommand = new DelegateCommand(OnRemoveUserCommand, () => (selectedItem != null && IsNotAdminRole) || (roleMembers?.Count > 1 && !IsNotAdminRole));
            // Clearing all members is offered only for non-admin roles that have at least one
            // member.
            RemoveAllUsersCommand = new DelegateCommand(OnRemoveAllUsersCommand, () => roleMembers?.Count > 0 && IsNotAdminRole);
        }

        public ICommand EditRoleRightsCommand
        {
            get { return editRoleRightsCommand; }
            set
            {
                if (Equals(editRoleRightsCommand, value))
                {
                    return;
                }
                editRoleRightsCommand = value;
                OnPropertyChanged("EditRoleRightsCommand");
            }
        }

        public ICommand AddUserCommand
        {
            get { return addUserCommand; }
            set
            {
                if (Equals(addUserCommand, value))
                {
                    return;
                }
                addUserCommand = value;
                OnPropertyChanged("AddUserCommand");
            }
        }

        public ICommand RemoveUserCommand
        {
            get { return removeUserCommand; }
            set
            {
                if (Equals(removeUserCommand, value))
                {
                    return;
                }
                removeUserCommand = value;
                OnPropertyChanged("RemoveUserCommand");
            }
        }

        public ICommand RemoveAllUsersCommand
        {
            get { return removeAllUsersCommand; }
            set
            {
                if (Equals(removeAllUsersCommand, value))
                {
                    return;
                }
                removeAllUsersCommand = value;
                OnPropertyChanged("RemoveAllUsersCommand");
            }
        }

        public bool IsDelete
        {
            get { return isDelete; }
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
            get { return isNotAdminRole; }
            set
            {
                if (isNotAdminRole == value)
                {
                    return;
                }
                // Both remove commands read IsNotAdminRole in their predicates, so their enabled
                // state is refreshed on each change.
                SetProperty(ref isNotAdminRole, value);
                ((DelegateCommand)RemoveUserCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)RemoveAllUsersCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the role name.
        /// </summary>
        /// <value>The role name.</value>
        public string RoleName
        {
            get { return role.Name; }
            set
            {
                if (string.Equals(RoleName, value, StringComparison.Ordinal))
                {
                    return;
                }
                // Writes straight into the role entity; UpdateDbRole later compares this value
                // with currentRole.Name to decide whether to rename.
                role.Name = value;
                // Role is raised too because its entity changed. Edit rights are re-evaluated
                // because that predicate matches the name against stored roles.
                OnPropertyChanged(() => Role);
                ((DelegateCommand)EditRoleRightsCommand).RaiseCanExecuteChanged();
                OnPropertyChanged("RoleName");
            }
        }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        /// <value>The role.</value>
        public DbRole Role
        {
            get { return role; }
            set
            {
                if (Equals(role, value))
                {
                    return;
                }
                // Only the reference changes; currentRole and roleMembers keep what InitModel set.
                role = value;
                OnPropertyChanged("RoleName");
                OnPropertyChanged("Role");
            }
        }

        /// <summary>
        /// Gets or sets the role members.
        /// </summary>
        /// <value>The role members.</value>
        public ObservableCollection<DbRoleMappingDTO> RoleMembers
        {
            get { return roleMembers; }
            set
            {
                if (Equals(roleMembers, value))
                {
                    return;
                }
                SetProperty(ref roleMembers, value);
                OnPropertyChanged(() => RoleMembers);
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public DbRoleMappingDTO SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }
                // RemoveUserCommand's predicate depends on the selection, so it is re-queried
                // here.
                SetProperty(ref selectedItem, value);
                ((DelegateCommand)RemoveUserCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Load Data, Set Parameters
        /// </summary>
        public override void InitModel()
        {
            if (DataAction == DataAction.New)
            {
                // A new role starts as an empty entity; its name comes from the form and is
                // checked in IsModelValid.
                EditObject = new DbRole();
            }
            else
            {
                // Single throws when no row, or more than one, has EditObjectId as its Uid.
                EditObject = DbContext.DbRole.Single(x => x.Uid == EditObjectId);
            }

            // Drives delete-mode display; the delete itself is chosen by DataAction in
            // SaveChanges.
            IsDelete = (DataAction == DataAction.Delete);
            role = EditObject;
            // A separate object rather than a reference, so later edits to role.Name leave the
            // loaded name intact.
            currentRole = new DbRole { Name = role.Name, Uid = role.Uid };

            // Assigns the field directly, so no PropertyChanged is raised for RoleMembers here.
            roleMembers = new ObservableCollection<DbRoleMappingDTO>(LoadMembers(role.Name));
            DbContext.DbRole.Load();
            // True when no HCAdmin role exists or this role's Uid differs from it. The setter then
            // refreshes both remove commands.
            IsNotAdminRole = DbContext.DbRole.SingleOrDefault(r => r.Name == "HCAdmin") == null || role.Uid != DbContext.DbRole.Single(r => r.Name == "HCAdmin").Uid;
            ((DelegateCommand)EditRoleRightsCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Save Data, Execute dataaction
        /// </summary>
        public override void SaveChanges()
        {
            // New and Update apply member changes after the role statement, so ADD MEMBER always
            // targets a role that already exists.
            switch (DataAction)
            {
                case DataAction.New:
                    CreateDbRole();
                    UpdateRoleMembers();
                    break;
                case DataAction.Update:
                    UpdateDbRole();
                    UpdateRoleMembers();
                    // Saves only when no DbRole entry is Modified; otherwise this branch persists
                    // nothing through SaveChanges.
                    if (!DbContext.ChangeTracker.Entries().Where(e => e.Entity is DbRole && e.State == EntityState.Modified).Any())
                    {
                        // ToList forces the Select so each pending mapping entry is set to
                        // Unchanged. SaveChanges then writes no DbRoleMapping rows, since
                        // UpdateRoleMembers already applied them as ALTER ROLE statements.
                        DbContext.ChangeTracker.Entries().Where(e => e.Entity is DbRoleMapping && e.State != EntityState.Unchanged).Select(e => { e.State = EntityState.Unchanged; return e; }).ToList();
                        ProgressDialog.Execute(Application.Current.Windows[0], updatingPleaseWait, () => DbContext.SaveChanges(), "ValteMex");
                    }
                    break;
                case DataAction.Delete:
                    // The whole delete runs inside the progress dialog; DeleteDbRole shows its own
                    // failure message.
                    ProgressDialog.Execute(Application.Current.Windows[0], deletingPleaseWait, () => DeleteDbRole(), "ValteMex");
                    break;
                default:
                    break;
            }


        }

        /// <summary>
        /// Reports failures by throwing with a localized message rather than returning false. A new
        /// name must be non-empty and must not match an existing role or database principal; an
        /// update only needs a non-empty name.
        /// </summary>
        protected override bool IsModelValid()
        {
            if (DataAction == DataAction.New)
            {
                if (role.Name == string.Empty || role.Name == null)
                {
                    throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorRoleNameCannotBeEmpty"));
                }

                if (IsRoleExisting(role.Name) || IsLoginExisting(role.Name))
                {
                    throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorRoleUserAlreadyExists"));
                }
            }
            else if (DataAction == DataAction.Update)
            {
                if (role.Name == string.Empty || role.Name == null)
                {
                    throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorRoleNameCannotBeEmpty"));
                }
            }
            return true;
        }

        public void CreateDbRole()
        {
            // QuoteName doubles each closing bracket so the name stays one bracketed identifier,
            // e.g. a]b becomes [a]]b].
            string sql = string.Format("CREATE ROLE [{0}]", QuoteName(role.Name));
            ExecSql(sql); // Create role
        }

        public void UpdateDbRole()
        {
            // Renames only when the edited name differs from the name loaded in InitModel.
            if (currentRole.Name != role.Name)
            {
                string sql = string.Format("ALTER ROLE [{0}] WITH NAME = [{1}]", QuoteName(currentRole.Name), QuoteName(role.Name));
                ExecSql(sql); // Update role
            }
        }

        public void DeleteDbRole()
        {
            // ToList reads all member names before any removal runs. The first failed removal
            // stops the delete before links, permissions or the role are touched.
            foreach (string userName in DbContext.DbRoleMapping.Where(r => r.RoleName == Role.Name).Select(r => r.UserName).ToList())
            {
                if (!RemoveUserFromRole(userName))
                {
                    // The role keeps its links and rights, since the drop would fail while a
                    // member remains. This runs off the UI thread, so the message is shown there.
                    Application.Current.Dispatcher.Invoke(() => WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessage(string.Format("{0} {1}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableAddUserToDMSGroupMessage"), userName)));
                    return;
                }
            }
            // Only the first link for this role is removed, then its action permissions. These are
            // saved before DROP ROLE runs last, once the members are gone.
            var toRemove = DbContext.DWGroupDbRoleLink.FirstOrDefault(x => x.RoleId == Role.Uid);
            if (toRemove != null)
                DbContext.DWGroupDbRoleLink.Remove(toRemove);
            DbContext.ActionPermission.RemoveRange(DbContext.ActionPermission.Where(a => a.RoleId == role.Uid));
            DbContext.SaveChanges();
            var sql = string.Format("DROP ROLE [{0}]", QuoteName(Role.Name));          
            ExecSql(sql); // Delete role
        }

        /// <summary>
        /// Role/user add
        /// </summary>
        private bool AddUserToRole(string userName)
        {
            
            // Runs ADD MEMBER when the helper succeeds, or when it reports no link. With a false
            // result and a non-null link no SQL runs. The helper's result is returned, so
            // UpdateRoleMembers can list the user as failed.
            string sql = string.Format("ALTER ROLE [{0}] ADD MEMBER [{1}]", QuoteName(role.Name), QuoteName(userName));
            DWGroupDbRoleLink link;
            bool result = WellaVo.Infrastructure.DocuWareGroupHelper.AddUserToDocuWareGroup(DbContext, userName, true, role, out link);
            if (result || link == null)
            {
                ExecSql(sql);
            }
            return result;
        }

        /// <summary>
        /// Load datagrid
        /// </summary>
        private IEnumerable<DbRoleMappingDTO> LoadMembers(string roleName)
        {
            // AsEnumerable moves the conversion into memory, since SqlUsernameToAADUsername can't
            // be translated to SQL. The result is deferred until the ObservableCollection
            // enumerates it.
            return DbContext.DbRoleMapping.Where(r => r.RoleName == roleName).AsEnumerable().Select(r => new DbRoleMappingDTO { DbRoleMapping = r, Username = r.UserName.Contains(ExternalUserConst) ? WellaVoDbContext.SqlUsernameToAADUsername(r.UserName) : r.UserName });
        }

        /// <summary>
        /// Check db role name matches
        /// </summary>
        private bool IsRoleExisting(string role)
        {
            return DbContext.DbRole.Any(r => r.Name == role);
        }

        /// <summary>
        /// The {0} placeholder passed to SqlQuery becomes a SQL parameter, so loginName is not
        /// spliced into the text. Any principal counts, user or role.
        /// </summary>
        private bool IsLoginExisting(string loginName)
        {
            string sql = "select name from sys.database_principals where name = {0}";
            // The query returns one row for each matching principal.
            return DbContext.Database.SqlQuery<string>(sql, loginName).Any();
        }

        private int ExecSql(string sql, params object[] parameters)
        {
            return DbContext.Database.ExecuteSqlCommand(sql, parameters);
        }

        /// <summary>
        /// Null passes through unchanged.
        /// </summary>
        private static string QuoteName(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        private void OnEditRoleRightsCommand()
        {
            // Both dialogs get currentRole and this same DbContext, so their changes stay in this
            // tracker until SaveChanges.
            new FormController<DbRole, MapRoleCommandsForm>(currentRole, DataAction.Update, DbContext).ShowDialog();
        }

        private void OnAddUserCommand()
        {
            new FormController<DbRole, UserSelectForm>(currentRole, DataAction.Update, DbContext).ShowDialog();
            // The grid is rebuilt from the tracker's Local view, so users picked in the dialog
            // appear before anything is saved.
            UpdateUsersGrid();
        }

        private void OnRemoveUserCommand()
        {
            var mapping = SelectedItem;
            if (mapping == null)
                return;
            roleMembers.Remove(mapping);
            // Removing a tracked mapping marks it Deleted. Removing one added in this session
            // detaches it instead, so no SQL is ever issued for it.
            DbContext.DbRoleMapping.Remove(mapping.DbRoleMapping);
        }

        private void OnRemoveAllUsersCommand()
        {
            roleMembers.Clear();
            // ToList snapshots the matches because Local can't be modified while it is enumerated.
            // Only mappings already loaded into Local are removed, and each removal marks the
            // entity Deleted.
            foreach (var mapping in DbContext.DbRoleMapping.Local.Where(r => r.RoleName == currentRole.Name).Select(r => r).ToList())
            {
                DbContext.DbRoleMapping.Local.Remove(mapping);
            }
            ((DelegateCommand)RemoveAllUsersCommand).RaiseCanExecuteChanged();
            OnPropertyChanged(() => RoleMembers);
        }

        /// <summary>
        /// Role/user remove
        /// </summary>
        private bool RemoveUserFromRole(string userName)
        {
            // Two consecutive backslashes in the name become one for the SQL statement, e.g. two
            // backslashes between a domain and a user become one. The helper still receives the
            // name unchanged.
            string sql = string.Format("ALTER ROLE [{0}] DROP MEMBER [{1}]", QuoteName(role.Name), QuoteName(userName.Replace("\\\\", "\\")));
            DWGroupDbRoleLink link;
            // Same pattern as AddUserToRole, with false passed to the helper; DROP MEMBER runs on
            // success or when no link is reported.
            bool result = WellaVo.Infrastructure.DocuWareGroupHelper.AddUserToDocuWareGroup(DbContext, userName, false, role, out link);
            if (result || link == null)
            {
                ExecSql(sql);
            }
            return result;
        }

        private void UpdateUsersGrid()
        {
            // Built from Local, so it includes unsaved additions and leaves out removed mappings.
            // The collection is replaced, then RoleMembers is raised.
            roleMembers = new ObservableCollection<DbRoleMappingDTO>(DbContext.DbRoleMapping.Local.Where(r => r.RoleName == currentRole.Name).AsEnumerable().Select(r => new DbRoleMappingDTO { DbRoleMapping = r, Username = r.UserName.Contains(ExternalUserConst) ? WellaVoDbContext.SqlUsernameToAADUsername(r.UserName) : r.UserName }));
            ((DelegateCommand)RemoveAllUsersCommand).RaiseCanExecuteChanged();
            OnPropertyChanged(() => RoleMembers);
        }

        /// <summary>
        /// Role/user add & remove
        /// </summary>
        private void UpdateRoleMembers()
        {
            // A deferred query over the tracker; IsForDelete enumerates it again for each Deleted
            // entry.
            IEnumerable<System.Data.Entity.Infrastructure.DbEntityEntry> roleMappingsChanges = DbContext.ChangeTracker.Entries().Where(e => e.Entity is DbRoleMapping);
            List<string> usersFailedToAdd = new List<string>();
            foreach (var changedMapping in roleMappingsChanges)
            {
                string userName = null;
                bool result = true;
                switch (changedMapping.State)
                {
                    case EntityState.Added:
                        // Added entries hold the name in CurrentValues. Deleted entries have only
                        // OriginalValues, since EF does not expose current values for deleted
                        // entities.
                        userName = changedMapping.CurrentValues.GetValue<object>("UserName").ToString();
                        result = AddUserToRole(userName);
                        break;
                    case EntityState.Modified:
                        break;
                    case EntityState.Deleted:
                        userName = changedMapping.OriginalValues.GetValue<object>("UserName").ToString();
                        // DROP MEMBER is issued only when IsForDelete confirms a stored
                        // membership.
                        if (IsForDelete(roleMappingsChanges, userName))
                        {
                            result = RemoveUserFromRole(userName);
                        }
                        break;
                    default:
                        break;
                }
                // Only failures with a known user name are collected; Modified entries never fail.
                if (!result && !string.IsNullOrEmpty(userName))
                {
                    usersFailedToAdd.Add(userName);
                }
            }
            if (usersFailedToAdd.Count > 0)
            {
                string usersFailedMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableAddUserToDMSGroupMessage");
                // Failed names are joined with " ," after the localized message and shown in one
                // alert.
                usersFailedMessage = string.Format("{0} {1}", usersFailedMessage, string.Join(" ,", usersFailedToAdd));
                WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessage(usersFailedMessage);
            }
        }

        /// <summary>
        /// Catch user changed state to added and deleted with same sql state change
        /// </summary>
        private bool IsForDelete(IEnumerable<DbEntityEntry> roleMappingsChanges, string userName)
        {
            // Runs against the stored rows, not Local, so it is true only for a membership already
            // saved under role.Name. Together with a Deleted entry for that user, this makes DROP
            // MEMBER run only for real stored members.
            bool itemExists = DbContext.DbRoleMapping.Where(r => r.RoleName == role.Name).Any(r => r.UserName == userName);
            Int32 deletedCount = 0;
            foreach (var changedMapping in roleMappingsChanges)
            {
                if (changedMapping.State == EntityState.Deleted)
                {
                    if (changedMapping.OriginalValues.GetValue<object>("UserName").ToString() == userName)
                    {
                        deletedCount++;
                    }
                }            
            }
            return deletedCount > 0 && itemExists;
        }
    }
} 
