/*
 * Backs the edit form for a care-giver company, adding to the shared company form a work-time
 * schedule, a list of services derived from the company's skills, and a current approach record.
 * InitModel has to run before anything else: it loads the approach, work times, services and VAT
 * rates into the shared DbContext, and the commands that follow change entities tracked by that
 * context. Work times are stored as iCalendar text and imported into schedule appointments. A
 * collection-change handler copies appointments the schedule adds or removes back onto the tracked
 * WorkTime set. The skill commands keep the service list in step, and SaveChanges creates missing
 * service links and price-list lines before the base save.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Validation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Calendar;
using Telerik.Windows.Controls.ScheduleView;
using System.IO;
using System.Linq.Expressions;
using System.Linq;
using Telerik.Windows.Controls.Input;
using System.Windows.Input;
using System.Windows.Media;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Category = Telerik.Windows.Controls.Category;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using ResourceLoad = WellaVo.Infrastructure.ResourceLoader;
using Telerik.Windows.Controls.ScheduleView.ICalendar;

namespace WellaVo.MasterData
{
    /// <summary>
    /// The NonShared creation policy makes MEF build a new instance for each import, so each open
    /// form holds its own copy of this state.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CareGiverFormViewModel : CompanyExtendedFormViewModelBase
    {
        /// <summary>
        /// Starts as an empty collection so bindings see a list before InitModel replaces it with
        /// the services loaded for the company.
        /// </summary>
        private ObservableCollection<ServiceForCompany> _servicesForCompany = new ObservableCollection<ServiceForCompany>();
        /// <summary>
        /// True only while an approach record exists for the company;
        /// DisplayCompanyApproachHistoryCommand reads it in its CanExecute.
        /// </summary>
        private bool enableCompanyApproachHistory;
        private DateTime currentDate;
        /// <summary>
        /// Index of the schedule view definition: InitWorkTime sets 2 and the week-view command
        /// sets 1.
        /// </summary>
        private int activeViewDefinitionIndex;
        protected ServiceForCompany selectedService;
        private DelegateCommand setTodayCommand;
        private DelegateCommand setWeekViewCommand;
        private WorkTimeAppointment currentWorkTime;
        /// <summary>
        /// Schedule appointments built from the WorkTime entities, each holding a reference back to
        /// the WorkTime it came from.
        /// </summary>
        private ObservableCollection<WorkTimeAppointment> workTimeAppointment;
        /// <summary>
        /// After InitWorkTime this is DbContext.WorkTime.Local, so adding or removing items here
        /// adds or deletes entities in the context.
        /// </summary>
        private ObservableCollection<WorkTime> workTime;
        /// <summary>
        /// Schedule categories built from CustomStatus rows of the work category type.
        /// </summary>
        private ObservableCollection<Category> categories;
        private ObservableCollection<VatRate> vatRates;
        private DateTime displayDate;
        private DisplayMode displayMode;
        private DelegateCommand _updateServiceCommand;
        private DelegateCommand _addServiceCommand;
        private DelegateCommand _deleteServiceCommand;
        private CompanyApproach companyApproach;
        private ICommand editCompanyApproachCommand;
        private ICommand displayCompanyApproachHistoryCommand;

        /// <summary>
        /// Only wires up commands; nothing is loaded until InitModel. Updating or deleting a
        /// service is enabled only when a service is selected and its CanEdit is 1, which rules out
        /// the skill-derived rows that AddServicesForCompanyBy creates with CanEdit 0. The history
        /// command follows EnableCompanyApproachHistory.
        /// </summary>
        public CareGiverFormViewModel()
        {
            this.SetTodayCommand = new DelegateCommand(this.SetTodayCommandExecuted);
            this.SetWeekViewCommand = new DelegateCommand(this.SetWeekViewCommandExecuted, this.SetWeekViewCommandCanExecute);
            this.AddServiceCommand = new DelegateCommand(this.OnAddServiceCommand);
            this.UpdateServiceCommand = new DelegateCommand(this.OnUpdateServiceCommand, () => SelectedService?.CanEdit == 1 ? true : false);
            this.DeleteServiceCommand = new DelegateCommand(this.OnDeleteServiceCommand, () => SelectedService?.CanEdit == 1 ? true : false);
            this.EditCompanyApproachCommand = new DelegateCommand(this.OnEditCompanyApproachCommand);
            this.DisplayCompanyApproachHistoryCommand = new DelegateCommand(this.OnDisplayCompanyApproachHistoryCommand, () => EnableCompanyApproachHistory);
        }

        #region Schedule

        /// <summary>
        /// This setter, like the other command and collection setters below, raises PropertyChanged
        /// only when a different value is assigned.
        /// </summary>
        public DelegateCommand SetTodayCommand
        {
            get
            {
                return this.setTodayCommand;
            }
            set
            {
                if (object.Equals(this.setTodayCommand, value))
                {
                    return;
                }
                this.setTodayCommand = value;
                this.OnPropertyChanged(() => this.SetTodayCommand);
            }
        }

        public DelegateCommand SetWeekViewCommand
        {
            get
            {
                return this.setWeekViewCommand;
            }
            set
            {
                if (object.Equals(this.setWeekViewCommand, value))
                {
                    return;
                }
                this.setWeekViewCommand = value;
                this.OnPropertyChanged(() => this.SetWeekViewCommand);
            }
        }

        public WorkTimeAppointment CurrentWorkTime
        {
            get
            {
                return this.currentWorkTime;
            }
            set
            {
                if (object.Equals(this.currentWorkTime, value))
                {
                    return;
                }
                this.currentWorkTime = value;
                this.OnPropertyChanged(() => this.CurrentWorkTime);
            }
        }

        public ObservableCollection<WorkTimeAppointment> WorkTimeAppointment
        {
            get
            {
                return this.workTimeAppointment;
            }
            set
            {
                if (object.Equals(this.workTimeAppointment, value))
                {
                    return;
                }
                this.workTimeAppointment = value;
                this.OnPropertyChanged(() => this.WorkTimeAppointment);
            }
        }

        public ObservableCollection<WorkTime> WorkTime
        {
            get
            {
                return this.workTime;
            }
            set
            {
                if (object.Equals(this.workTime, value))
                {
                    return;
                }
                this.workTime = value;
                this.OnPropertyChanged(() => this.WorkTime);
            }
        }

        public ObservableCollection<Category> Categories
        {
            get
            {
                return this.categories;
            }
            set
            {
                if (object.Equals(this.categories, value))
                {
                    return;
                }
                this.categories = value;
                this.OnPropertyChanged(() => this.Categories);
            }
        }

        public ObservableCollection<VatRate> VatRates
        {
            get
            {
                return vatRates;
            }
            set
            {
                if (object.Equals(this.vatRates, value))
                {
                    return;
                }
                this.vatRates = value;
                this.OnPropertyChanged(() => this.VatRates);
            }
        }

        /// <summary>
        /// Setting the date also moves DisplayDate to it and switches the calendar to month view,
        /// so both InitWorkTime and SetTodayCommand reset the visible period.
        /// </summary>
        public DateTime CurrentDate
        {
            get
            {
                return this.currentDate;
            }
            set
            {
                // DateTime equality includes the time of day. Assigning DateTime.Today after
                // DateTime.Now on the same day therefore still counts as a change and refreshes
                // the display.
                if (object.Equals(this.currentDate, value))
                {
                    return;
                }
                this.SetProperty(ref this.currentDate, value, () => this.CurrentDate);
                this.DisplayDate = value;
                this.DisplayMode = DisplayMode.MonthView;
            }
        }

        public int ActiveViewDefinitionIndex
        {
            get
            {
                return this.activeViewDefinitionIndex;
            }
            set
            {
                if (this.activeViewDefinitionIndex == value)
                {
                    return;
                }
                this.SetProperty(ref this.activeViewDefinitionIndex, value, () => this.ActiveViewDefinitionIndex);
                this.OnPropertyChanged(() => this.ActiveViewDefinitionIndex);
                // SetWeekViewCommand is disabled while the index is 1, so its CanExecute has to be
                // checked again whenever the index changes.
                this.SetWeekViewCommand.RaiseCanExecuteChanged();
            }
        }

        public DateTime DisplayDate
        {
            get
            {
                return this.displayDate;
            }
            set
            {
                if (object.Equals(this.displayDate, value))
                {
                    return;
                }
                this.displayDate = value;
                this.OnPropertyChanged(() => this.DisplayDate);
            }
        }

        public DisplayMode DisplayMode
        {
            get
            {
                return this.displayMode;
            }
            set
            {
                if (this.displayMode == value)
                {
                    return;
                }
                this.displayMode = value;
                this.OnPropertyChanged(() => this.DisplayMode);
            }
        }
        #endregion

        /// <summary>
        /// The history command reads this flag in its CanExecute, so the setter raises
        /// CanExecuteChanged after storing the value. The cast succeeds because the constructor
        /// assigns a DelegateCommand.
        /// </summary>
        public bool EnableCompanyApproachHistory
        {
            get => enableCompanyApproachHistory;
            set
            {
                if (enableCompanyApproachHistory == value)
                    return;
                SetProperty(ref enableCompanyApproachHistory, value);
                ((DelegateCommand)DisplayCompanyApproachHistoryCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A new company is flagged as both care giver and supplier. An existing company looks up
        /// its open approach, the CompanyApproach row for the company whose ThruDate is null. If
        /// the company is new or no open row exists, a fresh approach starting now is added to the
        /// context, so after this call CompanyApproach is never null and CheckModel and HasChanges
        /// can use it.
        /// </summary>
        public override void InitModel()
        {
            base.InitModel();
            if (DataAction == DataAction.New)
            {
                EditObject.IsCareGiver = true;
                EditObject.IsSupplier = true;
            }
            else
            {
                // SingleOrDefault throws if the company has more than one approach with a null
                // ThruDate.
                CompanyApproach = DbContext.CompanyApproach.SingleOrDefault(x => x.CompanyId == EditObjectId && x.ThruDate == null);
                // History is enabled only when an existing approach was found; for a new company
                // the flag keeps its default of false.
                EnableCompanyApproachHistory = CompanyApproach != null;
            }
            if (CompanyApproach == null)
            {
                // The new approach is linked by both key and navigation property and starts from
                // the current time.
                CompanyApproach = new CompanyApproach() { CompanyId = EditObject.Id, Company = EditObject, FromDate = DateTime.Now };
                DbContext.CompanyApproach.Add(CompanyApproach);
            }

            // InitWorkTime also resets the view index and current date before it loads the work
            // times.
            this.InitWorkTime();
            this.ServicesForCompany = new ObservableCollection<ServiceForCompany>(ServiceForCompany.GetServices(DbContext, this.Company.Id));
            // Load pulls every VAT rate into the context, so Local can act as an observable list
            // of tracked entities for the bindings.
            this.DbContext.VatRate.Load();
            VatRates = this.DbContext.VatRate.Local;
        }

        /// <summary>
        /// Shows the delete dialog for the selected skill link. Only if the user confirms are the
        /// read-only services derived from that skill dropped, using its SkillId, before the link
        /// is removed from SkillLinks.
        /// </summary>
        protected override void OnDeleteSkillCommand()
        {
            var formController = new FormController<SkillLink, CompanySkillForm>(
                                                this.SelectedSkill,
                                                DataAction.Delete,
                                                this.DbContext,
                                                null);

            if (!formController.ShowDialog())
                return;

            RemoveServicesForCompanyBySkillId(SelectedSkill.SkillId);
            this.SkillLinks.Remove(this.SelectedSkill);
        }

        /// <summary>
        /// The skill id is captured before the dialog, because the dialog edits the same SkillLink
        /// instance. If the user chose a different skill, the services derived from the old skill
        /// are replaced with those of the new one. For example, changing a link from skill 3 to
        /// skill 5 removes the CanEdit 0 rows with SkillId 3 and adds rows for the items linked to
        /// skill 5.
        /// </summary>
        protected override void OnUpdateSkillCommand()
        {
            var oldSkillId = SelectedSkill?.SkillId;

            var formController = new FormController<SkillLink, CompanySkillForm>(
                                                this.SelectedSkill,
                                                DataAction.Modify,
                                                this.DbContext,
                                                null);
            if (!formController.ShowDialog())
                return;

            // A link that had no skill id has no derived services to swap.
            if (!oldSkillId.HasValue)
                return;

            if (this.SelectedSkill.SkillId != oldSkillId.Value)
            {
                RemoveServicesForCompanyBySkillId(oldSkillId.Value);
                AddServicesForCompanyBy(this.SelectedSkill.SkillId);
            }
        }

        /// <summary>
        /// After a confirmed add, SkillLinks is rebuilt from the context's local cache, keeping
        /// only company-level links (ItemId null) for this company. Services are then added for the
        /// skill id the dialog returns in FormReturnValue, which must hold an int or the unboxing
        /// cast throws.
        /// </summary>
        protected override void OnAddSkillCommand()
        {
            var formController = new FormController<SkillLink, CompanySkillForm>(
                                                new SkillLink { Company = this.EditObject, CompanyId = this.EditObject.Id },
                                                DataAction.New,
                                                this.DbContext,
                                                null);
            if (!formController.ShowDialog())
                return;

            this.SkillLinks = new ObservableCollection<SkillLink>(this.DbContext.SkillLink.Local.Where(x => (x.ItemId == null) && (x.CompanyId == this.EditObject.Id)));
            AddServicesForCompanyBy((int)formController.FormReturnValue);
        }

        /// <summary>
        /// Before the base save, each service with CompanyServiceId 0 that has no
        /// CompanyServiceLink for this company and item gets a new link and a new price-list line.
        /// Rows created from skills carry CompanyServiceId -1, so no link is created for them here.
        /// </summary>
        public override void SaveChanges()
        {
            foreach (var serviceForCompany in ServicesForCompany)
            {
                if (serviceForCompany.CompanyServiceId == 0)
                {
                    var companyServiceLink = this.DbContext.CompanyServiceLink.FirstOrDefault(x => (x.CompanyId == this.EditObject.Id) && (x.ItemId == serviceForCompany.ItemId));
                    if (companyServiceLink == null)
                    {
                        var companyLink = new CompanyServiceLink
                        {
                            Company = this.EditObject,
                            CompanyId = this.EditObject.Id,
                            Item = serviceForCompany.Item,
                            ItemId = serviceForCompany.ItemId
                        };

                        this.DbContext.CompanyServiceLink.Add(companyLink);
                        AddPriceListLineNewItem(serviceForCompany.Item);
                    }
                }
            }
            // Runs last so the links and price-list lines added above are already in the context
            // when the base save happens.
            base.SaveChanges();
        }

        /// <summary>
        /// The approach is validated only if the base checks pass, using Entity Framework's entity
        /// validation on the tracked CompanyApproach; a failure of either check returns false.
        /// </summary>
        protected override bool CheckModel()
        {
            var check = base.CheckModel();
            if (check)
            {
                var approach = DbContext.Entry(CompanyApproach).GetValidationResult();
                check = check && approach.IsValid;
            }
            return check;
        }

        /// <summary>
        /// Finds a work time that overlaps the given one and returns the first clash: either a
        /// plain appointment or one occurrence of a recurring one. Returns null when nothing
        /// overlaps. The candidate itself is excluded by reference. A recurring candidate is
        /// expanded from its start to thirty years ahead and each occurrence is tested. A single
        /// candidate is tested against every other appointment, with recurring ones expanded only
        /// within its own start and end.
        /// </summary>
        public IOccurrence CheckAppointmen(WorkTimeAppointment worktime)
        {
            List<WorkTimeAppointment> workTimeAppointment = null;

            if (worktime.RecurrenceRule != null)
            {
                IList<Occurrence> rocurrenceIntervalAppointments =
                    worktime.GetOccurrences(worktime.Start, DateTime.Today.AddYears(30));

                // The window runs from the first occurrence's start to the last occurrence's end,
                // and other recurring appointments are expanded only inside it.
                DateTime startDate = rocurrenceIntervalAppointments[0].Start;
                DateTime endDate = rocurrenceIntervalAppointments[rocurrenceIntervalAppointments.Count - 1].End;

                workTimeAppointment = WorkTimeAppointment.Where(
                                                p => (p.Start >= startDate || p.Start < endDate) &&
                                                (p != worktime)).ToList();

                foreach (var rocurrenceIntervalAppointment in rocurrenceIntervalAppointments)
                {
                    foreach (var woTi in workTimeAppointment)
                    {
                        if (woTi.RecurrenceRule != null)
                        {
                            var woTiIntervalAppointments = woTi.GetOccurrences(startDate, endDate);
                            foreach (var woTiIntervalAppointment in woTiIntervalAppointments)
                            {
                                if (rocurrenceIntervalAppointment.IntersectsWith(woTiIntervalAppointment))
                                {
                                    // Returns the clashing occurrence rather than its recurring
                                    // master, so the caller sees the exact time slot.
                                    return woTiIntervalAppointment;
                                }
                            }
                        }
                        else
                        {
                            if (rocurrenceIntervalAppointment.IntersectsWith(woTi))
                            {
                                return woTi;
                            }
                        }
                    }
                }
            }
            else
            {
                workTimeAppointment = this.WorkTimeAppointment.Where(
                                                p => (p.Start >= worktime.Start || p.Start < worktime.End) &&
                                                 (p != worktime)).ToList();

                foreach (var woTi in workTimeAppointment)
                {
                    if (woTi.RecurrenceRule != null)
                    {
                        // Only occurrences inside the candidate's own start and end are generated,
                        // since nothing outside that range can intersect it.
                        var rocurrenceIntervalAppointments = woTi.GetOccurrences(worktime.Start, worktime.End);
                        foreach (var rocurrenceIntervalAppointment in rocurrenceIntervalAppointments)
                        {
                            if (worktime.IntersectsWith(rocurrenceIntervalAppointment))
                            {
                                return rocurrenceIntervalAppointment;
                            }
                        }
                    }
                    else
                    {
                        if (worktime.IntersectsWith(woTi))
                        {
                            return woTi;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the tracked WorkTime set in step with the schedule. The WorkTime of each added
        /// appointment is tied to this company and added; the WorkTime of each removed appointment
        /// is removed, which marks it for deletion in the context. Other actions, such as Replace
        /// or Reset, are ignored. An added appointment must already carry a WorkTime, or the
        /// assignment throws.
        /// </summary>
        void WorkTimeAppointment_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (WorkTimeAppointment woTi in e.NewItems)
                    {
                        woTi.WorkTime.Company = this.EditObject;
                        woTi.WorkTime.CompanyId = this.EditObject.Id;
                        WorkTime.Add(woTi.WorkTime);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (WorkTimeAppointment woTi in e.OldItems)
                    {
                        this.WorkTime.Remove(woTi.WorkTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// The order of steps matters. WorkTime must already be the context's Local collection when
        /// FillWorkTimeAppointmentCollection reads it. The change handler is attached only after
        /// the fill, so the imported appointments do not add their WorkTime to the set a second
        /// time.
        /// </summary>
        private void InitWorkTime()
        {

            this.ActiveViewDefinitionIndex = 2;
            this.CurrentDate = DateTime.Now;

            this.DbContext.WorkTime.Where(x => x.CompanyId == this.EditObject.Id).Load();
            this.WorkTime = this.DbContext.WorkTime.Local;

            this.WorkTimeAppointment = new ObservableCollection<WorkTimeAppointment>();
            this.FillWorkTimeAppointmentCollection();

            this.WorkTimeAppointment.CollectionChanged += this.WorkTimeAppointment_CollectionChanged;

            // CustomStatus rows whose TypeId matches the work category's id become schedule
            // categories.
            var catType = CategoryEnums.GetCategory(CategoryTypeEnum.WorkCategory, 1);
            this.DbContext.CustomStatus.Where(x => x.TypeId == catType.Id).Load();

            this.Categories = new ObservableCollection<Category>();
            foreach (var cus in this.DbContext.CustomStatus.Local)
            {
                // Each status colour string is parsed by ColorConverter, which throws on a value
                // it cannot parse. CategoryName holds the status id as text, and every category
                // starts checked.
                var category = new Category
                {
                    CategoryBrush = new SolidColorBrush(
                                        (Color)ColorConverter.ConvertFromString(cus.Colour)),
                    CategoryName = cus.Id.ToString(),
                    DisplayName = cus.Name,
                    IsChecked = true
                };
                this.Categories.Add(category);
            }
        }

        /// <summary>
        /// Each WorkTime stores its appointments as iCalendar text, and one import can yield
        /// several appointments. Each appointment gets a reference back to its WorkTime so that
        /// removing it from the schedule can find the entity to delete.
        /// </summary>
        private void FillWorkTimeAppointmentCollection()
        {
            var importer = new WorkTimeAppointmentCalendarImporter();
            foreach (var woTi in this.WorkTime)
            {
                var appointmentToImport = importer.Import(new StringReader(woTi.ICalFileContent));
                foreach (WorkTimeAppointment appointment in appointmentToImport)
                {
                    appointment.WorkTime = woTi;
                    WorkTimeAppointment.Add(appointment);
                }
            }
        }

        #region commands

        private void SetWeekViewCommandExecuted()
        {
            this.ActiveViewDefinitionIndex = 1;
        }

        public void SetTodayCommandExecuted()
        {
            this.CurrentDate = DateTime.Today;
        }

        /// <summary>
        /// Disables the week-view button while view definition 1 is already active.
        /// </summary>
        public bool SetWeekViewCommandCanExecute()
        {
            return this.ActiveViewDefinitionIndex != 1;
        }

        #endregion

        public ObservableCollection<ServiceForCompany> ServicesForCompany
        {
            get => this._servicesForCompany;
            set
            {
                if (object.Equals(this._servicesForCompany, value))
                    return;
                this._servicesForCompany = value;
                this.OnPropertyChanged(() => this.ServicesForCompany);
            }
        }

        public DelegateCommand UpdateServiceCommand
        {
            get => this._updateServiceCommand;
            set
            {
                if (object.Equals(this._updateServiceCommand, value))
                    return;
                this._updateServiceCommand = value;
                this.OnPropertyChanged(() => this.UpdateServiceCommand);
            }
        }

        public DelegateCommand AddServiceCommand
        {
            get => this._addServiceCommand;
            set
            {
                if (object.Equals(this._addServiceCommand, value))
                    return;
                this._addServiceCommand = value;
                this.OnPropertyChanged(() => this.AddServiceCommand);
            }
        }

        public DelegateCommand DeleteServiceCommand
        {
            get => this._deleteServiceCommand;
            set
            {
                if (object.Equals(this._deleteServiceCommand, value))
                    return;
                this._deleteServiceCommand = value;
                this.OnPropertyChanged(() => this.DeleteServiceCommand);
            }
        }

        /// <summary>
        /// Both service edit commands depend on the selection, so their CanExecute is raised again
        /// after each change. The backing fields used here are set in the constructor.
        /// </summary>
        public ServiceForCompany SelectedService
        {
            get => this.selectedService;
            set
            {
                if (object.Equals(this.selectedService, value))
                    return;

                this.SetProperty(ref this.selectedService, value);

                this._deleteServiceCommand.RaiseCanExecuteChanged();
                this._updateServiceCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Opens the service form on the selected item. After confirmation, ValueInjecter copies
        /// the matching properties of the returned ServiceForCompany onto the existing row, so the
        /// row keeps its place and identity in ServicesForCompany. Assigning SelectedService to the
        /// same object afterwards returns early in the setter.
        /// </summary>
        public void OnUpdateServiceCommand()
        {
            var formController = new FormController<Item, CompanyServiceForm>(this.SelectedService.ItemId, DataAction.Modify, DbContext, SelectedService, SelectedService.SkillId);
            var old = this.SelectedService;

            if (!formController.ShowDialog())
                return;

            var newService = formController.FormReturnValue as ServiceForCompany;
            old.InjectFrom(newService);
            SelectedService = old;
        }

        /// <summary>
        /// The form opens with item id 0 and skill 0. The returned row is appended; if its
        /// CompanyServiceId is 0, SaveChanges creates its company link later.
        /// </summary>
        public void OnAddServiceCommand()
        {
            var formController = new FormController<Item, CompanyServiceForm>(0, DataAction.New, DbContext, null, 0);
            
            if (!formController.ShowDialog())
                return;

            var newService = formController.FormReturnValue as ServiceForCompany;
            ServicesForCompany.Add(newService);
        }

        /// <summary>
        /// After a confirmed delete, the row leaves the list. The company's service link, and any
        /// SkillLink tying the item to this company, are removed from the context only if the item
        /// id and company id are both non-zero and a link is found. These removals take effect when
        /// the context is saved.
        /// </summary>
        public void OnDeleteServiceCommand()
        {
            var serviceForCompany = SelectedService;
            var formController = new FormController<Item, CompanyServiceForm>(this.SelectedService.ItemId, DataAction.Delete, DbContext, SelectedService, SelectedService.SkillId);
            if (!formController.ShowDialog())
                return;

            this.ServicesForCompany.Remove(serviceForCompany);
            if ((serviceForCompany.ItemId == 0) || (this.EditObject.Id == 0))
                return;

            // SingleOrDefault throws if the company has two links for the same item.
            var companyServiceLink = this.DbContext.CompanyServiceLink.SingleOrDefault(x => (x.ItemId == serviceForCompany.ItemId) && (x.CompanyId == this.EditObject.Id));
            if (companyServiceLink == null)
                return;

            this.DbContext.CompanyServiceLink.Remove(companyServiceLink);

            var skillLink = this.DbContext.SkillLink.FirstOrDefault(x => (x.ItemId == serviceForCompany.ItemId) && (x.CompanyId == this.EditObject.Id));
            if (skillLink != null)
                this.DbContext.SkillLink.Remove(skillLink);
        }

        /// <summary>
        /// Walks the list backwards so RemoveAt does not shift indexes that have not been visited
        /// yet. Only rows with CanEdit 0, such as those AddServicesForCompanyBy creates, are
        /// removed, so rows with other CanEdit values stay.
        /// </summary>
        public void RemoveServicesForCompanyBySkillId(int? skillId)
        {
            for (int i = this.ServicesForCompany.Count - 1; i >= 0; i--)
            {
                if (this.ServicesForCompany[i].CanEdit == 0)
                {
                    if (this.ServicesForCompany[i].SkillId == skillId)
                        this.ServicesForCompany.RemoveAt(i);
                } 
            }
        }

        /// <summary>
        /// Builds read-only service rows for every item linked to the given skill that has no
        /// CompanyServiceLink for this company. All items are loaded first. Each item then costs
        /// one SkillLink query, and each matching item adds a link check and two price lookups.
        /// </summary>
        public void AddServicesForCompanyBy(int? skillId)
        {
            var items = this.DbContext.Item.ToList();
            foreach (var item in items)
            {
                // SingleOrDefault throws if the same skill is linked to one item more than once.
                var skillLink = this.DbContext.SkillLink.Where(x => (x.SkillId == skillId) && (x.ItemId == item.Id)).SingleOrDefault();
                if (skillLink != null)
                {
                    bool exists = this.DbContext.CompanyServiceLink.Any(x => (x.ItemId == item.Id) && (x.CompanyId == this.EditObject.Id));
                    if (!exists)
                    {
                        // CanEdit 0 keeps the row out of the update and delete commands and makes
                        // it removable by RemoveServicesForCompanyBySkillId. CompanyServiceId -1
                        // stops SaveChanges from linking it. Both prices come from database scalar
                        // functions called with the item id, and stay null if a function returns
                        // null.
                        var service = new ServiceForCompany
                        {
                            ItemId = item.Id,
                            Code = item.Code,
                            CanEdit = 0,
                            Name = item.Name,
                            Level = skillLink.Level,
                            SkillId = skillLink.SkillId,
                            SkillName = skillLink.Skill.Name,
                            CompanyServiceId = -1,
                            BuyPrice =
                                          this.DbContext.Database.SqlQuery<decimal?>("select dbo.GetCurrentItemBuyPrice(@p0)", item.Id).SingleOrDefault(),
                            SellPrice =
                                           this.DbContext.Database.SqlQuery<decimal?>("select dbo.GetCurrentItemSellPrice(@p0)", item.Id).SingleOrDefault()
                        };
                        this.ServicesForCompany.Add(service);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the active price list for the item's category. If there is one, it appends a
        /// line for the item with the next line number, a minimum quantity and rounding step of 1,
        /// and the master company's currency. Loading the list's lines first means Local also holds
        /// lines added earlier in this session: two new items for a list whose highest LineNo is 7
        /// get 8 and 9.
        /// </summary>
        void AddPriceListLineNewItem(Item item)
        {
            var priceListLine = new PriceListLine();

            // FirstOrDefault takes the first id if several active lists share the type; null means
            // there is no active list.
            var q = this.DbContext.Database.SqlQuery<int?>("select Id from ActivePriceListDetail where TypeId = @p0", item.CategoryId);
            var listId = q.FirstOrDefault();

            if (listId != null)
            {
                this.DbContext.PriceListLine.Where(x => x.PriceListId == listId.Value).Load();
                // A list with no lines yields zero, so its first line gets LineNo 1.
                var lastLineNo = this.DbContext.PriceListLine.Local.Where(x => x.PriceListId == listId.Value).Select(x => x.LineNo).DefaultIfEmpty().Max();
                priceListLine.LineNo = ++lastLineNo;

                priceListLine.ItemId = item.Id;
                priceListLine.ItemDetail = item;
                priceListLine.MinimumQuantity = 1;
                priceListLine.RoundingStep = 1;
                priceListLine.PriceListId = listId.Value;
                priceListLine.CurrencyDetail = this.MasterCompanyCurrency;
                this.DbContext.PriceListLine.Add(priceListLine);
            }
            if (priceListLine != null)
            {
                // Both quantity units follow the item's own measure unit.
                priceListLine.MinQuantityMeasureUnit = item.MeasureUnit;
                priceListLine.RoundingStepMeasureUnit = item.MeasureUnit;
            }
        }

        public CompanyApproach CompanyApproach
        {
            get => companyApproach;
            set
            {
                if (object.Equals(companyApproach, value))
                    return;
                companyApproach = value;
                OnPropertyChanged(() => CompanyApproach);
            }
        }

        public ICommand EditCompanyApproachCommand
        {
            get => editCompanyApproachCommand;
            set
            {
                if (object.Equals(editCompanyApproachCommand, value))
                    return;
                editCompanyApproachCommand = value;
                OnPropertyChanged(() => EditCompanyApproachCommand);
            }
        }

        public ICommand DisplayCompanyApproachHistoryCommand
        {
            get => displayCompanyApproachHistoryCommand;
            set
            {
                if (object.Equals(displayCompanyApproachHistoryCommand, value))
                    return;
                displayCompanyApproachHistoryCommand = value;
                OnPropertyChanged(() => DisplayCompanyApproachHistoryCommand);
            }
        }

        /// <summary>
        /// Edits the current approach in a dialog. Whatever the dialog returns, the history flag is
        /// then recomputed from whether the context's local cache holds any approach for
        /// Company.Id.
        /// </summary>
        void OnEditCompanyApproachCommand()
        {
            var fc = new FormController<CompanyApproach, CareGiverApproachForm>(
                                CompanyApproach, DataAction.Modify, DbContext, EditObjectId);

            fc.ShowDialog();

            var companyApproach = new List<CompanyApproach>(DbContext.CompanyApproach.Local.Where(x => x.CompanyId == Company.Id));
            EnableCompanyApproachHistory = companyApproach.Count > 0;
        }

        /// <summary>
        /// Opens the same approach form in history mode; the command is enabled only while
        /// EnableCompanyApproachHistory is true.
        /// </summary>
        public void OnDisplayCompanyApproachHistoryCommand()
        {
            var fc = new FormController<CompanyApproach, CareGiverApproachForm>(
                                CompanyApproach, DataAction.History, DbContext, EditObjectId);

            fc.ShowDialog();
        }

        /// <summary>
        /// Besides the base check, reports a change when the tracked CompanyApproach entry is
        /// Added, Modified or Deleted. Whenever InitModel had to create the approach, its entry is
        /// Added, so this returns true even before the user edits anything.
        /// </summary>
        public override bool HasChanges()
        {
            if (base.HasChanges())
                return true;

            // Scans every tracked entry and matches the approach by reference.
            foreach (var item in DbContext.ChangeTracker.Entries())
            {
                if (item.Entity == CompanyApproach)
                {
                    if ((item.State == System.Data.Entity.EntityState.Added) ||
                            (item.State == System.Data.Entity.EntityState.Deleted) ||
                            (item.State == System.Data.Entity.EntityState.Modified))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The header is replaced with the care-giver text only when the setup resources are
        /// loaded; otherwise the base header stays.
        /// </summary>
        protected override void SetTexts()
        {
            base.SetTexts();
            if (ResourceLoad.ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
                this.Header = ResourceLoad.ResourceLoaderProvider.SetupTableResourceLoader.GetText(CareGiverPaneViewModel.CareGiver);
        }

        /// <summary>
        /// Uses the care-giver contact form and passes it the company id, the Contact property and
        /// false.
        /// </summary>
        protected override void DisplayContactDialog(CompanyContact contact, DataAction action)
        {
            var formController = new FormController<CompanyContact, CareGiverContactForm>(contact, action, DbContext, EditObject.Id, Contact, false);
            formController.ShowDialog();
        }

        /// <summary>
        /// Opens the care-giver finance form for the Finance entity, keyed by Company.Id.
        /// </summary>
        protected override void DisplayFinanceForm(DataAction action)
        {
            var formController = new FormController<CompanyFinance, CareGiverFinanceForm>(Finance, action, DbContext, Company.Id);
            formController.ShowDialog();
        }
    }
}
