/*
 * Contract for items holding optional child start and end times plus a flag to show them.
 */
using System;

namespace WellaVo.Infrastructure
{
    public interface IChildDate
    {
        DateTime? ChildStartTime { get; set; }

        DateTime? ChildEndTime { get; set; }

        bool ShowChildDates { get; set; }
    }
}
