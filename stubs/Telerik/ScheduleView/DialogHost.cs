// Stands in for Telerik's ScheduleView dialog hosting: the factory a schedule view asks for the window that
// shows a dialog, and that window, a RadWindow owned by the schedule view's window.
namespace Telerik.Windows.Controls
{
    using System.Windows;

    public enum DialogType
    {
        /// <summary>
        /// The appointment dialog.
        /// </summary>
        Dialog,
        RecurrenceDialog,
        RecurrenceChoiceDialog
    }

    public interface IScheduleViewDialogHost
    {
        object Content { get; set; }

        void Show(bool isModal);

        void Close();
    }

    public interface IScheduleViewDialogHostFactory
    {
        IScheduleViewDialogHost CreateNew(ScheduleViewBase scheduleView, DialogType dialogType);
    }

    public class ScheduleViewDialogHostFactory : IScheduleViewDialogHostFactory
    {
        IScheduleViewDialogHost IScheduleViewDialogHostFactory.CreateNew(ScheduleViewBase scheduleView, DialogType dialogType)
        {
            return this.CreateNew(scheduleView, dialogType);
        }

        protected virtual IScheduleViewDialogHost CreateNew(ScheduleViewBase scheduleView, DialogType dialogType)
        {
            return new SchedulerWindow
            {
                Owner = Window.GetWindow(scheduleView),
                Header = dialogType == DialogType.Dialog ? "Appointment" : dialogType == DialogType.RecurrenceDialog ? "Recurrence" : "Open recurring item",
                Width = 420,
                Height = dialogType == DialogType.RecurrenceChoiceDialog ? 180 : 460,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }

        private class SchedulerWindow : RadWindow, IScheduleViewDialogHost
        {
            public void Show(bool isModal)
            {
                if (isModal)
                {
                    this.ShowDialog();
                }
                else
                {
                    this.Show();
                }
            }
        }
    }
}
