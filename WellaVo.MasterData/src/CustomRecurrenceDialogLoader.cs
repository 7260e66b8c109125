/*
 * Attaches an extra view model to a Telerik ScheduleView recurrence dialog and links the two both
 * ways: the dialog model's AdditionalData points to the extra model, and the extra model points
 * back to the dialog model. LoadDataContext works only when the grid's DataContext is already a
 * RecurrenceDialogViewModel; otherwise it leaves everything unchanged.
 */
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.MasterData
{
    public class CustomRecurrenceDialogLoader
    {
        public static void LoadDataContext(Grid sender)
        {
            if (sender == null)
                return;
            
            // This is created before the DataContext check, so when the grid holds no recurrence
            // dialog model it is simply dropped.
            var viewModel = new CustomRecurrenceDialogViewModel();

            var dialogViewModel = sender.DataContext as RecurrenceDialogViewModel;
            if (dialogViewModel == null)
                return;

            dialogViewModel.AdditionalData = viewModel;
            viewModel.RecurrenceDialogViewModel = dialogViewModel;
        }
    }

    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CustomRecurrenceDialogViewModel : ViewModelBase
    {
        private bool isTest = false;
        public bool IsTest
        {
            get { return this.isTest; }
            set
            {
                // Equal values return early, so bindings are notified only on a real change.
                if (this.isTest == value)
                    return;

                this.isTest = value;
                this.RaisePropertyChanged("IsTest");
            }
        }

        private RecurrenceDialogViewModel recurrenceDialogViewModel;
        public RecurrenceDialogViewModel RecurrenceDialogViewModel
        {
            get { return this.recurrenceDialogViewModel; }
            set
            {
                if (object.Equals(this.recurrenceDialogViewModel, value))
                    return;

                this.recurrenceDialogViewModel = value;
                this.RaisePropertyChanged("RecurrenceDialogViewModel");
            }
        }
    }
}
