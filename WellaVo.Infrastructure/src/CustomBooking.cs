/*
 * Extends the Telerik Appointment with a data-model Booking and with UI-facing fields: companies,
 * employees, capacity, child dates, organizer and display names. Each setter skips unchanged
 * values and raises property-change notifications. CreateFromAppointment builds an instance from a
 * stored Booking by running its ICalFileContent through CustomAppointmentCalendarImporter.
 * UpdateFileContent goes the other way: it exports the instance with
 * CutstomAppointmentCalendarExporter and writes the text back into Booking.ICalFileContent. Copy
 * and CopyFrom hand over the same Booking reference, so copies share and edit one Booking object.
 */
namespace WellaVo.Infrastructure
{
    using WellaVo.Data.Models;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.ScheduleView;
    using Category = Telerik.Windows.Controls.Category;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;

    public class CustomBooking : Appointment, IChildDate
    {
        private readonly DateTime minDate = new DateTime(1000, 1, 1, 1, 0, 0);
        private bool hasReccurence;
        private bool showChildDates;
        private DateTime dateCreate;
        private bool isInExporter;
        private bool useCompanyApproach;
        private Dictionary<int, string> selectedCompanies;
        private Dictionary<int, string> selectedLecturerCompanies = new Dictionary<int, string>();

        private Dictionary<int, string> selectedEmployees = new Dictionary<int, string>();
        private int? maxCapacity;
        private int? minCapacity;
        private Booking booking;
        private DateTime? childStartTime;
        private DateTime? childEndTime;
        private bool isDatesChanges;
        private string organizerName;
        private string organizerEmail;
        private string companiesName;
        private string mainCompanyName;
        private string lecturerCompaniesName;
        private string employeesName;

        /// <summary>
        /// Starts with a fresh Booking whose capacities are both 1, with an empty attendee list and
        /// empty company and employee dictionaries. The CustomBooking's own MaxCapacity and
        /// MinCapacity stay null until they are set.
        /// </summary>
        public CustomBooking()
        {
            this.Booking = new Booking();
            this.Booking.MaxCapacity = this.Booking.MinCapacity = 1;
            this.Booking.Attendees = new ObservableCollection<BookingAttendee>();
            this.SelectedCompanies = new Dictionary<int, string>();
            this.SelectedEmployees = new Dictionary<int, string>();
            // Copies the appointment's UniqueId as it stands at construction time into the
            // Booking's Guid.
            this.Booking.Guid = UniqueId;
            this.DateCreate = DateTime.UtcNow;
        }

        public override string Body
        {
            get
            {
                return base.Body;
            }
        }

        public override string Subject
        {
            get
            {
                return base.Subject;
            }
            set
            {
                base.Subject = value;
            }
        }

        /// <summary>
        /// The exporter writes this value to DTSTAMP, and the importer reads it back from there. It
        /// should hold UTC, because the export format appends a literal Z without converting the
        /// time.
        /// </summary>
        public DateTime DateCreate
        {
            get
            {
                return dateCreate;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(dateCreate,value))
                    return;
                dateCreate = value;
                this.OnPropertyChanged("DateCreate");
            }
        }

        /// <summary>
        /// Only the getter is overridden, so assignments such as those in the resize behavior still
        /// go through the base setter.
        /// </summary>
        public override DateTime Start
        {
            get
            {
                return base.Start;
            }
        }

        /// <summary>
        /// UpdateFileContent sets this to true just before the export and back to false after it,
        /// so bindings can tell when the exporter is running.
        /// </summary>
        public bool IsInExporter
        {
            get
            {
                return this.isInExporter;
            }
            set
            {
                if (this.isInExporter == value)
                    return;
                this.isInExporter = value;
                this.OnPropertyChanged("IsInExporter");
            }
        }

        public override DateTime End
        {
            get
            {
                return base.End;
            }
        }

        public bool UseCompanyApproach
        {
            get
            {
                return this.useCompanyApproach;
            }
            set
            {
                if (this.useCompanyApproach == value)
                    return;
                this.useCompanyApproach = value;
                this.OnPropertyChanged("UseCompanyApproach");
            }
        }

        /// <summary>
        /// object.Equals compares dictionary references here. Adding or removing entries in the
        /// current dictionary raises no notification; only assigning a different instance does.
        /// </summary>
        public Dictionary<int, string> SelectedCompanies
        {
            get
            {
                return this.selectedCompanies;
            }
            set
            {
                if (object.Equals(this.selectedCompanies, value))
                    return;
                this.selectedCompanies = value;
                this.OnPropertyChanged("SelectedCompanies");
            }
        }

        public Dictionary<int, string> SelectedLecturerCompanies
        {
            get
            {
                return this.selectedLecturerCompanies;
            }
            set
            {
                if (object.Equals(this.selectedLecturerCompanies, value))
                    return;
                this.selectedLecturerCompanies = value;
                this.OnPropertyChanged("SelectedLecturerCompanies");
            }
        }

        public Dictionary<int, string> SelectedEmployees
        {
            get
            {
                return this.selectedEmployees;
            }
            set
            {
                if (object.Equals(this.selectedEmployees, value))
                    return;
                this.selectedEmployees = value;
                this.OnPropertyChanged("SelectedEmployees");
            }
        }

        /// <summary>
        /// The nullable values are compared by value: null equals null, and 5 equals 5.
        /// CreateFromAppointment copies this from Booking.MaxCapacity.
        /// </summary>
        public int? MaxCapacity
        {
            get
            {
                return this.maxCapacity;
            }
            set
            {
                if (object.Equals(this.maxCapacity, value))
                    return;
                this.maxCapacity = value;
                this.OnPropertyChanged("MaxCapacity");
            }
        }

        public int? MinCapacity
        {
            get
            {
                return this.minCapacity;
            }
            set
            {
                if (object.Equals(this.minCapacity, value))
                    return;
                this.minCapacity = value;
                this.OnPropertyChanged("MinCapacity");
            }
        }

        /// <summary>
        /// Also raises CompanyAttendees, EmployeeAttendees and Id, because those getters read from
        /// the Booking and would otherwise show the old object's data.
        /// </summary>
        public Booking Booking
        {
            get
            {
                return this.booking;
            }
            set
            {
                if (object.Equals(this.booking, value))
                    return;

                this.booking = value;
                this.OnPropertyChanged("CompanyAttendees");
                this.OnPropertyChanged("EmployeeAttendees");
                this.OnPropertyChanged("Id");


                this.OnPropertyChanged("Booking");
            }
        }

        /// <summary>
        /// Raises HasChildDates as well, since that value depends on both child times.
        /// </summary>
        public DateTime? ChildStartTime
        {
            get
            {
                return this.childStartTime;
            }
            set
            {
                if (EqualityComparer<DateTime?>.Default.Equals(this.childStartTime, value))
                    return;
                this.childStartTime = value;
                this.OnPropertyChanged("HasChildDates");
                this.OnPropertyChanged("ChildStartTime");
            }
        }

        /// <summary>
        /// Mirrors ChildStartTime and also raises HasChildDates.
        /// </summary>
        public DateTime? ChildEndTime
        {
            get
            {
                return this.childEndTime;
            }
            set
            {
                if (EqualityComparer<DateTime?>.Default.Equals(this.childEndTime, value))
                    return;
                this.childEndTime = value;
                this.OnPropertyChanged("HasChildDates");
                this.OnPropertyChanged("ChildEndTime");
            }
        }

        public bool IsDatesChanges
        {
            get
            {
                return this.isDatesChanges;
            }
            set
            {
                if (this.isDatesChanges == value)
                    return;
                this.isDatesChanges = value;
                this.OnPropertyChanged("IsDatesChanges");
            }
        }

        public string OrganizerName
        {
            get
            {
                return this.organizerName;
            }
            set
            {
                if (string.Equals(this.organizerName, value, StringComparison.Ordinal))
                    return;
                this.organizerName = value;
                this.OnPropertyChanged("OrganizerName");
            }
        }

        public string OrganizerEmail
        {
            get
            {
                return this.organizerEmail;
            }
            set
            {
                if (string.Equals(this.organizerEmail, value, StringComparison.Ordinal))
                    return;
                this.organizerEmail = value;
                this.OnPropertyChanged("OrganizerEmail");
            }
        }

        /// <summary>
        /// Turning this off clears both child times, and each of them raises HasChildDates. Turning
        /// it on leaves the child times as they are. The ShowChildDates notification is raised
        /// twice, once by name and once through the expression overload.
        /// </summary>
        public bool ShowChildDates
        {
            get
            {
                return this.showChildDates;
            }
            set
            {
                if (this.showChildDates == value)
                    return;
                this.showChildDates = value;
                this.OnPropertyChanged("ShowChildDates");
                if (!value)
                {
                    this.ChildStartTime = new DateTime?();
                    this.ChildEndTime = new DateTime?();
                }
                this.OnPropertyChanged<bool>((System.Linq.Expressions.Expression<System.Func<bool>>)(() => this.ShowChildDates));
            }
        }

        /// <summary>
        /// True only when both child times are set; one of them alone gives false.
        /// </summary>
        public bool HasChildDates
        {
            get
            {
                return this.ChildEndTime.HasValue && this.ChildStartTime.HasValue;
            }
        }

        /// <summary>
        /// Builds a new collection on every read, holding only attendees with a CompanyId. Adding
        /// to or removing from the returned collection does not change Booking.Attendees.
        /// </summary>
        public ObservableCollection<BookingAttendee> CompanyAttendees
        {
            get
            {
                return new ObservableCollection<BookingAttendee>(this.Booking.Attendees.Where<BookingAttendee>((Func<BookingAttendee, bool>)(x => x.CompanyId.HasValue)));
            }
        }

        /// <summary>
        /// Like CompanyAttendees, this is a fresh snapshot on each read, filtered to attendees with
        /// an EmployeeId.
        /// </summary>
        public ObservableCollection<BookingAttendee> EmployeeAttendees
        {
            get
            {
                return new ObservableCollection<BookingAttendee>(this.Booking.Attendees.Where< BookingAttendee>(x => x.EmployeeId.HasValue));
            }
        }

        public override ICategory Category
        {
            get
            {
                return base.Category;
            }
            set
            {
                base.Category = value;
            }
        }

        /// <summary>
        /// Keeps Booking.HasRecurrence in step, so the persisted Booking carries the flag without a
        /// separate save step.
        /// </summary>
        public bool HasReccurence
        {
            get
            {
                return this.hasReccurence;
            }
            set
            {
                if (this.hasReccurence == value)
                    return;
                this.hasReccurence = value;
                this.OnPropertyChanged("HasReccurence");
                this.Booking.HasRecurrence = value;
                this.OnPropertyChanged<bool>((System.Linq.Expressions.Expression<System.Func<bool>>)(() => this.HasReccurence));
            }
        }

        /// <summary>
        /// Any non-null rule sets HasReccurence to true, and null sets it to false; through that
        /// setter the value also reaches Booking.HasRecurrence.
        /// </summary>
        public override IRecurrenceRule RecurrenceRule
        {
            get
            {
                return base.RecurrenceRule;
            }
            set
            {
                base.RecurrenceRule = value;
                this.HasReccurence = value != null;
            }
        }

        public string CompaniesName
        {
            get
            {
                return this.companiesName;
            }
            set
            {
                if (string.Equals(this.companiesName, value, StringComparison.Ordinal))
                    return;
                this.companiesName = value;
                this.OnPropertyChanged("CompaniesName");
            }
        }


        public string MainCompanyName
        {
            get
            {
                return this.mainCompanyName;
            }
            set
            {
                if (string.Equals(this.mainCompanyName, value, StringComparison.Ordinal))
                    return;
                this.mainCompanyName = value;
                this.OnPropertyChanged("MainCompanyName");
            }
        }


        public string LecturerCompaniesName
        {
            get
            {
                return this.lecturerCompaniesName;
            }
            set
            {
                if (string.Equals(this.lecturerCompaniesName, value, StringComparison.Ordinal))
                    return;
                this.lecturerCompaniesName = value;
                this.OnPropertyChanged("LecturerCompaniesName");
            }
        }

        public string EmployeesName
        {
            get
            {
                return this.employeesName;
            }
            set
            {
                if (string.Equals(this.employeesName, value, StringComparison.Ordinal))
                    return;
                this.employeesName = value;
                this.OnPropertyChanged("EmployeesName");
            }
        }

        /// <summary>
        /// Null when no Booking is attached; otherwise it is the Booking's Id.
        /// </summary>
        public int? Id
        {
            get
            {
                return booking?.Id;
            }
        }

        /// <summary>
        /// Returns null in four cases: the import yields nothing, the first item is not a
        /// CustomBooking, it has no category, or its category name matches nothing in categories.
        /// On success the imported object takes the stored Booking and MaxCapacity. Booking.Guid
        /// overrides the imported UID when it is not null. The category brush comes from the
        /// matching entry in categories.
        /// </summary>
        public static CustomBooking CreateFromAppointment(Booking appointment, ObservableCollection<Category> categories, CustomAppointmentCalendarImporter importer)
        {
            // A null ICalFileContent is read as empty text instead of failing. Only the first
            // imported appointment is used.
            CustomBooking customAppointment = importer.Import(new StringReader(appointment.ICalFileContent ?? string.Empty)).FirstOrDefault<IAppointment>() as CustomBooking;

            if (customAppointment != null)
            {
                customAppointment.Booking = appointment;
                customAppointment.MaxCapacity = appointment.MaxCapacity;
                if (appointment.Guid != null)
                {
                    customAppointment.UniqueId = appointment.Guid;
                }
                if (customAppointment.Category == null)
                    return (CustomBooking)null;
                // The match ignores case, so an imported "meeting" finds a category named
                // "Meeting".
                Category category = categories.FirstOrDefault<Category>((Func<Category, bool>)(x => string.Compare(x.CategoryName, customAppointment.Category.CategoryName, true) == 0));
                if (category == null)
                    return (CustomBooking)null;
                ((Category)customAppointment.Category).CategoryBrush = category.CategoryBrush;
                return customAppointment;
            }
            else
                return (CustomBooking)null;
        }

        /// <summary>
        /// Serializes only this appointment into an iCalendar string, after copying
        /// Booking.AddressText into Location so the address is exported. If the stored content is
        /// empty or whitespace, the new text is stored and the method returns before HasRecurrence
        /// is synced. Otherwise the text is replaced only when it differs, and then the recurrence
        /// flag is copied to the Booking.
        /// </summary>
        public void UpdateFileContent()
        {
            StringBuilder stringBuilder = new StringBuilder();
            List<CustomBooking> customBookingList = new List<CustomBooking>();
            this.Location = this.Booking.AddressText;
            this.IsInExporter = true;
            customBookingList.Add(this);
            using (TextWriter writer = (TextWriter)new StringWriter(stringBuilder))
                new CutstomAppointmentCalendarExporter().Export((IEnumerable<IAppointment>)customBookingList.OfType<Appointment>(), writer);
            this.IsInExporter = false;
            if (string.IsNullOrWhiteSpace(this.Booking.ICalFileContent))
            {
                this.Booking.ICalFileContent = stringBuilder.ToString();
                return;
            }
            if (string.Compare(stringBuilder.ToString(), this.Booking.ICalFileContent) != 0)
                this.Booking.ICalFileContent = stringBuilder.ToString();
            this.Booking.HasRecurrence = this.HasReccurence;
        }

        /// <summary>
        /// The copy gets the same Booking reference through CopyFrom, not a cloned Booking.
        /// </summary>
        public override IAppointment Copy()
        {
            CustomBooking customBooking = new CustomBooking();
            customBooking.CopyFrom((IAppointment)this);
            return (IAppointment)customBooking;
        }

        /// <summary>
        /// The Booking is taken over before the base fields are copied. When other is not a
        /// CustomBooking, this instance keeps its current Booking.
        /// </summary>
        public override void CopyFrom(IAppointment other)
        {
            CustomBooking customBooking = other as CustomBooking;
            if (customBooking != null)
                this.Booking = customBooking.Booking;
            base.CopyFrom(other);
        }
    }
}
