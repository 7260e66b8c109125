/*
 * Window that MEF exports fresh for each import, with the injected view model as DataContext. The
 * autocomplete handlers show suggestions on focus or on a click in the box, and the selection
 * handler caps the view model's selected days at three.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;
using System.Windows.Input;
using System.Windows.Controls;


namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class MidPeriodDateForm : BaseWindow
    {
        public MidPeriodDateForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public MidPeriodDateFormViewModel ViewModel
        {
            get { return this.DataContext as MidPeriodDateFormViewModel; }
            set { this.DataContext = value; }
        }

        private void AutoComplete_GotFocus(object sender, RoutedEventArgs e)
        {
            var autoComplete = sender as RadAutoCompleteBox;
            // Populate with the current search text shows suggestions without typing; skipping it
            // while the drop-down is open leaves an open list alone.
            if (autoComplete != null && !autoComplete.IsDropDownOpen)
            {
                autoComplete.Populate(autoComplete.SearchText);
            }
        }
      
        private void AutoComplete_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
           

            // Clicks whose original source is a RadButton or TextBlock are ignored, so only other
            // clicks inside the box trigger population.
            if (e.OriginalSource is RadButton || e.OriginalSource is TextBlock)
            {
                return;
            }

            var autoComplete = sender as RadAutoCompleteBox;
            if (autoComplete != null && !autoComplete.IsDropDownOpen)
            {
                autoComplete.Populate(autoComplete.SearchText);
            }
        }

        private void RadAutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With a count of four, RemoveAt(3) drops the fourth item, leaving three. Only one
            // item is removed per event, so the cap holds only while items arrive one at a time.
            if (ViewModel.SelectedDays != null && ViewModel.SelectedDays.Count > 3)
                ViewModel.SelectedDays.RemoveAt(3);
        }
    }
}
