using WellaVo.Data;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class BankHolidaysForm : BaseWindow
    {
        public BankHolidaysForm() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this on composition, making the view model the DataContext the window binds
        /// against.
        /// </summary>
        [Import]
        public BankHolidaysFormFormViewModel ViewModel
        {
            // Null whenever DataContext holds another type.
            get{ return DataContext as BankHolidaysFormFormViewModel;}
            set
            {
                DataContext = value;
                value.PropertyChanged += this.ViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// The calendar's selected dates are a plain list, not a bindable property: the year's
        /// holidays are shown here whenever the view model gives a new list (on load and on reset).
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(BankHolidaysFormFormViewModel.SelectedDates))
            {
                return;
            }
            this.showingDates = true;
            this.calendarControl.SelectedDates.Clear();
            foreach (var date in this.ViewModel.SelectedDates)
            {
                this.calendarControl.SelectedDates.Add(date);
            }
            this.showingDates = false;
        }

        /// <summary>
        /// The user's choice goes back into the view model's list, which SaveChanges compares with
        /// the stored holidays.
        /// </summary>
        private void CalendarControl_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.showingDates || this.ViewModel?.SelectedDates == null)
            {
                return;
            }
            this.ViewModel.SelectedDates.Clear();
            foreach (var date in this.calendarControl.SelectedDates)
            {
                this.ViewModel.SelectedDates.Add(date);
            }
        }

        private bool showingDates;
    }
}
