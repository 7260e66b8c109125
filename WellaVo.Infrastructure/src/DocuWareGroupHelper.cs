/*
 * Looks up the DocuWare group linked to a database role and, when the user exists with a DocuWare
 * account, asks the web API to add the user to that group or remove them from it; any exception
 * shows an error box and returns false.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using System;
using System.Linq;

namespace WellaVo.Infrastructure
{
    public static class DocuWareGroupHelper
    {
        public static bool AddUserToDocuWareGroup(WellaVoDbContext context, string userName, bool AddRemove, DbRole role, out DWGroupDbRoleLink docuWareGroup)
        {
            // Names containing "#EXT#" are converted with SqlUsernameToAADUsername before both the
            // lookup and the web API call.
            if (userName.Contains("#EXT#"))
            {
                userName = WellaVoDbContext.SqlUsernameToAADUsername(userName);
            }
            bool retVal = true;
            try
            {
                docuWareGroup = context.DWGroupDbRoleLink.FirstOrDefault(x => x.RoleId == role.Uid);
                var dbUser = context.DbUserLink.FirstOrDefault(x => string.Compare(x.Username, userName) == 0);
                // When the role has no linked group, or the user is unknown or has no DocuWare
                // account, nothing is sent and true is returned.
                if (docuWareGroup != null && dbUser != null && dbUser.HasDocuWareAccount)
                {
                    retVal = WebApiClient.Instance.AddUserToDocuwareGroup(userName, docuWareGroup.DWGroupId, AddRemove);
                }
            }
            catch (Exception ex)
            {
                MessageService.MessageService.ShowErrorBox(ex);
                // On error the out value is null.
                docuWareGroup = null;
                return false;
            }
            return retVal;
        }
    }
}
