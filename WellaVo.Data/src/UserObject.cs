/*
 * Holds account settings for one user as a plain property bag with no logic: company and optional
 * employee links, login name and password, role flags, target database, and a separate group of
 * account fields with their own email, user name and password.
 */
#region Using Directives



#endregion

namespace WellaVo.Data
{
    public class UserObject
    {
        #region Properties

        public int CompanyId { get; set; }

        /// <summary>
        /// Nullable, so a user can exist without a linked employee, unlike CompanyId.
        /// </summary>
        public int? EmployeeId { get; set; }

        public string Username { get; set; }

        public bool ExternalUser { get; set; }

        public bool CanCreateUsers { get; set; }

        public string DatabaseName { get; set; }

        public bool Mapped { get; set; }

        public bool IsMobileUser { get; set; }

        public bool IsApplicationUser { get; set; }

        public string Password { get; set; }

        public bool EnableAccount { get; set; }

        public bool CreateDocuWareUser { get; set; }

        public bool HasDocuWareAccount { get; set; }

        public string DocuWareEmail { get; set; }

        public string DocuWareUserName { get; set; }

        public string DocuWarePassword { get; set; }

        public bool IsRentalDocuWare { get; set; }

        public string PasswordRestoreEmail { get; set; }

        public bool IsGuestUser { get; set; }

        #endregion
    }
}
