/*
 * Transport kinds 0 to 3; None is the default.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum TransportTypeEnum
    {
        None = 0,
        Own = 1,
        Subhaulier = 2,
        Charter = 3,
    }
}
