/*
 * Drives the dialog that edits one directory user's database mapping. InitModel prepares the edit
 * object and refreshes the bindings that depend on IsNew. SaveChanges builds one UserObject for
 * the current database and company and sends it to the web API. The permission command opens a
 * further dialog on the same user. Update goes through UpdateUser, while create and delete both go
 * through MapUserToDatabases, with delete sending Mapped as false.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WellaVo.Data;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Administration
{
    /// <summary>
    /// Maps a directory user to the current database (add), changes the mapping (edit) or removes
    /// it (delete) through the web API.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AzureUserFormViewModel : FormViewModelBase<AzureDbUser>
    {
        public AzureUserFormViewModel()
        {
            // Permissions can only be viewed for a user that already exists, so the command is
            // disabled while creating.
            this.ViewPermissionCommand = new DelegateCommand(this.OnViewPermissionCommand, () => !this.IsNew);
        }

        public DelegateCommand ViewPermissionCommand { get; private set; }

        public bool IsNew
        {
            get { return this.DataAction == DataAction.Create; }
        }

        public override void InitModel()
        {
            if (this.EditObject == null)
            {
                // Without a passed-in user, a fresh one is made and starts out ticked as mapped.
                this.EditObject = new AzureDbUser { Mapped = true };
            }

            this.OnPropertyChanged(() => this.IsNew);
            this.ViewPermissionCommand.RaiseCanExecuteChanged();
        }

        public override void SaveChanges()
        {
            // On delete, Mapped is forced to false whatever the checkbox holds, and the same
            // mapping call then carries the unmapping.
            var user = new UserObject
            {
                Username = this.EditObject.UserName,
                ExternalUser = true,
                DatabaseName = this.DbContext.GetDatabaseName(),
                CompanyId = this.DbContext.GetCurrentCompany().Id,
                Mapped = this.DataAction != DataAction.Delete && this.EditObject.Mapped,
            };
            var users = new List<UserObject> { user };

            if (this.DataAction == DataAction.Update)
            {
                this.DialogResult = WebApiClient.Instance.UpdateUser(users);
            }
            else
            {
                // The answer is a message for the user; none means the mapping was made.
                string message = WebApiClient.Instance.MapUserToDatabases(users);
                this.DialogResult = string.IsNullOrWhiteSpace(message);
                if (!this.DialogResult)
                {
                    MessageService.ShowAlertMessage(message);
                }
            }

            // Both branches end here, so HasError is the inverse of whatever DialogResult the web
            // API call produced.
            this.HasError = !this.DialogResult;
        }

        private void OnViewPermissionCommand()
        {
            new FormController<AzureDbUser, AzureUserPermissionPane>(this.EditObject, DataAction.Update, this.DbContext).ShowDialog();
        }

        protected override bool IsModelValid()
        {
            return this.EditObject != null && !string.IsNullOrWhiteSpace(this.EditObject.UserName);
        }
    }
}
