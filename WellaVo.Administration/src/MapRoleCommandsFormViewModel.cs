/*
 * Edits which form actions a role may run. In Update mode, InitModel takes the role from
 * EditObject and builds a list of the role's stored ActionPermission rows. It then adds a new row
 * with IsAllowed false for each FormAction that has no row yet. Those new rows are also added to
 * DbContext, so they are tracked as inserts alongside the edits to the stored rows. Setting
 * IsAllChecked writes the same IsAllowed value to every row in the list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Omu.ValueInjecter;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class MapRoleCommandsFormViewModel : FormViewModelBase<DbRole>
    {
        #region Constructor

        [ImportingConstructor]
        public MapRoleCommandsFormViewModel()
        {
        }

        #endregion

        #region Propeties

        public ObservableCollection<ActionPermission> ActionPermissionsList
        {
            get { return actionPermissionsList; }
            set
            {
                if (Equals(actionPermissionsList, value)) return;
                SetProperty(ref actionPermissionsList, value);
            }
        }

        /// <summary>
        /// Only an actual change stores the value and pushes it to every row. InitModel writes the
        /// field directly, so resetting it leaves the rows untouched.
        /// </summary>
        public override bool IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                if (isAllChecked == value) return;
                SetProperty(ref isAllChecked, value);

                // Runs after SetProperty because OnCheckAllCommand reads IsAllChecked.
                OnCheckAllCommand();
            }
        }

        public DbRole Role
        {
            get { return role; }
            set
            {
                if (Equals(role, value)) return;
                role = value;
                OnPropertyChanged("Role");
            }
        }

        #endregion

        #region Command Methods

        public override void InitModel()
        {
            if (DataAction == DataAction.Update)
            {
                Role = EditObject as DbRole;
                actionPermissionsList = new ObservableCollection<ActionPermission>(LoadActionPermissions());
            }

            // Written to the field so no PropertyChanged fires and OnCheckAllCommand does not run.
            isAllChecked = false;
        }

        private IEnumerable<ActionPermission> LoadActionPermissions()
        {
            // Load pulls this role's rows into DbContext.ActionPermission.Local without returning
            // them.
            DbContext.ActionPermission.Where(a => a.RoleId == Role.Uid).Load();

            var models = new ObservableCollection<ActionPermission>(DbContext.ActionPermission.Local);
            // Ids of actions already covered. Example: stored rows for actions 1 and 3, with
            // FormAction ids 1, 2 and 3, means only action 2 gets a new row.
            var registeredPermissions = DbContext.ActionPermission.Local.Select(r => r.ActionId).ToList();
            // ToList runs the query in full before the loop adds entities to the context.
            foreach (var formAction in DbContext.FormAction.Where(a => !registeredPermissions.Contains(a.Id)).ToList())
            {
                var permission = new ActionPermission();
                var action = new FormAction();
                // InjectFrom copies matching properties into a separate FormAction instance rather
                // than reusing the tracked one.
                action.InjectFrom(formAction);
                permission.FormAction = action;
                permission.RoleId = Role.Uid;
                permission.ActionId = formAction.Id;
                permission.IsAllowed = false;

                models.Add(permission);

                // Add attaches everything reachable from the entity, so the copied FormAction is
                // cleared first and only the permission row is added.
                permission.FormAction = null;
                DbContext.ActionPermission.Add(permission);
            }

            return models;
        }

        /// <summary>
        /// Expects actionPermissionsList to have been built by InitModel in Update mode; otherwise
        /// it is null.
        /// </summary>
        private void OnCheckAllCommand()
        {
            foreach (var permission in actionPermissionsList)
                permission.IsAllowed = IsAllChecked;
        }

        public override void SaveChanges()
        { }

        #endregion

        #region Fields

        private bool isAllChecked;
        private ObservableCollection<ActionPermission> actionPermissionsList;
        private DbRole role;

        #endregion
    }
}
