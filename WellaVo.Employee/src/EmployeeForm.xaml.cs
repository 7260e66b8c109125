/*
 * Code-behind for the employee window. MEF imports its view model and sets it as DataContext. The
 * window also coordinates the Telerik schedule view's dialogs with that view model. Appointment
 * creation and editing store the appointment in ViewModel.CurrentWorkTime. The dialog handlers
 * read it to block dialogs for missing or read-only work times, skip the recurrence choice, check
 * overlaps and copy the appointment's data back into the work time.
 */
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Employee
{
	[Export, PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class EmployeeForm : BaseWindow
	{
		public EmployeeForm()
		{
			InitializeComponent();
			// This runs after InitializeComponent so the controls it attaches tooltips to already
			// exist.
			FormToolTipController.AddToolTipOnDisabledControls(this);
		}

		[Import]
		public EmployeeFormViewModel ViewModel
		{
			get { return DataContext as EmployeeFormViewModel; }
			set { DataContext = value; }
		}

		private void OnShowHistoryClick(object sender, RadRoutedEventArgs e)
		{
			btnUpdateEmployeeAddress.IsOpen = false;
			btnUpdateEmployeeFinance.IsOpen = false;
			btnUpdateEmployeeIdentity.IsOpen = false;
			btnUpdateEmployeeInsurance.IsOpen = false;
		}

		private void Scheduleview_ShowDialog(object sender, ShowDialogEventArgs e)
		{
			//wird der Stellengeschichtendatensatz bearbeitet, dann Abbruch vom Schedule Dialog
			if (ViewModel.CurrentWorkTime == null || ViewModel.CurrentWorkTime.IsReadOnly)
			{
				// Cancelling with a false result suppresses the dialog entirely.
				e.DefaultDialogResult = false;
				e.Cancel = true;
				return;
			}
			if ((e.DialogViewModel as RecurrenceChoiceDialogViewModel) != null)
			{
				//die Serie wird immer bearbeitet
				(e.DialogViewModel as RecurrenceChoiceDialogViewModel).IsSeriesModeSelected = true;
				// Cancelling with a true result skips the choice dialog as if series mode had been
				// confirmed.
				e.DefaultDialogResult = true;
				e.Cancel = true;
			}
		}

		private void Scheduleview_AppointmentCreating(object sender, AppointmentCreatingEventArgs e)
		{
			//vom anderen aufgerufenen Dialog wird der neue Termin gefunden
			ViewModel.CurrentWorkTime = e.Appointment as WorkTimeAppointment;
		}

		private void Scheduleview_AppointmentEditing(object sender, AppointmentEditingEventArgs e)
		{
			ViewModel.CurrentWorkTime = e.Appointment as WorkTimeAppointment;
		}

		private void Scheduleview_DialogClosing(object sender, CancelRoutedEventArgs e)
		{
			var ev = e as CloseDialogEventArgs;
			if ((ev.DialogViewModel as AppointmentDialogViewModel) != null)
			{
				if (ev != null && ev.DialogResult.HasValue)
				{
					if (ev.DialogResult.Value)
					{
						//Überprüfen, ob der Termin in einer anderen geht
						IOccurrence appointment = ViewModel.CheckAppointmen(ViewModel.CurrentWorkTime);
						if (appointment != null)
						{
							//es gibt Überschneidungen
							MessageService.ShowAlertMessage(string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WorkTimeIntersect"), appointment.Start, appointment.End));
							// Cancelling the close keeps the appointment dialog open so the user
							// can correct the times.
							e.Cancel = true;
						}
						else
						{
							// the work time takes the appointment's dates, status (the category name is the status id) and iCal text
							ViewModel.CurrentWorkTime.Update();
							if (ViewModel.CurrentWorkTime.Category != null)
								ViewModel.CurrentWorkTime.WorkTime.StatusTypeId = int.Parse(ViewModel.CurrentWorkTime.Category.CategoryName);
							ViewModel.CurrentWorkTime.UpdateFileContent();
						}
					}
				}
			}
		}
	}
}
