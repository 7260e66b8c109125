/*
 * Builds a read-only permission summary for one Azure database user: a localized title, the
 * current company line, an administrator notice and the permission rows stored for that user. All
 * values are computed once in InitModel from a short-lived WellaVoDbContext. Each property setter
 * raises a change notification only when the value actually changes. EditObject must be set before
 * InitModel runs, since every query keys off its user name.
 */
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WPFLocalizeExtension.Extensions;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;


namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AzureUserPermissionPaneViewModel : FormViewModelBase<AzureDbUser>
    {



        private string permissionMessage;
        public string PermissionMessage
        {
            get { return permissionMessage; }
            set
            {
                // Static string.Equals compares ordinally and accepts nulls, so setting the same
                // text again, or null over null, raises no notification.
                if (string.Equals(permissionMessage, value)) return;
                permissionMessage = value;
                OnPropertyChanged(() => PermissionMessage);
            }
        }


        private string adminMessage;
        public string AdminMessage
        {
            get { return adminMessage; }
            set
            {
                if (string.Equals(adminMessage, value)) return;
                adminMessage = value;
                OnPropertyChanged(() => AdminMessage);
            }
        }



        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                if (string.Equals(title, value)) return;
                title = value;
                OnPropertyChanged(() => Title);
            }
        }


        private System.Collections.ObjectModel.ObservableCollection<UserPermission> _userPermissions;
        public System.Collections.ObjectModel.ObservableCollection<UserPermission> UserPermissions
        {
            get
            {
                return _userPermissions;
            }
            set
            {
                if (object.Equals(_userPermissions, value))
                {
                    return;
                }

                _userPermissions = value;
                OnPropertyChanged(() => UserPermissions);
            }
        }




        /// <summary>
        /// Reads everything from a context that is disposed at the end, so the view model keeps
        /// only plain strings and an already loaded collection.
        /// </summary>
        public override void InitModel()
        {
            using (var dbContext = new WellaVoDbContext())
            {
                Title = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Permissions") + " - " + EditObject.UserName;
                PermissionMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Company") + ": " + dbContext.GetCurrentCompany().Name;
                // Only a role mapping with the exact role name HCAdmin for this user name yields
                // the all-permissions text, formatted with the user name and database name; any
                // other user gets an empty string.
                AdminMessage = dbContext.DbRoleMapping.Any(r => r.UserName == EditObject.UserName && r.RoleName == "HCAdmin") ?
                    string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AllPermissions"), EditObject.UserName, dbContext.GetDatabaseName()) : string.Empty;

                var sqlUser = EditObject.GetSqlUsername();
                // ToList runs the query before the using block disposes the context; rows are
                // matched on the SQL user name from GetSqlUsername, not on the UserName used for
                // the title and admin check.
                this.UserPermissions = new System.Collections.ObjectModel.ObservableCollection<UserPermission>(dbContext.UserPermission
                    .Where(x => string.Compare(x.UserName, sqlUser) == 0)
                    .ToList());
            }
        }
    }
}
