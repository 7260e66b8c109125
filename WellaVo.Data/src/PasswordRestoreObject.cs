/*
 * Carries a username, a code and a new password for a password restore request.
 */
using WellaVo.Data.Models;
using System.Data.Entity;

namespace WellaVo.Data
{
    public class PasswordRestoreObject
    {
        public string Username { get; set; }
        public string Code { get; set; }
        public string NewPassword { get; set; }
    }
}
