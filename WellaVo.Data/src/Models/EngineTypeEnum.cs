/*
 * Engine stroke kinds; None is 0, the default value.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum EngineTypeEnum
    {
        None = 0,
        Stroke2 = 1,
        Stroke4 = 2
    }
}
