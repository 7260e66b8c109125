/*
 * Code-behind for a shared, exported booking pane that hosts a Telerik schedule view and passes
 * its events to an imported view model. Setting the view model makes it the DataContext and hands
 * it the schedule control. Creating or editing an appointment records the selected booking, and
 * dialog events go to CustomBookingLoad helpers. Both activation and unload reload the view model.
 * Autocomplete boxes repopulate on focus or click when their drop-down is closed.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;

namespace WellaVo.Booking
{
	/// <summary>
	/// Interaction logic for BookingPane.xaml
	/// </summary>
	[Export("BookingPane")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class BookingPane
	{
		public BookingPane()
		{
			InitializeComponent();
		}

		[Import]
		public BookingPaneViewModel ViewModel
		{
			get { return DataContext as BookingPaneViewModel; }
			
			set
			{
				DataContext = value;
				// A null value throws here, so the import must supply an instance.
				value.ScheduleView = scheduleView;
			}
		}

		private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
		{
			ViewModel.LoadViewModel();
		}

		private void Scheduleview_AppointmentEditing(object sender, AppointmentEditingEventArgs e)
		{
			// A direct cast throws for a non-CustomBooking appointment, whereas the creating
			// handler's "as" yields null.
			ViewModel.SelectedAppointment = (CustomBooking)e.Appointment;
		}

		private void Scheduleview_DialogClosing(object sender, CancelRoutedEventArgs e)
		{
			CustomBookingLoad.AppointmentDailogClosing(ViewModel, e);
		}

		private void ScheduleView_AppointmentCreating(object sender, AppointmentCreatingEventArgs e)
		{
			ViewModel.SelectedAppointment = e.Appointment as CustomBooking;
			ViewModel.SetAppointmentWorkHours(e.Appointment);
		}
		
		private void BookingGrid_Unloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			ViewModel.LoadViewModel();
		}

		private void ScheduleView_ShowDialog(object sender, ShowDialogEventArgs e)
		{
			if(e.DialogViewModel is AppointmentDialogViewModel)
			{
				CustomBookingLoad.LoadDataContext(ViewModel, e.DialogViewModel as AppointmentDialogViewModel);
			}
			else if(e.DialogViewModel is RecurrenceDialogViewModel)
			{
				// This is recorded as the recurrence dialog is about to show, before any change
				// made in it.
				CustomBookingLoad.LastIcalText = CustomBookingLoad.GetICallText();
			}
			else if(e.DialogViewModel is RecurrenceChoiceDialogViewModel)
			{
				// An occurrence shares its series' booking record, so the series is always edited.
				(e.DialogViewModel as RecurrenceChoiceDialogViewModel).IsSeriesModeSelected = true;
				// Cancelling with a default result of true skips the choice dialog and applies
				// series mode as if the user had confirmed it.
				e.DefaultDialogResult = true;
				e.Cancel = true;
			}
		}

		private void AutoComplete_GotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			RadAutoCompleteBox autoComplete = sender as RadAutoCompleteBox;
			if(autoComplete != null)
			{
				if(!autoComplete.IsDropDownOpen)
					autoComplete.Populate(autoComplete.SearchText);
			}
		}

		private void AutoComplete_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			RadAutoCompleteBox autoComplete = sender as RadAutoCompleteBox;
			// Clicks on the box's own button or text block are left to the control.
			if(e.OriginalSource is RadButton || e.OriginalSource is System.Windows.Controls.TextBlock)
				return;
			
			if(autoComplete != null)
			{
				if(!autoComplete.IsDropDownOpen)
					autoComplete.Populate(autoComplete.SearchText);
			}
		}

		/// <summary>
		/// Runs the booking dialog command that the changed element names in its Tag, with the element as
		/// parameter (the selection and date changes of the dialog template).
		/// </summary>
		private void DialogCommand_Changed(object sender, System.Windows.RoutedEventArgs e)
		{
			var command = (sender as System.Windows.FrameworkElement)?.Tag as System.Windows.Input.ICommand;
			// A missing or non-command Tag does nothing.
			if(command != null && command.CanExecute(sender))
				command.Execute(sender);
		}

		private void AddressSearch_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			var dialogViewModel = (sender as System.Windows.FrameworkElement)?.DataContext as CustomBookingDialogViewModel;
			// The key event args become the command parameter, and any other DataContext is
			// ignored.
			dialogViewModel?.SearchTextChangedCommand.Execute(e);
		}
	}
}
