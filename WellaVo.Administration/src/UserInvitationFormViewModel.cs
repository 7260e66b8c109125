/*
 * Builds a user invitation from the bound name, address and send-message flag and hands it to
 * WebApiClient on SaveChanges. The invitation carries one user mapping to the current database and
 * company. The call's result becomes DialogResult, and its negation becomes HasError. A failure
 * also shows an alert. InitModel loads nothing, so a new form starts empty with the message flag
 * on.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WellaVo.Data;
using WellaVo.Data.Helpers;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;

namespace WellaVo.Administration
{
    /// <summary>
    /// Invites a person by e-mail to the directory through the web API and maps the invited user
    /// to the current database and company.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UserInvitationFormViewModel : FormViewModelBase<object>
    {
        private string displayName;
        private string emailAddress;
        /// <summary>
        /// Starts true, so the invitation message is requested unless the user clears it.
        /// </summary>
        private bool sendInvitationMessage = true;

        public string DisplayName
        {
            get { return this.displayName; }
            set { this.SetProperty(ref this.displayName, value); }
        }

        public string EmailAddress
        {
            get { return this.emailAddress; }
            set { this.SetProperty(ref this.emailAddress, value); }
        }

        public bool SendInvitationMessage
        {
            get { return this.sendInvitationMessage; }
            set { this.SetProperty(ref this.sendInvitationMessage, value); }
        }

        public override void InitModel()
        {
        }

        public override void SaveChanges()
        {
            var invitation = new AzureUserInvitation
            {
                InvitedUserDisplayName = this.DisplayName,
                InvitedUserEmailAddress = this.EmailAddress,
                SendInvitationMessage = this.SendInvitationMessage,
                UserMappings = new List<UserObject>
                {
                    new UserObject
                    {
                        // The invited e-mail address doubles as the mapped username, so the
                        // invitation and the mapping name the same account.
                        Username = this.EmailAddress,
                        ExternalUser = true,
                        Mapped = true,
                        DatabaseName = this.DbContext.GetDatabaseName(),
                        CompanyId = this.DbContext.GetCurrentCompany().Id,
                    },
                },
            };

            this.DialogResult = WebApiClient.Instance.AzureInviteUser(invitation);
            this.HasError = !this.DialogResult;
            if (this.HasError)
            {
                MessageService.ShowAlertMessageByConstantName("UserInvitationFailedMessage");
            }
        }

        protected override bool IsModelValid()
        {
            // The only format check is an '@' anywhere, so "a@" passes and "ab" fails. The blank
            // checks run first, so Contains never sees null.
            return !string.IsNullOrWhiteSpace(this.DisplayName) && !string.IsNullOrWhiteSpace(this.EmailAddress) && this.EmailAddress.Contains("@");
        }
    }
}
