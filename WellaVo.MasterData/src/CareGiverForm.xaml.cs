/*
 * Code-behind for the care giver view, exported through MEF as a new instance per import. Setting
 * the imported view model does several things: it becomes the DataContext, a translate entry is
 * added to the note box's context menu, both maps take the view model's map provider, and the view
 * model gets the general map and its address layer. The schedule view handlers record the
 * appointment being created or edited as the view model's current work time. They also answer the
 * recurrence choice dialog with series mode. When an appointment dialog is confirmed, they either
 * reject an overlapping time with an alert or copy the appointment into the work time.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using Telerik.Windows.Controls.Map;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for CareGiverForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CareGiverForm
    {
        [Import]
        public CareGiverFormViewModel ViewModel
        {
            get
            {
                // Returns null while the DataContext is unset or holds another type.
                return DataContext as CareGiverFormViewModel;
            }
            set
            {
                // Must come first, because AddTranslateMenu and the ViewModel getter used below
                // both read DataContext and would otherwise see the old value or null.
                DataContext = value;
                AddTranslateMenu();
                this.radMapGeneral.Provider = ViewModel.MapProvider;
                this.radMapApproach.Provider = ViewModel.MapProvider;
                ViewModel.AddressMapLayer = addressMapLayer;
                ViewModel.AddressMap = radMapGeneral;
            }
        }

        public CareGiverForm()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the controls declared in the XAML already exist.
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        #region Events

        /// <summary>
        /// Closes both drop-down buttons when this click arrives.
        /// </summary>
        void OnShowHistoryClick(object sender, RadRoutedEventArgs e)
        {
            btnUpdateFinance.IsOpen = false;
            btnUpdateCompanyApproachAddress.IsOpen = false;
        }

        private void AddTranslateMenu()
        {
            var vm = (DataContext as CareGiverFormViewModel);

            var translateItem = new System.Windows.Controls.MenuItem
            {
                Command = vm.TranslateCommand,
                InputGestureText = "Ctrl+T",
                Header = vm.TranslateButtonText
            };

            // Adds the translate item to the note box's default context menu, with an empty
            // handler for the menu event.
            tbNote.InjectIntoDefaultMenu(null, args => { }, translateItem);

        }

        /// <summary>
        /// Undoes any collapse by reopening the expander that raised the event; events from sources
        /// that aren't a RadExpander are ignored.
        /// </summary>
        private void MiscExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {
            var expander = e.OriginalSource as RadExpander;
            if (expander == null)
            {
                return;
            }
            expander.IsExpanded = true;
        }

        private void scheduleview_ShowDialog(object sender, ShowDialogEventArgs e)
        {
            // Answers the recurrence choice dialog without showing it. Series mode is selected,
            // the result is reported as true and the dialog is cancelled.
            if (e.DialogViewModel is RecurrenceChoiceDialogViewModel)
            {
                ((e.DialogViewModel as RecurrenceChoiceDialogViewModel).IsSeriesModeSelected) = true;
                e.DefaultDialogResult = true;
                e.Cancel = true;
            }
        }

        private void scheduleview_AppointmentCreating(object sender, AppointmentCreatingEventArgs e)
        {
            // Kept so DialogClosing checks and updates this appointment; it is null if the
            // appointment isn't a WorkTimeAppointment.
            ViewModel.CurrentWorkTime = e.Appointment as WorkTimeAppointment;
        }

        private void scheduleview_AppointmentEditing(object sender, AppointmentEditingEventArgs e)
        {
            ViewModel.CurrentWorkTime = e.Appointment as WorkTimeAppointment;
        }

        private void scheduleview_DialogClosing(object sender, CancelRoutedEventArgs e)
        {
            var eventArgs = e as CloseDialogEventArgs;
            // Only a closing appointment dialog with a result of true goes on; a null or false
            // result changes nothing.
            if (eventArgs != null && eventArgs.DialogViewModel is AppointmentDialogViewModel)
            {
                if (eventArgs.DialogResult.HasValue)
                {
                    if (eventArgs.DialogResult.Value)
                    {
                        //New_appoinment created
                        var occurrence = ViewModel.CheckAppointmen(ViewModel.CurrentWorkTime);
                        // A non-null occurrence is an existing time the new one overlaps. Its
                        // start and end fill the alert, and cancelling keeps the dialog from
                        // closing.
                        if (occurrence != null)
                        {
                            Infrastructure.MessageService.MessageService.ShowAlertMessage(string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WorkTimeIntersect"),
                                occurrence.Start, occurrence.End));
                            e.Cancel = true;
                        }
                        else
                        {
                            // The work time takes the appointment's dates, status (the category
                            // name is the status id) and iCal text, so the care giver saves it.
                            ViewModel.CurrentWorkTime.Update();
                            if (ViewModel.CurrentWorkTime.Category != null)
                            {
                                // The category name must hold an integer status id, or int.Parse
                                // throws a FormatException.
                                ViewModel.CurrentWorkTime.WorkTime.StatusTypeId = int.Parse(ViewModel.CurrentWorkTime.Category.CategoryName);
                            }
                            ViewModel.CurrentWorkTime.UpdateFileContent();
                        }
                    }
                }
            }
        }
        private void recurrenceDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Hands the dialog's root Grid to the loader; a sender that isn't a Grid arrives as
            // null.
            CustomRecurrenceDialogLoader.LoadDataContext(sender as Grid);
        }

        /// <summary>
        /// Confirms (here) or cancels (below) through the RecurrenceDialogViewModel bound to the
        /// clicked element.
        /// </summary>
        private void recurrenceDialogOK_Click(object sender, RoutedEventArgs e)
        {
            ((RecurrenceDialogViewModel)((FrameworkElement)sender).DataContext).Confirm();
        }

        private void recurrenceDialogCancel_Click(object sender, RoutedEventArgs e)
        {
            ((RecurrenceDialogViewModel)((FrameworkElement)sender).DataContext).Cancel();
        }
        #endregion
    }
}
