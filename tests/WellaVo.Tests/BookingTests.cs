namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Telerik.Windows.Controls.ScheduleView;
    using WellaVo.Booking;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using Xunit;
    using Booking = WellaVo.Data.Models.Booking;

    public class BookingTests
    {
        /// <summary>
        /// The booking dialog keeps a contractor only when a work time that customers may book
        /// covers the booking and no other booking of theirs overlaps it.
        /// </summary>
        [Fact]
        public void AContractorIsOfferedOnlyInsideABookableWorkTimeWhileFree()
        {
            var booking = new CustomBooking { Start = new DateTime(2026, 3, 2, 9, 0, 0), End = new DateTime(2026, 3, 2, 10, 0, 0) };
            var occurrences = booking.GetOccurrences(booking.Start, booking.End);
            var workTime = new WorkTime { EmployeeId = 7, FromDate = new DateTime(2026, 3, 2, 8, 0, 0), ToDate = new DateTime(2026, 3, 2, 17, 0, 0), BookableFromCustomer = true };
            var workTimes = new List<WorkTime> { workTime };
            var other = new Booking
            {
                Id = 5,
                StartDate = new DateTime(2026, 3, 2, 9, 30, 0),
                EndDate = new DateTime(2026, 3, 2, 10, 30, 0),
                Attendees = new ObservableCollection<BookingAttendee> { new BookingAttendee { EmployeeId = 7 } }
            };

            Assert.True(ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(7, false, booking, new List<Booking>(), workTimes, occurrences));
            Assert.False(ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(7, false, booking, new List<Booking> { other }, workTimes, occurrences));
            Assert.False(ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(8, false, booking, new List<Booking>(), workTimes, occurrences));

            workTime.BookableFromCustomer = false;
            Assert.False(ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(7, false, booking, new List<Booking>(), workTimes, occurrences));
        }

        /// <summary>
        /// A contractor stays available when a bookable work time covers the booking, whatever other
        /// work times they have, and is busy when another booking spans the whole of it.
        /// </summary>
        [Fact]
        public void AContractorIsJudgedByTheWorkTimeThatCoversTheBookingAndByAnyBookingAroundIt()
        {
            var booking = new CustomBooking { Start = new DateTime(2026, 3, 2, 9, 0, 0), End = new DateTime(2026, 3, 2, 10, 0, 0) };
            var occurrences = booking.GetOccurrences(booking.Start, booking.End);
            var workTimes = new List<WorkTime>
            {
                new WorkTime { EmployeeId = 7, FromDate = new DateTime(2026, 3, 2, 8, 0, 0), ToDate = new DateTime(2026, 3, 2, 17, 0, 0), BookableFromCustomer = true },
                new WorkTime { EmployeeId = 7, FromDate = new DateTime(2026, 3, 7, 8, 0, 0), ToDate = new DateTime(2026, 3, 7, 12, 0, 0), HasRecurrence = true }
            };
            var around = new Booking
            {
                Id = 5,
                StartDate = new DateTime(2026, 3, 2, 8, 0, 0),
                EndDate = new DateTime(2026, 3, 2, 11, 0, 0),
                Attendees = new ObservableCollection<BookingAttendee> { new BookingAttendee { EmployeeId = 7 } }
            };

            Assert.True(ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(7, false, booking, new List<Booking>(), workTimes, occurrences));
            Assert.False(ContractorHelper.CheckWorkTimeCompanyEmployIsAvailable(7, false, booking, new List<Booking> { around }, workTimes, occurrences));
        }

        /// <summary>
        /// The booking summary names every customer of a group booking and only the first otherwise.
        /// </summary>
        [Fact]
        public void TheSummaryNamesAllCustomersOnlyForAGroupBooking()
        {
            var booking = new CustomBooking();
            var customers = new ObservableCollection<Company> { new Company { Name = "Alpha" }, new Company { Name = "Beta" } };

            Assert.Equal("Alpha" + Environment.NewLine, Summary.SelectedCustomersName(booking, customers));

            booking.Booking.IsGroupBooking = true;
            Assert.Equal("Alpha, Beta" + Environment.NewLine, Summary.SelectedCustomersName(booking, customers));
        }

        /// <summary>
        /// A booking given a recurrence rule is stored as recurring, and reads back as a series from
        /// its iCal text (a series is not locked once its first occurrence is past).
        /// </summary>
        [Fact]
        public void ARecurringBookingIsSavedAndReadBackAsRecurring()
        {
            var category = new Telerik.Windows.Controls.Category { CategoryName = "4" };
            var booking = new CustomBooking { Start = new DateTime(2026, 3, 2, 9, 0, 0), End = new DateTime(2026, 3, 2, 10, 0, 0), Subject = "Course", Category = category };
            booking.RecurrenceRule = new RecurrenceRule(new RecurrencePattern { Frequency = RecurrenceFrequency.Weekly, DaysOfWeekMask = RecurrenceDays.Monday, MaxOccurrences = 4 });

            booking.UpdateFileContent();

            Assert.True(booking.Booking.HasRecurrence);
            var stored = CustomBooking.CreateFromAppointment(booking.Booking, new ObservableCollection<Telerik.Windows.Controls.Category> { category }, new CustomAppointmentCalendarImporter());
            Assert.True(stored.HasReccurence);

            booking.RecurrenceRule = null;
            booking.UpdateFileContent();
            Assert.False(booking.Booking.HasRecurrence);
        }

        /// <summary>
        /// A stored booking without a category is left out of the calendar instead of failing
        /// the whole load.
        /// </summary>
        [Fact]
        public void ABookingWithoutACategoryIsLeftOutWhenRead()
        {
            var booking = new CustomBooking { Start = new DateTime(2026, 3, 2, 9, 0, 0), End = new DateTime(2026, 3, 2, 10, 0, 0), Subject = "Course" };
            booking.UpdateFileContent();

            var categories = new ObservableCollection<Telerik.Windows.Controls.Category> { new Telerik.Windows.Controls.Category { CategoryName = "4" } };
            Assert.Null(CustomBooking.CreateFromAppointment(booking.Booking, categories, new CustomAppointmentCalendarImporter()));
        }
    }
}
