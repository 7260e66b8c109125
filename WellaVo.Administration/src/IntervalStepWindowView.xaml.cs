/*
 * Names the unit choices for a time interval, from none to days, plus a specific day.
 */
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Administration
{
    public enum TimeIntervalsEnum
    {
        None,

        Seconds,

        Minutes,

        Hours,

        Days,

        SpecificDay

    }
}
