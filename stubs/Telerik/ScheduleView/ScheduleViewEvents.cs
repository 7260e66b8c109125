// Stands in for Telerik's ScheduleView event arguments: a schedule view asks before it creates or edits an
// appointment and before it shows or closes a dialog, and a handler may cancel each step.
namespace Telerik.Windows.Controls
{
    using System.Windows;
    using Telerik.Windows.Controls.ScheduleView;

    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class AppointmentCreatingEventArgs : CancelRoutedEventArgs
    {
        public AppointmentCreatingEventArgs(IAppointment appointment)
        {
            this.Appointment = appointment;
        }

        public IAppointment Appointment { get; }
    }

    public class AppointmentEditingEventArgs : CancelRoutedEventArgs
    {
        public AppointmentEditingEventArgs(IAppointment appointment)
        {
            this.Appointment = appointment;
        }

        public IAppointment Appointment { get; }
    }

    /// <summary>
    /// Raised before a dialog opens. A handler that cancels it answers for the dialog with
    /// DefaultDialogResult.
    /// </summary>
    public class ShowDialogEventArgs : CancelRoutedEventArgs
    {
        public ShowDialogEventArgs(SchedulerDialogViewModel dialogViewModel)
        {
            this.DialogViewModel = dialogViewModel;
        }

        public SchedulerDialogViewModel DialogViewModel { get; }

        public bool? DefaultDialogResult { get; set; }
    }

    /// <summary>
    /// Raised when a dialog is about to close with its result; cancelling keeps it open.
    /// </summary>
    public class CloseDialogEventArgs : CancelRoutedEventArgs
    {
        public CloseDialogEventArgs(SchedulerDialogViewModel dialogViewModel, bool? dialogResult)
        {
            this.DialogViewModel = dialogViewModel;
            this.DialogResult = dialogResult;
        }

        public SchedulerDialogViewModel DialogViewModel { get; }

        public bool? DialogResult { get; }
    }
}
