/*
 * Interior kinds; None is 0, the default value.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum InteriorDecorationEnum
    {
        None = 0,
        Leder = 1,
        Textile = 2
    }
}
