/*
 * Code-behind for the logbook control: it passes autocomplete selection changes to a view-model
 * command and refills the autocomplete suggestions on focus or click while the drop-down is
 * closed.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleLogbookControl.xaml
    /// </summary>
    public partial class VehicleLogbookControl : UserControl
    {
        public VehicleLogbookControl()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// Acts only when DataContext is a VehicleFormViewModelBase; with any other DataContext the
        /// handler does nothing.
        /// </summary>
        private void RadAutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as VehicleFormViewModelBase)?.ServiceAfterSelectionChangedCommand.Execute();
        }

        /// <summary>
        /// fix for radautocomplebox stop shrinking items
        /// </summary>
        private void RadAutoCompleteBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var autoCompleteBox = sender as RadAutoCompleteBox;

            // Populate runs with the existing SearchText only while the drop-down is closed, so
            // the suggestion list is rebuilt from the text already entered.
            if (autoCompleteBox != null && !autoCompleteBox.IsDropDownOpen)
            {
                autoCompleteBox.Populate(autoCompleteBox.SearchText);
            }
        }

        /// <summary>
        /// another fix for radautocomplebox stop shrinking items and correctly handling suggestion list
        /// </summary>
        private void RadAutoCompleteBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Mouse-ups that start on a RadButton or TextBlock are left alone and do not trigger
            // the repopulation below.
            if (e.OriginalSource is RadButton || e.OriginalSource is TextBlock)
            {
                return;
            }

            var autoCompleteBox = sender as RadAutoCompleteBox;
            if(autoCompleteBox != null && !autoCompleteBox.IsDropDownOpen)
            {
                autoCompleteBox.Populate(autoCompleteBox.SearchText);
            }            
        } 

    }
}
