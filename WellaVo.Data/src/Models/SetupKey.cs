/*
 * CompanyId is 0 and CompanyLogo is implicitly 1.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum SetupKey
    {
        CompanyId = 0,
        CompanyLogo,
    }
}
