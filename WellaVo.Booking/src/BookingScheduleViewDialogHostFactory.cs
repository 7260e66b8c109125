/*
 * Builds schedule-view dialog windows from the base factory, centres every one on its owner, and
 * makes the main appointment dialog resizable at 800 by 660.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;

namespace WellaVo.Booking
{
    public class BookingScheduleViewDialogHostFactory : ScheduleViewDialogHostFactory
    {
        protected override IScheduleViewDialogHost CreateNew(ScheduleViewBase scheduleView, DialogType dialogType)
        {
            RadWindow host = base.CreateNew(scheduleView, dialogType) as RadWindow;
            host.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            // Other dialog types keep whatever size and resize mode the base factory gave them.
            if (dialogType == DialogType.Dialog)
            {
                host.ResizeMode = System.Windows.ResizeMode.CanResize;
                host.Width = 800;
                host.Height = 660;
            }

            return host as IScheduleViewDialogHost;
        }
    }
}
