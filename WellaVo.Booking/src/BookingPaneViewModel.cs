/*
 * Backs the booking pane of a scheduling screen. LoadData reads status categories, the work-day
 * hours setting, skills and bookings with their attendees from the database context.
 * FillAppointmentFromDatabaseObject then turns each booking into a CustomBooking for the bound
 * RadScheduleView. The add, edit, delete, week-view, today and refresh commands go to
 * RadScheduleView commands, a prompt dialog or a reload. SaveBooking writes a dialog's booking
 * while holding a lock row in the Setup table, then sends offers or change notifications. Removing
 * items from CustomAppointments deletes the matching bookings and skill links from the database,
 * and ScheduleView must be assigned before the title, add, edit or delete members are used.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Actions;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Booking = WellaVo.Data.Models.Booking;
using Occurrence = Telerik.Windows.Controls.ScheduleView.Occurrence;
using Category = Telerik.Windows.Controls.Category;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using System.Collections.Specialized;
using WellaVo.Data.Enums;
using WPFLocalizeExtension.Extensions;
using System.Data.Entity;
using Telerik.Windows.Controls.Calendar;
using System.Windows.Controls;
using System.Linq.Expressions;
using WellaVo.Infrastructure.MessageService;

namespace WellaVo.Booking
{
    /// <summary>
    /// Exported through MEF with a shared creation policy, so every import from the same container
    /// receives this one instance and its collections.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class BookingPaneViewModel : PaneViewModelBase
    {
        #region Fields
        /// <summary>
        /// Raw booking entities from the last load; CustomAppointments holds the view-facing
        /// wrappers built from them.
        /// </summary>
        private ObservableCollection<Data.Models.Booking> appointments;
        private DisplayMode displayMode;
        private DateTime displayDate;
        private DateTime currentDate;
        /// <summary>
        /// Drives whether the edit and delete commands can execute, so its setter re-raises their
        /// CanExecuteChanged.
        /// </summary>
        private CustomBooking selectedAppointment;
        private int activeViewDefinitionIndex;
        /// <summary>
        /// Written by OnClosed while the cancel prompt is open and read, then cleared, by
        /// OnDeleteCommand right after the prompt returns.
        /// </summary>
        private string confirmResult;
        private SearchAddressProviderBase searchAddressProviderBase;
        private RadScheduleView scheduleView;
        /// <summary>
        /// The Setup row whose Value SetAppointmentWorkHours splits on ';' into a start hour and an
        /// end hour.
        /// </summary>
        private Setup workDayHours;
        private ObservableCollection<CustomBooking> customAppointments;
        private ObservableCollection<ResourceType> skills;
        private ObservableCollection<Category> categories;
        private EventHandler eventHandler;
        private DelegateCommand setWeekViewCommand;
        private DelegateCommand setTodayCommand;
        private bool intitilizeCompanyCombobox = false;
        private bool intitilizeEmployeeCombobox = false;
        #endregion
        public BookingPaneViewModel()
        {
            // The commands are created before CurrentDate and ActiveViewDefinitionIndex are set,
            // because the ActiveViewDefinitionIndex setter calls
            // SetWeekViewCommand.RaiseCanExecuteChanged and would fail on a null command.
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => { return SelectedAppointment != null; });
            // Delete is enabled only for a selected booking that is not already cancelled;
            // OnDeleteCommand checks the cancel flag again against the database.
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => { return SelectedAppointment != null && SelectedAppointment.Booking.IsCancel == false; });
            SetWeekViewCommand = new DelegateCommand(SetWeekViewCommandExecuted, SetWeekViewCommandCanExecute);
            SetTodayCommand = new DelegateCommand(OnSetTodayCommand);
            RefreshCommand = new DelegateCommand(OnRefreshCommandExecute);
            CurrentDate = DateTime.Today;
            CustomAppointments = new ObservableCollection<CustomBooking>();
            // The handler is attached here so that removals from this collection delete data;
            // replacing the collection through the setter would leave the new instance without it.
            CustomAppointments.CollectionChanged += CustomAppointments_CollectionChanged;
            // Starts on view definition 2; index 1 is the one the week-view command selects.
            this.ActiveViewDefinitionIndex = 2;
            this.Resurces = new ObservableCollection<ResourceType>();
        }

        #region ViewDefinitions
        /// <summary>
        /// Index into the schedule view's definitions; changing it re-evaluates the week-view
        /// command and announces a new title.
        /// </summary>
        public int ActiveViewDefinitionIndex
        {
            get { return activeViewDefinitionIndex; }
            set
            {
                if (activeViewDefinitionIndex == value)
                {
                    return;
                }

                this.SetProperty(ref activeViewDefinitionIndex, value);

                this.SetWeekViewCommand.RaiseCanExecuteChanged();
                this.OnPropertyChanged(() => this.ActiveViewDefinitionTitle);
            }
        }
        #endregion
        public SearchAddressProviderBase SearchAddressProviderBase
        {
            get { return searchAddressProviderBase; }
            set
            {
                if (object.Equals(searchAddressProviderBase, value))
                {
                    return;
                }
                searchAddressProviderBase = value;
                OnPropertyChanged("SearchAddressProviderBase");
            }
        }
        #region ScheduleView
        public RadScheduleView ScheduleView
        {
            get { return scheduleView; }
            set
            {
                if (object.Equals(scheduleView, value))
                {
                    return;
                }
                scheduleView = value;
                // The title is read through the schedule view, so a new view means a possibly
                // different title.
                OnPropertyChanged("ActiveViewDefinitionTitle");

                OnPropertyChanged("ScheduleView");
            }
        }
        #endregion

        public DisplayMode DisplayMode
        {
            get { return displayMode; }
            set
            {
                if (this.displayMode == value)
                {
                    return;
                }
                this.displayMode = value;
                OnPropertyChanged("DisplayMode");

                this.OnPropertyChanged(() => this.DisplayMode);
            }
        }

          

        #region CurrentDate
        /// <summary>
        /// Gets or sets the currently selected date.
        /// </summary>
        public DateTime CurrentDate
        {
            get { return this.currentDate; }
            // Setting a new date also moves DisplayDate to it and switches the calendar to month
            // view; an equal value changes nothing.
            set
            {
                if (this.currentDate.Equals(value))
                {
                    return;
                }
                this.currentDate = value;
                OnPropertyChanged("CurrentDate");

                // Keep the displayed date in line with the selected date.
                this.DisplayDate = value;
                this.DisplayMode = DisplayMode.MonthView;

                this.OnPropertyChanged(() => this.CurrentDate);
            }
        }
        #endregion

        #region DisplayDate
        /// <summary>
        /// Gets or sets the currently displayed date.
        /// </summary>
        public DateTime DisplayDate
        {
            get { return this.displayDate; }
            set
            {
                if (this.displayDate.Equals(value))
                {
                    return;
                }
                this.displayDate = value;
                OnPropertyChanged("DisplayDate");

                this.OnPropertyChanged(() => this.DisplayDate);
            }
        }
        #endregion

        #region Appointments
        public ObservableCollection<Data.Models.Booking> Appointments
        {
            get { return appointments; }
            set
            {
                if (object.Equals(appointments, value))
                {
                    return;
                }
                // LoadData replaces the whole collection; the CustomBooking wrappers are rebuilt
                // separately by FillAppointmentFromDatabaseObject.
                SetProperty(ref appointments, value);
            }
        }
        #endregion

        #region SelectedAppointment
        /// <summary>
        /// Gets or sets the selected appointment.
        /// </summary>
        public CustomBooking SelectedAppointment
        {
            get { return this.selectedAppointment; }
            set
            {
                if (object.Equals(selectedAppointment, value))
                {
                    return;
                }
                // After the new selection is stored, edit and delete re-check their can-execute
                // conditions against it.
                SetProperty(ref selectedAppointment, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();

                this.OnPropertyChanged(() => this.SelectedAppointment);
            }
        }
        #endregion

        public Setup WorkDayHours
        {
            get { return workDayHours; }
            set
            {
                if (object.Equals(workDayHours, value))
                {
                    return;
                }
                this.workDayHours = value;
                OnPropertyChanged("WorkDayHours");
            }
        }

        #region CustomAppointments
        public ObservableCollection<CustomBooking> CustomAppointments
        {
            get { return customAppointments; }
            set
            {
                if (object.Equals(customAppointments, value))
                {
                    return;
                }
                this.customAppointments = value;
                OnPropertyChanged("CustomAppointments");
            }
        }
        #endregion

        /// <summary>
        /// After LoadData this holds one ResourceType named "Skills"; LoadData and ResetViewModel
        /// clear it in place rather than replacing it, so bindings keep the same instance.
        /// </summary>
        public ObservableCollection<ResourceType> Resurces
        {
            get { return skills; }
            set
            {
                if (object.Equals(skills, value))
                {
                    return;
                }
                this.skills = value;
                OnPropertyChanged("Resurces");
            }
        }

        #region Categories
        public ObservableCollection<Category> Categories
        {
            get { return categories; }
            set
            {
                if (object.Equals(categories, value))
                {
                    return;
                }
                this.categories = value;
                OnPropertyChanged("Categories");
            }
        }
        #endregion

        public EventHandler EventHandler
        {
            get { return eventHandler; }
            set
            {
                if (object.Equals(eventHandler, value))
                {
                    return;
                }
                this.eventHandler = value;
                OnPropertyChanged("EventHandler");
            }
        }

        #region SetWeekViewCommand
        public DelegateCommand SetWeekViewCommand
        {
            get { return setWeekViewCommand; }
            set
            {
                if (object.Equals(setWeekViewCommand, value))
                {
                    return;
                }
                this.setWeekViewCommand = value;
                OnPropertyChanged("SetWeekViewCommand");
            }
        }
        #endregion

        #region SetTodayCommand
        public DelegateCommand SetTodayCommand
        {
            get { return setTodayCommand; }
            set
            {
                if (object.Equals(setTodayCommand, value))
                {
                    return;
                }
                this.setTodayCommand = value;
                OnPropertyChanged("SetTodayCommand");
            }
        }
        #endregion

        public bool IntitilizeCompanyCombobox
        {
            get
            {
                return intitilizeCompanyCombobox;
            }
            set
            {
                if (intitilizeCompanyCombobox == value)
                    return;
                this.intitilizeCompanyCombobox = value;

                OnPropertyChanged("IntitilizeCompanyCombobox");
            }
        }

        public bool IntitilizeEmployeeCombobox
        {
            get
            {
                return intitilizeEmployeeCombobox;
            }
            set
            {
                if (intitilizeEmployeeCombobox == value)
                    return;
                this.intitilizeEmployeeCombobox = value;
                OnPropertyChanged("IntitilizeEmployeeCombobox");
            }
        }

        public string ActiveViewDefinitionTitle
        {
            get
            {
                // Reads through ScheduleView, so getting this before ScheduleView is assigned
                // throws a NullReferenceException.
                return this.ScheduleView.ActiveViewDefinition.Title;
            }
        }

        protected override void LoadData(WellaVoDbContext context)
        {
            // Finds the category describing the Booked status, whose Id is the TypeId the custom
            // statuses below are filtered by.
            var bookingType = CategoryEnums.GetCategory(CategoryTypeEnum.CustomStatus, (int)BookingStatusEnum.Booked);
            // Load fills the context's Local cache, which the loop below reads instead of querying
            // again.
            context.CustomStatus.Where(x => x.TypeId == bookingType.Id).Load();
            Categories = new ObservableCollection<Category>();

            // Matched by name ignoring case; when no row exists WorkDayHours becomes null and
            // SetAppointmentWorkHours uses its 8 to 17 defaults.
            WorkDayHours = context.Setup.FirstOrDefault(x => string.Compare("Booking.WorkDayHours", x.Name, true) == 0);

            foreach (CustomStatus status in context.CustomStatus.Local)
            {
                // The category name is the status Id as text; the colour string goes through
                // ColorConverter, so a Colour value it cannot parse makes the whole load fail with
                // an exception.
                var category = new Category
                {
                    CategoryBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(status.Colour)),
                    CategoryName = status.Id.ToString(),
                    DisplayName = status.Name,
                    IsChecked = true
                };
                Categories.Add(category);
            }

            context.Skill.Load();
            // The skill resource type is rebuilt on each load, so the collection is cleared first
            // to avoid a second "Skills" entry.
            Resurces.Clear();
            ResourceType skillsType = new ResourceType("Skills");
            skillsType.DisplayName = "Skills";
            foreach (Skill skill in context.Skill.Local)
            {
                // Each resource is named with the skill Id as text and tied to the "Skills" type
                // name, which must match the ResourceType above.
                var resource = new Resource($"{skill.Id}", "Skills");
                resource.DisplayName = skill.Name;
                skillsType.Resources.Add(resource);
            }

            Resurces.Add(skillsType);

            // eagerly load the attendees with their companies and employees
            context.Booking
                .Include(x => x.Attendees)
                .Include(x => x.Attendees.Select(z => z.Company))
                .Include(x => x.Attendees.Select(y => y.Employee)).Load();

            // The loaded bookings are copied into a new collection and converted to wrappers
            // straight away, so the view never shows a mix of old and new entries.
            this.Appointments = new ObservableCollection<Data.Models.Booking>(context.Booking.Local.ToList());
            this.FillAppointmentFromDatabaseObject();

            // The address search provider is created on the first load only and kept across later
            // loads.
            if (this.SearchAddressProviderBase == null)
            {
                this.InitializeSearchAddress();
            }
        }

        /// <summary>
        /// Moves both ends of the appointment onto the start date's day at whole hours, ignoring
        /// the original times and the original end date.
        /// </summary>
        public void SetAppointmentWorkHours(IAppointment appointment)
        {
            var startDate = appointment.Start;
            var endDate = appointment.End;

            // Defaults used when the setting is missing or does not split into exactly two parts;
            // for example, a Value of "9" gives one part and the range stays 08:00 to 17:00.
            int startHour = 8;
            int endHour = 17;

            if (WorkDayHours != null)
            {
                var hours =  WorkDayHours.Value.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (hours.Length == 2)
                {
                    // int.TryParse writes 0 when it fails, so a Value of "x;18" gives 00:00 to
                    // 18:00, while "9;18" gives 09:00 to 18:00.
                    int.TryParse(hours[0], out startHour);
                    int.TryParse(hours[1], out endHour);
                }
            }

            // Hours must lie in 0 to 23, or the DateTime constructor throws
            // ArgumentOutOfRangeException.
            appointment.Start = new DateTime(startDate.Year, startDate.Month, startDate.Day, startHour, 0, 0);
            appointment.End = new DateTime(startDate.Year, startDate.Month, startDate.Day, endHour, 0, 0);
        }

        #region CommandCode
        public bool SetWeekViewCommandCanExecute()
        {
            // Index 1 is the week view, so the command is disabled while that view is already
            // active.
            return this.ActiveViewDefinitionIndex != 1;
        }

        [CommandSecurity]
        public void OnSetTodayCommand()
        {
            this.CurrentDate = DateTime.Today;
        }
        #endregion

        public bool SaveBooking(CustomBookingDialogViewModel viewModel)
        {
            // A fresh GUID serves as this call's token in the Setup LockId row, so only this call
            // can release what it takes.
            var id = Guid.NewGuid();
            // Only an existing booking (Id above 0) gets a higher Sequence; a new booking keeps
            // its value.
            if (viewModel.CurrentBooking.Id > 0)
            {
                viewModel.CurrentBooking.Sequence++;
            }

            // The recurrence fields and file content are brought up to date before SaveChanges, so
            // the saved entities carry them.
            viewModel.UpdateReccurenceFields();
            viewModel.CurrentBookingVM.UpdateFileContent();

            bool isCreateOrUpdateOffer;
            var success = true;
            // Read before anything is saved; after the save it decides whether offers go out as
            // new or updated.
            var isNew = viewModel.CurrentBooking.Id == 0;

            List<Offer> offers = null;
            var mails = new List<MailDocumentAndReceiver>();

            // Taken before any save work runs; after the lock is released it decides whether a
            // change notification is sent.
            var isBookingChanged = viewModel.IsBookingChanged();

            try
            {
                //Get the commit lock. If it is 0 qute the save
                viewModel.Context.Database.ExecuteSqlCommand("update Setup set value = {0} where Name = 'LockId' and Value is null", id.ToString());
                // When another token holds the lock, an alert is shown and false is returned; the
                // finally block still runs but leaves the other holder's token in place.
                if (viewModel.Context.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = {0}", id.ToString()).FirstOrDefault() < 1)
                {
                    MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OfferFailed"));
                    return false;
                }

                //Re-Get the commit lock. If it is 0 qute the save
                viewModel.Context.Database.ExecuteSqlCommand("update Setup set value = {0} where Name = 'LockId' and Value is null", id.ToString());

                // The view model's SaveChanges fills the offers and mail list used below, and the
                // context SaveChanges then writes the entities to the database.
                viewModel.SaveChanges(out isCreateOrUpdateOffer, out offers, mails);
                viewModel.Context.SaveChanges();
            }
            catch (Exception ex) 
            {
                success = false;
                // The exception goes on to the caller once the finally block has released the
                // lock, so the sending code below does not run.
                throw;
            }
            finally
            {
                //Release the lock and save the changes
                viewModel.Context.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = {0}", id.ToString());
            }


            var sendOfferAction = new SendOfferAction();
            var currentDb = viewModel.Context.GetDatabaseName();

            // When offers were created or updated they are sent together with the mails; otherwise
            // only an existing booking that changed sends a notification.
            if (isCreateOrUpdateOffer)
            {
                sendOfferAction.SendOffers(offers, viewModel.SelectedCustomers.ToList(), viewModel.SelectedContractorCompanies.ToList(), viewModel.CurrentBooking, mails, isNew);
            }
            else if (viewModel.CurrentBooking.Id > 0 && isBookingChanged) //if the booking is only modified, send notification to backup to refresh the data
            {
                sendOfferAction.SendNotifaication(mails, viewModel.SelectedCustomers.ToList(), viewModel.SelectedContractorCompanies.ToList(), viewModel.CurrentBooking, isNew);
            }

            return success;
        }

        #region CommandCode
        /// <summary>
        /// Copies the scheduling and content fields only; the Id, attendees and cancel state of the
        /// destination stay as they were.
        /// </summary>
        public void CopyAppointment(Data.Models.Booking source, Data.Models.Booking destination)
        {
            destination.EndDate = source.EndDate;            
            destination.Notes = source.Notes;
            destination.MaxCapacity = source.MaxCapacity;            
            destination.StartDate = source.StartDate;
            destination.Title = source.Title;
            destination.TypeId = source.TypeId;
            destination.ICalFileContent = source.ICalFileContent;
        }

        /// <summary>
        /// Removing the wrapper fires the CollectionChanged handler, which deletes the booking from
        /// the database; occurrences not backed by a CustomBooking are ignored.
        /// </summary>
        public void RemoveAppointment(Occurrence occurrence)
        {
            CustomBooking appointment = occurrence.Appointment as CustomBooking;
            if (appointment != null)
            {
                this.CustomAppointments.Remove(appointment);
            }
        }

        public override void ResetViewModel()
        {
            // Appointments stays null until the first load, hence the null check; Categories is
            // created only by LoadData, so a reset before any load throws.
            this.Appointments?.Clear();            
            this.Resurces.Clear();
            this.Categories.Clear();
            // Clear raises a Reset action rather than Remove, so the delete handler leaves the
            // database untouched.
            this.CustomAppointments.Clear();
            this.SelectedAppointment = null;
            this.CurrentDate = DateTime.Today;
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // Opens the schedule view's own create dialog, with ScheduleView as the command
            // target.
            RadScheduleViewCommands.CreateAppointmentWithDialog.Execute(null, this.ScheduleView);
        }

        private void SetWeekViewCommandExecuted()
        {
            this.ActiveViewDefinitionIndex = 1;
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            // A recurring booking opens its parent appointment, so the whole series is edited
            // rather than a single occurrence.
            if (this.SelectedAppointment.RecurrenceRule != null)
            {
                RadScheduleViewCommands.EditParentAppointment.Execute(SelectedAppointment, ScheduleView);
            }
            else
            {
                RadScheduleViewCommands.EditAppointment.Execute(SelectedAppointment, ScheduleView);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            // Uses the schedule view's current selection rather than SelectedAppointment.
            var appointment = ScheduleView.SelectedAppointment as CustomBooking;

            if (appointment == null)
                return;

            using (var db = new WellaVoDbContext())
            {
                // Read again through a separate context so the cancel check sees the stored state;
                // a missing or already cancelled booking ends the command quietly.
                var booking = db.Booking.FirstOrDefault(x => x.Id == appointment.Booking.Id);
                if (booking == null || booking.IsCancel == true)
                    return;

                var window = Application.Current.Windows;
                // The prompt asks for a cancellation reason, is owned by the first open window and
                // starts with an empty answer.
                var dialogParameters = new DialogParameters()
                {
                    Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CancelBooking"),
                    Owner = window[0],
                    Content = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EnterReason"),
                    DefaultPromptResultValue = string.Empty,
                    Theme = StyleManager.ApplicationTheme
                };

                db.GetDatabaseName();

                // The handler is attached only for the duration of this prompt and detached below,
                // so closing later prompts does not write confirmResult.
                dialogParameters.Closed += OnClosed; 

                RadWindow.Prompt(dialogParameters);

                // The code reads confirmResult as soon as Prompt returns, relying on OnClosed
                // having run by then; a confirmed but empty answer is the empty string, not null,
                // so the cancel request is still sent.
                if (confirmResult != null)
                {
                    WebApiClient.Instance.CancelBooking(booking.Id, confirmResult);
                }

                // Cleared so that the next delete starts with no leftover reason.
                confirmResult = null;

                dialogParameters.Closed -= OnClosed;
            }

        }

        /// <summary>
        /// A confirmed dialog stores the entered text; closing or cancelling it stores null, which
        /// stops the cancel request.
        /// </summary>
        private void OnClosed(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                confirmResult = e.PromptResult;
            }
            else
            {
                confirmResult = null;
            }
           
        }

        private void CustomAppointments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions delete data; the Reset raised by Clear in a reload or reset is
            // ignored here.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // remove appointment and booking data from the DB if an appointment in the timeline has been deleted
                using (var db = new WellaVoDbContext())
                {
                    foreach (CustomBooking item in e.OldItems)
                    {
                        this.CustomAppointments.Remove(item);
                        Data.Models.Booking booking = db.Booking.FirstOrDefault(x => x.Id == item.Booking.Id);
                        if (booking != null)
                        {
                            // The booking's skill links are removed before the booking itself, and
                            // both go out in the single SaveChanges call after the loop.
                            var sLink = db.SkillLink.Where(x => x.BookingId == booking.Id).ToList();
                            if (sLink != null && sLink.Count > 0)
                            {
                                db.SkillLink.RemoveRange(sLink);
                            }
                        }
                        if (booking != null)
                            db.Booking.Remove(booking);
                    }
                    db.SaveChanges();
                }
            }
        }

        void OnRefreshCommandExecute()
        {
            // The Id and child times are saved before the reload because the old CustomBooking
            // instances are replaced by new ones.
            var id = this.SelectedAppointment?.Id;
            DateTime? childStartTime = null;
            DateTime? childEndTime = null;
            var showDate = selectedAppointment?.ShowChildDates;
            if (showDate == true)
            {
                childStartTime = selectedAppointment.ChildStartTime;
                childEndTime = selectedAppointment.ChildEndTime;
            }

            this.LoadViewModel();

            // The selection is found again by Id; with no previous selection, id is null, nothing
            // matches and the selection is left alone.
            var app = CustomAppointments.FirstOrDefault(x => id.HasValue && x.Id == id.Value);
            if (app == null)
                return;

            // The child dates are put back only if they were shown before the refresh, since the
            // rebuilt wrapper starts without them.
            if (showDate == true)
            {
                app.ChildStartTime = childStartTime;
                app.ChildEndTime = childEndTime;
                app.ShowChildDates = true;
            }
            this.SelectedAppointment = app;
        }

        #endregion

        #region Private methods
        void FillAppointmentFromDatabaseObject()
        {
            // Clear raises Reset, so rebuilding the list does not delete any bookings from the
            // database.
            this.CustomAppointments.Clear();

            var importer = new CustomAppointmentCalendarImporter();

            foreach (var appointment in this.Appointments)
            {
                // A booking for which CreateFromAppointment returns null gets no wrapper and does
                // not appear in the schedule.
                var customAppointment = CustomBooking.CreateFromAppointment(appointment, Categories, importer);
                if (customAppointment != null)
                {
                    this.CustomAppointments.Add(customAppointment);
                }
            }
        }

        void InitializeSearchAddress()
        {
            // The configured provider name is compared in lower case; an unknown name leaves the
            // provider null, and the conditional call below then skips Initialize.
            switch (MapAction.Provider.ToLower())
            {
                case "google":
                    SearchAddressProviderBase = new GoogleSearchProvider();
                    break;
                case "ptv":
                    SearchAddressProviderBase = new PTVSearchProvider();
                    break;
                default:
                    break;
            }

            SearchAddressProviderBase?.Initialize();
        }
        #endregion
    }
}
