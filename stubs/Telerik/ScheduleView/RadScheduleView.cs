// Stands in for Telerik's RadScheduleView. The time grid is a renderer and is not rebuilt: the control is a
// list of the occurrences that fall in the active view (day, week or month around CurrentDate), taken from
// AppointmentsSource, recurring series expanded. Selecting one sets SelectedAppointment; double-click or
// Enter edits it, a double-click in the empty part creates one, Delete removes it from the source, and
// RadScheduleViewCommands create and edit appointments through the same dialogs and events as the original
// (AppointmentCreating, AppointmentEditing, ShowDialog, DialogClosing), shown in windows from the dialog
// host factory.
namespace Telerik.Windows.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using Telerik.Windows.Controls.ScheduleView;

    public static class RadScheduleViewCommands
    {
        public static readonly RoutedUICommand CreateAppointmentWithDialog = new RoutedUICommand("Create appointment", "CreateAppointmentWithDialog", typeof(RadScheduleViewCommands));

        public static readonly RoutedUICommand EditAppointment = new RoutedUICommand("Edit appointment", "EditAppointment", typeof(RadScheduleViewCommands));

        public static readonly RoutedUICommand EditParentAppointment = new RoutedUICommand("Edit series", "EditParentAppointment", typeof(RadScheduleViewCommands));

        /// <summary>
        /// Opens the recurrence dialog from within an appointment dialog (handled by SchedulerDialog).
        /// </summary>
        public static readonly RoutedUICommand EditRecurrenceRule = new RoutedUICommand("Edit recurrence", "EditRecurrenceRule", typeof(RadScheduleViewCommands));
    }

    public class RadScheduleView : ScheduleViewBase
    {
    }

    public abstract class ScheduleViewBase : ListBox
    {
        public static readonly DependencyProperty AppointmentsSourceProperty = DependencyProperty.Register(
            nameof(AppointmentsSource), typeof(IEnumerable), typeof(ScheduleViewBase), new PropertyMetadata(null, OnAppointmentsSourceChanged));

        public static readonly DependencyProperty SelectedAppointmentProperty = DependencyProperty.Register(
            nameof(SelectedAppointment), typeof(object), typeof(ScheduleViewBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedAppointmentChanged));

        public static readonly DependencyProperty CurrentDateProperty = DependencyProperty.Register(
            nameof(CurrentDate), typeof(DateTime), typeof(ScheduleViewBase), new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnViewChanged));

        public static readonly DependencyProperty ActiveViewDefinitionIndexProperty = DependencyProperty.Register(
            nameof(ActiveViewDefinitionIndex), typeof(int), typeof(ScheduleViewBase), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveViewDefinitionIndexChanged));

        public static readonly DependencyProperty ActiveViewDefinitionProperty = DependencyProperty.Register(
            nameof(ActiveViewDefinition), typeof(ViewDefinitionBase), typeof(ScheduleViewBase), new PropertyMetadata(null, OnActiveViewDefinitionChanged));

        public static readonly DependencyProperty CategoriesSourceProperty = DependencyProperty.Register(
            nameof(CategoriesSource), typeof(IEnumerable), typeof(ScheduleViewBase));

        public static readonly DependencyProperty ResourceTypesSourceProperty = DependencyProperty.Register(
            nameof(ResourceTypesSource), typeof(IEnumerable), typeof(ScheduleViewBase));

        public static readonly DependencyProperty EditAppointmentDialogStyleProperty = DependencyProperty.Register(
            nameof(EditAppointmentDialogStyle), typeof(Style), typeof(ScheduleViewBase));

        public static readonly DependencyProperty EditRecurrenceDialogStyleProperty = DependencyProperty.Register(
            nameof(EditRecurrenceDialogStyle), typeof(Style), typeof(ScheduleViewBase));

        public static readonly DependencyProperty DragDropBehaviorProperty = DependencyProperty.Register(
            nameof(DragDropBehavior), typeof(ScheduleViewDragDropBehavior), typeof(ScheduleViewBase), new PropertyMetadata(new ScheduleViewDragDropBehavior()));

        public static readonly DependencyProperty SchedulerDialogHostFactoryProperty = DependencyProperty.Register(
            nameof(SchedulerDialogHostFactory), typeof(IScheduleViewDialogHostFactory), typeof(ScheduleViewBase), new PropertyMetadata(new ScheduleViewDialogHostFactory()));

        private readonly List<INotifyPropertyChanged> watched = new List<INotifyPropertyChanged>();
        private bool synchronizing;

        protected ScheduleViewBase()
        {
            this.ViewDefinitions = new ObservableCollection<ViewDefinitionBase>();
            this.ViewDefinitions.CollectionChanged += (sender, e) => this.SyncActiveViewDefinition();
            this.CommandBindings.Add(new CommandBinding(RadScheduleViewCommands.CreateAppointmentWithDialog, (sender, e) => this.CreateWithDialog()));
            this.CommandBindings.Add(new CommandBinding(RadScheduleViewCommands.EditAppointment, (sender, e) => this.Edit(e.Parameter as IAppointment, false)));
            this.CommandBindings.Add(new CommandBinding(RadScheduleViewCommands.EditParentAppointment, (sender, e) => this.Edit(e.Parameter as IAppointment, true)));
            this.SelectionChanged += (sender, e) =>
            {
                if (!this.synchronizing)
                {
                    this.SelectedAppointment = (this.SelectedItem as Occurrence)?.Appointment;
                }
            };
            this.MouseDoubleClick += (sender, e) =>
            {
                // A double-click on an occurrence edits it; one in the view's empty part, its free time,
                // creates an appointment through the dialog. The scroll bar only scrolls.
                var source = e.OriginalSource as DependencyObject;
                if (source != null && this.ContainerFromElement(source) != null)
                {
                    this.Edit(null, false);
                }
                else if (!IsInScrollBar(source))
                {
                    this.CreateWithDialog();
                }
            };
        }

        public event EventHandler<AppointmentCreatingEventArgs> AppointmentCreating;

        public event EventHandler<AppointmentEditingEventArgs> AppointmentEditing;

        public event EventHandler<ShowDialogEventArgs> ShowDialog;

        public event EventHandler<CancelRoutedEventArgs> DialogClosing;

        public ObservableCollection<ViewDefinitionBase> ViewDefinitions { get; }

        public IEnumerable AppointmentsSource
        {
            get { return (IEnumerable)this.GetValue(AppointmentsSourceProperty); }
            set { this.SetValue(AppointmentsSourceProperty, value); }
        }

        public object SelectedAppointment
        {
            get { return this.GetValue(SelectedAppointmentProperty); }
            set { this.SetValue(SelectedAppointmentProperty, value); }
        }

        public DateTime CurrentDate
        {
            get { return (DateTime)this.GetValue(CurrentDateProperty); }
            set { this.SetValue(CurrentDateProperty, value); }
        }

        public int ActiveViewDefinitionIndex
        {
            get { return (int)this.GetValue(ActiveViewDefinitionIndexProperty); }
            set { this.SetValue(ActiveViewDefinitionIndexProperty, value); }
        }

        public ViewDefinitionBase ActiveViewDefinition
        {
            get { return (ViewDefinitionBase)this.GetValue(ActiveViewDefinitionProperty); }
            set { this.SetValue(ActiveViewDefinitionProperty, value); }
        }

        public IEnumerable CategoriesSource
        {
            get { return (IEnumerable)this.GetValue(CategoriesSourceProperty); }
            set { this.SetValue(CategoriesSourceProperty, value); }
        }

        public IEnumerable ResourceTypesSource
        {
            get { return (IEnumerable)this.GetValue(ResourceTypesSourceProperty); }
            set { this.SetValue(ResourceTypesSourceProperty, value); }
        }

        public Style EditAppointmentDialogStyle
        {
            get { return (Style)this.GetValue(EditAppointmentDialogStyleProperty); }
            set { this.SetValue(EditAppointmentDialogStyleProperty, value); }
        }

        public Style EditRecurrenceDialogStyle
        {
            get { return (Style)this.GetValue(EditRecurrenceDialogStyleProperty); }
            set { this.SetValue(EditRecurrenceDialogStyleProperty, value); }
        }

        public ScheduleViewDragDropBehavior DragDropBehavior
        {
            get { return (ScheduleViewDragDropBehavior)this.GetValue(DragDropBehaviorProperty); }
            set { this.SetValue(DragDropBehaviorProperty, value); }
        }

        public IScheduleViewDialogHostFactory SchedulerDialogHostFactory
        {
            get { return (IScheduleViewDialogHostFactory)this.GetValue(SchedulerDialogHostFactoryProperty); }
            set { this.SetValue(SchedulerDialogHostFactoryProperty, value); }
        }

        /// <summary>
        /// Opens the recurrence dialog for the appointment of an open appointment dialog.
        /// </summary>
        internal void EditRecurrence(AppointmentDialogViewModel appointmentDialog)
        {
            var appointment = appointmentDialog.Occurrence.Appointment;
            var viewModel = new RecurrenceDialogViewModel(appointment);
            if (this.RunDialog(viewModel, DialogType.RecurrenceDialog, this.EditRecurrenceDialogStyle) == true)
            {
                appointmentDialog.RaiseRecurrenceChanged();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var appointment = this.SelectedAppointment as IAppointment;
            var list = this.AppointmentsSource as IList;
            if (e.Key == Key.Delete && appointment != null && list != null)
            {
                // This stub takes the appointment straight out of the source and raises no
                // AppointmentDeleting event, so no handler can cancel the removal; RadScheduleView
                // raises AppointmentDeleting before it deletes an appointment.
                list.Remove(appointment);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                this.Edit(null, false);
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        private static void OnAppointmentsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (ScheduleViewBase)d;
            var oldSource = e.OldValue as INotifyCollectionChanged;
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= view.OnAppointmentsChanged;
            }

            var newSource = e.NewValue as INotifyCollectionChanged;
            if (newSource != null)
            {
                newSource.CollectionChanged += view.OnAppointmentsChanged;
            }

            view.Refresh();
        }

        private static void OnSelectedAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ScheduleViewBase)d).SelectOccurrenceOf(e.NewValue);
        }

        private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ScheduleViewBase)d).Refresh();
        }

        private static void OnActiveViewDefinitionIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ScheduleViewBase)d).SyncActiveViewDefinition();
        }

        private static void OnActiveViewDefinitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (ScheduleViewBase)d;
            int index = view.ViewDefinitions.IndexOf(e.NewValue as ViewDefinitionBase);
            if (index >= 0)
            {
                view.ActiveViewDefinitionIndex = index;
            }

            view.Refresh();
        }

        private static bool IsInScrollBar(DependencyObject element)
        {
            while (element is Visual && !(element is ScrollBar))
            {
                element = VisualTreeHelper.GetParent(element);
            }

            return element is ScrollBar;
        }

        private void SyncActiveViewDefinition()
        {
            // The index may be bound before the definitions are added; it takes effect once its
            // definition is there.
            if (this.ActiveViewDefinitionIndex >= 0 && this.ActiveViewDefinitionIndex < this.ViewDefinitions.Count)
            {
                this.ActiveViewDefinition = this.ViewDefinitions[this.ActiveViewDefinitionIndex];
            }
        }

        private void OnAppointmentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Refresh();
        }

        private void OnAppointmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Lists again the occurrences of the visible span, keeping the selected appointment.
        /// </summary>
        private void Refresh()
        {
            foreach (var item in this.watched)
            {
                item.PropertyChanged -= this.OnAppointmentPropertyChanged;
            }

            this.watched.Clear();
            var appointments = this.AppointmentsSource?.OfType<IAppointment>().ToList() ?? new List<IAppointment>();
            foreach (var appointment in appointments)
            {
                appointment.PropertyChanged += this.OnAppointmentPropertyChanged;
                this.watched.Add(appointment);
            }

            DateTime end;
            DateTime start = this.ActiveViewDefinition != null
                ? this.ActiveViewDefinition.GetVisibleStart(this.CurrentDate, out end)
                : new DayViewDefinition().GetVisibleStart(this.CurrentDate, out end);
            this.synchronizing = true;
            this.ItemsSource = appointments.SelectMany(x => x.GetOccurrences(start, end)).OrderBy(x => x.Start).ToList();
            this.synchronizing = false;
            this.SelectOccurrenceOf(this.SelectedAppointment);
        }

        private void SelectOccurrenceOf(object appointment)
        {
            this.synchronizing = true;
            this.SelectedItem = this.Items.OfType<Occurrence>().FirstOrDefault(x => Equals(x.Appointment, appointment));
            this.synchronizing = false;
        }

        private void CreateWithDialog()
        {
            var appointment = this.NewAppointment();
            // In this stub a new appointment always starts at 08:00 on CurrentDate and lasts one
            // hour. RadScheduleView instead takes the times of the selected slot.
            appointment.Start = this.CurrentDate.Date.AddHours(8);
            appointment.End = appointment.Start.AddHours(1);
            var creating = new AppointmentCreatingEventArgs(appointment);
            this.AppointmentCreating?.Invoke(this, creating);
            if (creating.Cancel)
            {
                return;
            }

            if (this.EditWithDialog(new Occurrence(appointment, appointment.Start, appointment.End)) == true)
            {
                (this.AppointmentsSource as IList)?.Add(appointment);
                // After a confirmed dialog this stub adds and selects the appointment but raises
                // no AppointmentCreated event, unlike RadScheduleView, which raises it once the
                // appointment is created.
                this.SelectedAppointment = appointment;
            }
        }

        /// <summary>
        /// Edits the given appointment, else the selected occurrence. An occurrence of a series asks
        /// first whether the series or this occurrence alone is edited; the occurrence alone leaves
        /// the series as an appointment of its own.
        /// </summary>
        private void Edit(IAppointment appointment, bool series)
        {
            var occurrence = this.SelectedItem as Occurrence;
            if (occurrence != null && appointment != null && !Equals(occurrence.Appointment, appointment))
            {
                occurrence = null;
            }

            appointment = appointment ?? occurrence?.Appointment;
            if (appointment == null)
            {
                return;
            }

            if (appointment.RecurrenceRule != null && !series && occurrence != null)
            {
                var choice = new RecurrenceChoiceDialogViewModel();
                if (this.RunDialog(choice, DialogType.RecurrenceChoiceDialog, null) != true)
                {
                    return;
                }

                series = choice.IsSeriesModeSelected;
                if (!series)
                {
                    this.EditOccurrence(occurrence);
                    return;
                }
            }

            var editing = new AppointmentEditingEventArgs(appointment);
            this.AppointmentEditing?.Invoke(this, editing);
            if (editing.Cancel)
            {
                return;
            }

            var backup = appointment.Copy();
            // A confirmed edit raises no AppointmentEdited event in this stub, unlike
            // RadScheduleView, which raises it after an appointment is edited.
            if (this.EditWithDialog(new Occurrence(appointment, appointment.Start, appointment.End)) != true)
            {
                appointment.CopyFrom(backup);
            }
        }

        private void EditOccurrence(Occurrence occurrence)
        {
            // Here the edited occurrence becomes a separate appointment in AppointmentsSource, and
            // its start is only added to the series' exception dates. In RadScheduleView the
            // changed occurrence stays in the series' recurrence rule as an exception that holds
            // its own appointment.
            var single = occurrence.Appointment.Copy();
            single.RecurrenceRule = null;
            single.Start = occurrence.Start;
            single.End = occurrence.End;
            var editing = new AppointmentEditingEventArgs(single);
            this.AppointmentEditing?.Invoke(this, editing);
            if (editing.Cancel || this.EditWithDialog(new Occurrence(single, single.Start, single.End)) != true)
            {
                return;
            }

            (occurrence.Appointment.RecurrenceRule as RecurrenceRule)?.ExceptionDates.Add(occurrence.Start);
            (this.AppointmentsSource as IList)?.Add(single);
            this.SelectedAppointment = single;
        }

        private bool? EditWithDialog(Occurrence occurrence)
        {
            var viewModel = new AppointmentDialogViewModel(occurrence, this.CategoriesSource?.OfType<ICategory>().ToList() ?? new List<ICategory>(), !this.IsEnabled);
            var result = this.RunDialog(viewModel, DialogType.Dialog, this.EditAppointmentDialogStyle);
            this.Refresh();
            return result;
        }

        /// <summary>
        /// Raises ShowDialog, shows the dialog unless a handler answered for it, and closes it when
        /// its view model confirms or cancels and no DialogClosing handler objects. A confirmed
        /// dialog hands its changes on to the appointment first, so DialogClosing handlers see them.
        /// </summary>
        private bool? RunDialog(SchedulerDialogViewModel viewModel, DialogType dialogType, Style style)
        {
            var showing = new ShowDialogEventArgs(viewModel);
            this.ShowDialog?.Invoke(this, showing);
            if (showing.Cancel)
            {
                if (showing.DefaultDialogResult == true)
                {
                    viewModel.Apply();
                }

                return showing.DefaultDialogResult;
            }

            bool? result = null;
            var dialog = new SchedulerDialog(this, viewModel);
            if (style != null)
            {
                dialog.Style = style;
            }

            var host = this.SchedulerDialogHostFactory.CreateNew(this, dialogType);
            viewModel.CloseRequested = dialogResult =>
            {
                if (dialogResult == true)
                {
                    viewModel.Apply();
                }

                var closing = new CloseDialogEventArgs(viewModel, dialogResult);
                this.DialogClosing?.Invoke(this, closing);
                if (!closing.Cancel)
                {
                    result = dialogResult;
                    host.Close();
                }
            };
            host.Content = dialog;
            host.Show(true);
            viewModel.CloseRequested = null;
            return result;
        }

        private IAppointment NewAppointment()
        {
            var type = this.AppointmentsSource?.GetType().GetInterfaces()
                .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(x => x.GetGenericArguments()[0])
                .FirstOrDefault(x => typeof(IAppointment).IsAssignableFrom(x) && !x.IsAbstract && !x.IsInterface && x.GetConstructor(Type.EmptyTypes) != null);
            return type != null ? (IAppointment)Activator.CreateInstance(type) : new Appointment();
        }
    }
}
