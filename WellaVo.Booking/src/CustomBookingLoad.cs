/*
 * Sets up and finishes the booking dialog of a schedule view. LoadDataContext loads the selected
 * appointment's booking from a new database context. It builds a CustomBookingDialogViewModel,
 * attaches it as the dialog's AdditionalData and keeps it in a static field.
 * AppointmentDailogClosing saves a confirmed booking dialog through the pane and detaches the
 * model's event handlers. After a confirmed recurrence dialog, it exports the booking to iCal text
 * with GetICallText. It compares that text with LastIcalText to see whether the rule or start
 * changed, then refreshes the stored model. The static field links these steps, so LoadDataContext
 * must run before the recurrence handling can act.
 */
using WellaVo.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView.ICalendar;
using System.IO;
using WellaVo.Data.Models;
using Telerik.Windows.Controls.ScheduleView;

namespace WellaVo.Booking
{
    public class CustomBookingLoad
    {
        /// <summary>
        /// Model of the dialog last opened by LoadDataContext; set to null after a successful save
        /// and read by GetICallText and the recurrence branch.
        /// </summary>
        private static CustomBookingDialogViewModel bookingViewModel;

        public static string LastIcalText { get; set; }

        public static void LoadDataContext(BookingPaneViewModel viewModelPane, AppointmentDialogViewModel formViewModel)
        {
            // The same context is passed to the view model's Initialize below, so the entity found
            // here and the data the model loads share one context.
            WellaVoDbContext dbContext = new WellaVoDbContext();

            if (viewModelPane.SelectedAppointment.Booking != null && viewModelPane.SelectedAppointment.Booking.Id > 0)
            {
                var bookingEntity = dbContext.Booking.Find(viewModelPane.SelectedAppointment.Booking.Id);

                if (bookingEntity != null)
                {
                    viewModelPane.SelectedAppointment.Booking = bookingEntity;
                }
                // A stored booking without a Guid takes the appointment's UniqueId, assigned on
                // the entity tracked by this context.
                if (bookingEntity != null && bookingEntity.Guid == null)
                    bookingEntity.Guid = viewModelPane.SelectedAppointment.UniqueId;
            }
            CustomBookingDialogViewModel viewModel = new CustomBookingDialogViewModel();

            bookingViewModel = viewModel;

            formViewModel.AdditionalData = viewModel;
            viewModel.AppointmentDialogViewModel = formViewModel;
            viewModel.Initialize(dbContext);

            viewModel.SearchAddressProviderBase = viewModelPane.SearchAddressProviderBase;
            viewModel.SearchAddressProviderBase.SearchCompleted += viewModel.SearchAddressProviderBase_SearchCompleted;

            if (viewModel?.CurrentBookingVM?.Category != null)
            {
                // IndexOf gives -1 when the category is not among the dialog's categories.
                viewModel.SelectedIndex = formViewModel.Categories.ToList().IndexOf(viewModel.CurrentBookingVM.Category);
            }

            if (viewModelPane.SelectedAppointment != null)
            {
                viewModel.InitializeSelectedCollections();
            }
            if (viewModel.CurrentBookingVM.Booking != null && viewModel.CurrentBookingVM.Booking.Id > 0)
            {
                var now = DateTime.Now;
                // Cancelled bookings are read-only, and so are non-recurring ones already started.
                // A one-off booking starting at 09:00, opened at 10:00, cannot be edited, while a
                // recurring one stays editable.
                viewModel.IsReadOnly = viewModel.CurrentBookingVM.Booking.IsCancel || (!viewModel.CurrentBookingVM.HasReccurence && now > viewModel.CurrentBookingVM.Start);
            }
        }

        public static void AppointmentDailogClosing(BookingPaneViewModel viewModelPane, CancelRoutedEventArgs e)
        {
            CloseDialogEventArgs closeDialogEventArgs = e as CloseDialogEventArgs;
            AppointmentDialogViewModel dialogViewModel = closeDialogEventArgs.DialogViewModel as AppointmentDialogViewModel;
            // Only a confirmed (DialogResult true) appointment dialog is validated and saved.
            if (dialogViewModel != null && closeDialogEventArgs != null && closeDialogEventArgs.DialogResult.HasValue && closeDialogEventArgs.DialogResult.Value)
            {
                CustomBookingDialogViewModel model = dialogViewModel.AdditionalData as CustomBookingDialogViewModel;
                bool valid = model.IsModelValid();
                if (!valid)
                {
                    // Setting Cancel keeps the dialog open so the user can correct the input; a
                    // failed save does the same below.
                    e.Cancel = !valid;
                    return;
                }

                if (!viewModelPane.SaveBooking(model))
                {
                    e.Cancel = true;
                    return;
                }

                // Unhooked after a successful save, so the shared search provider stops
                // calling into this model.
                model.SearchAddressProviderBase.SearchCompleted -= model.SearchAddressProviderBase_SearchCompleted;
                model.MapAction.MapActionFinish -= model.MapAction_MapActionFinish;

                // Clearing the shared field makes later GetICallText calls return null until
                // another dialog is loaded.
                bookingViewModel = null;
                return;
            }
            // A booking dialog closed without saving no longer listens to the shared search provider.
            CustomBookingDialogViewModel closedModel = dialogViewModel?.AdditionalData as CustomBookingDialogViewModel;
            if (closedModel != null && closedModel.SearchAddressProviderBase != null)
            {
                closedModel.SearchAddressProviderBase.SearchCompleted -= closedModel.SearchAddressProviderBase_SearchCompleted;
            }
            // check for recurrence
            if (closeDialogEventArgs.DialogViewModel is RecurrenceDialogViewModel && closeDialogEventArgs.DialogResult == true)
            {
                // GetICallText returns null when no dialog model is stored, so this early return
                // also covers the uses of bookingViewModel below.
                string text = GetICallText();
                bool change = false;

                if (string.IsNullOrEmpty(text))
                    return;

                // A change is seen when the number of RRULE or DTSTART lines differs, or when a
                // previous such line is no longer found verbatim. For example, a previous
                // "RRULE:FREQ=DAILY" against a new "RRULE:FREQ=WEEKLY" sets change.
                if (!string.IsNullOrEmpty(LastIcalText))
                {
                    MatchCollection rule = Regex.Matches(text, @"RRULE.*");
                    MatchCollection lastRule = Regex.Matches(LastIcalText, @"RRULE.*");

                    MatchCollection start = Regex.Matches(text, @"DTSTART.*");
                    MatchCollection lastStart = Regex.Matches(LastIcalText, @"DTSTART.*");


                    if (rule.Count != lastRule.Count || start.Count != lastStart.Count)
                    {
                        change = true;
                    }
                    else
                    {
                        foreach (Match m in lastRule)
                        {
                            if (!text.Contains(m.Value))
                            {
                                change = true;
                                break;
                            }

                        }
                        if (!change)
                        {
                            foreach (Match m in lastStart)
                            {
                                if (!text.Contains(m.Value))
                                {
                                    change = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no previous text to compare, the recurrence counts as changed.
                    change = true;
                }

                if (change)
                {
                    // A changed series reloads the booking and work-time lists, reruns the skill
                    // selection and marks the dates as changed.
                    bookingViewModel.UpdateBookingAndWorkTimeLists();
                    bookingViewModel.SkillSelectionChangedCommand.Execute();
                    bookingViewModel.CurrentBookingVM.IsDatesChanges = true;
                }

                // Date property notifications are raised whether or not the series changed.
                bookingViewModel.CallDatesPropertyChanged();
            }
        }

        /// <summary>
        /// Exports only the current booking of the stored model, wrapped in a one-item list,
        /// through the custom exporter into a string.
        /// </summary>
        public static string GetICallText()
        {
            if (bookingViewModel == null)
            {
                return null;
            }

            StringBuilder textBuilder = new StringBuilder();
            List<CustomBooking> list = new List<CustomBooking>();
            list.Add(bookingViewModel.CurrentBookingVM);
            using (TextWriter textWriter = new StringWriter(textBuilder))
            {
                new CutstomAppointmentCalendarExporter().Export(list.OfType<Appointment>(), textWriter);
            }
            return textBuilder.ToString();
        }
    }
}
