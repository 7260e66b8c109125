namespace WellaVo.Infrastructure
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Protects the passwords and user names that the program saves in the user's settings, for
    /// the current Windows user only (DPAPI).
    /// </summary>
    public static class StringProtection
    {
        private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("WellaVo.Infrastructure");

        public static string Protect(this string text)
        {
            if (text == null)
            {
                return null;
            }

            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), Entropy, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Gives null for a value that is missing or that another user or machine protected, so
        /// the saved value is just not restored.
        /// </summary>
        public static string Unprotect(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), Entropy, DataProtectionScope.CurrentUser));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
