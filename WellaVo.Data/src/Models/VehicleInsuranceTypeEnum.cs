/*
 * Insurance kinds; Cmr and Tpl alias CMR and TPL.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum VehicleInsuranceTypeEnum
    {
        None = 0,
        CMR = 1,
        Casco = 2,
        TPL = 3,
        Cmr = CMR,
        Tpl = TPL
    }
}
