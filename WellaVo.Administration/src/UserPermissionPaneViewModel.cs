/*
 * Shows the permissions of an application user identified by EditObjectId: a localized title with
 * the user's name, the current company, an administrator notice and the stored permission rows.
 * InitModel opens its own WellaVoDbContext, reads what it needs and disposes it, so the view model
 * keeps only plain values and a materialized collection. Property setters skip notification when
 * the new value equals the old one.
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
    public class UserPermissionPaneViewModel : FormViewModelBase<AppUser>
    {
        private System.Collections.ObjectModel.ObservableCollection<UserPermission> userPermissions;

        private string permissionMessage;
        public string PermissionMessage
        {
            get { return permissionMessage; }
            set
            {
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

        public System.Collections.ObjectModel.ObservableCollection<UserPermission> UserPermissions
        {
            get
            {
                return userPermissions;
            }
            set
            {
                // ObservableCollection does not override Equals, so only the same instance returns
                // early; a different collection goes through SetProperty, which stores it and
                // raises the UserPermissions change.
                if (object.Equals(userPermissions, value))
                {
                    return;
                }

                SetProperty(ref userPermissions, value, () => UserPermissions);
            }
        }




        public override void InitModel()
        {
            using (var dbContext = new WellaVoDbContext())
            {

                // Single throws if no AppUser, or more than one, has this id, so InitModel fails
                // instead of showing a pane for a missing user.
                var user = dbContext.AppUser.Single(x => x.Id == EditObjectId);
                Title = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Permissions") + " - " + user.Name;
                PermissionMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Company") + ": " + dbContext.GetCurrentCompany().Name;
                // Unlike a lookup by name, admin status here is checked by user id; a user with an
                // HCAdmin role mapping gets the formatted all-permissions text, anyone else an
                // empty message.
                AdminMessage = dbContext.DbRoleMapping.Any(r => r.UserId == EditObjectId && r.RoleName == "HCAdmin") ?
                    string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AllPermissions"), user.Name, dbContext.GetDatabaseName()) : string.Empty;

                // ToList loads the rows while the context is still open, so the collection stays
                // usable after disposal.
                this.UserPermissions = new System.Collections.ObjectModel.ObservableCollection<UserPermission>(dbContext.UserPermission
                    .Where(x => x.UserId == EditObjectId)
                    .ToList());
            }
        }


    }
}
