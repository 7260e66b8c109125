/*
 * Plain data holder for an invitation's display name, email address, send-message flag, redirect
 * URL and a list of UserObject mappings.
 */
using System.Collections.Generic;

namespace WellaVo.Data.Helpers
{
    public class AzureUserInvitation
    {
        public string InvitedUserDisplayName { get; set; }
        public string InvitedUserEmailAddress { get; set; }
        public bool SendInvitationMessage { get; set; }
        public string InviteRedirectUrl { get; set; }
        public List<UserObject> UserMappings { get; set; }
    }
}
