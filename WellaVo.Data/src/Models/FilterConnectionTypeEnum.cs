/*
 * Only 1 and 2 exist; a default value of 0 names no member.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum FilterConnectionTypeEnum
    {
        And = 1,
        Or = 2
    }
}
