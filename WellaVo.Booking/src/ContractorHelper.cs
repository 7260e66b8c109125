/*
 * Decides whether a company or employee can take every occurrence of a booking. It first narrows
 * the given work times and bookings to that contractor, leaving out the booking being edited,
 * matched by Id. For each occurrence, a bookable work time must cover it: a plain one by its date
 * range, or a recurring one through an occurrence imported from its iCal text. No other booking of
 * the contractor may overlap it. The first occurrence that fails returns false; true means all
 * passed, including the case of no occurrences once some work time exists.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telerik.Windows.Controls.ScheduleView;
using Telerik.Windows.Controls.ScheduleView.ICalendar;

namespace WellaVo.Booking
{
    public static class ContractorHelper
    {

        public static bool CheckWorkTimeCompanyEmployIsAvailable(int contractorId, bool isCompany, CustomBooking booking, List<Data.Models.Booking> filteredBookings, List<Data.Models.WorkTime> filteredWorkTimes, IList<Occurrence> occurrences)
        {
            WorkTimeAppointmentCalendarImporter icalImporter = new WorkTimeAppointmentCalendarImporter();
            List<Data.Models.WorkTime> wts;
            List<Data.Models.Booking> books;
            // isCompany picks whether contractorId is compared with CompanyId or EmployeeId, on
            // work times and on attendees alike.
            if (isCompany)
            {
                //vzem CompanyIsAvailable
                wts = filteredWorkTimes.Where(x => x.CompanyId == contractorId).ToList();
                books = filteredBookings
                    .Where(x => x.Id != booking.Id && x.Attendees.Any(z => z.CompanyId == contractorId))
                    .ToList();
            }
            else
            {
                //vzem workTimetata za employ  // proverka za workTimeta i dali e zaetInterval-Booking
                wts = filteredWorkTimes.Where(x => x.EmployeeId == contractorId).ToList();
                  books = filteredBookings
                    .Where(x => x.Id != booking.Id && x.Attendees.Any(z => z.EmployeeId == contractorId))
                    .ToList();
            }



            // A contractor with no work time at all can never be booked.
            if (wts == null || wts.Count == 0)
            {
                return false;
            }
            List<WorkTime> interWorkTimes = null;
            List<Data.Models.Booking> interBooks = null;

            foreach (var bookingVM in occurrences)// CheckCompanyWorkTime &&CheckEmploeeWork
            {
                // Candidates either span the whole occurrence by FromDate and ToDate or are
                // recurring; recurring ones are checked against their own series below, since
                // their stored range alone is not used.
                interWorkTimes = wts
                    .Where(x => (x.FromDate <= bookingVM.Start && x.ToDate >= bookingVM.End) || x.HasRecurrence)
                    .ToList();
                if (interWorkTimes == null || interWorkTimes.Count == 0)
                {
                    return false;
                }
                else
                {
                    bool covered = false;
                    foreach (var wt in interWorkTimes)
                    {
                        // Non-bookable work times are skipped; another one may still cover the
                        // occurrence.
                        if (!wt.BookableFromCustomer)
                        {
                            continue;
                        }

                        // For a recurring work time only the first imported appointment is used.
                        // The search window is widened by one day on each side, but only a
                        // returned occurrence that fully contains the booking occurrence counts.
                        // If the import yields nothing, this work time does not cover it.
                        if (wt.HasRecurrence)
                        {
                            var res = icalImporter.Import(new StringReader(wt.ICalFileContent)).ToList();

                            if (res != null && res.Count != 0)
                            {
                                List<Occurrence> valids = res[0].GetOccurrences(bookingVM.Start.AddDays(-1), bookingVM.End.AddDays(1)).ToList();

                                if (valids != null && valids.Count != 0)
                                {
                                    if (valids.Any(x => x.Start <= bookingVM.Start && x.End >= bookingVM.End))
                                    {
                                        covered = true;
                                        break;
                                    }
                                }
                                continue;
                            }

                        }
                        else
                        {
                            covered = true;
                            break;
                        }
                    }
                    if (!covered)
                    {
                        return false;
                    }
                    // проверка за Booking-VM дали се сече с позволения интервал
                    interBooks = books.Where(x => (x.StartDate <= bookingVM.End && x.EndDate >= bookingVM.Start) ||
                    x.HasRecurrence).ToList();

                    if (interBooks != null && interBooks.Count != 0)
                    {
                        // Any non-recurring booking in the list passed the overlap test, so a
                        // single one blocks the occurrence.
                        if (interBooks.Any(x => x.HasRecurrence == false))
                        {
                            return false;
                        }
                        else
                        {
                            foreach (var book in interBooks.Where(x => x.HasRecurrence))
                            {
                                // A recurring booking blocks only if its first imported series has
                                // an occurrence between the booking occurrence's Start and End.
                                var res = icalImporter.Import(new StringReader(book.ICalFileContent)).ToList();
                                if (res != null && res.Count != 0)
                                {
                                    List<Occurrence> valids = res[0].GetOccurrences(bookingVM.Start, bookingVM.End).ToList();

                                    if (valids != null && valids.Count > 0)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                }


            }



            return true;
        }
    }
}
