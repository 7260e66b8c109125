/*
 * Code-behind for a caption-field editing window that takes its view model through a MEF import,
 * which sets it as the DataContext. The auto-complete boxes reopen their suggestion list when
 * focused or clicked, and each selection change goes to the view model's command so it can react
 * to the new set of chosen fields.
 */
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;
using System.Windows;
using System.Windows.Input;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CaptionFieldsForm : BaseWindow
    {
        public CaptionFieldsForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Setting this property replaces the DataContext. Reading it returns null whenever the
        /// DataContext holds anything other than a CaptionFieldsFormViewModel.
        /// </summary>
        [Import]
        public CaptionFieldsFormViewModel ViewModel
        {
            get
            {
                return this.DataContext as CaptionFieldsFormViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Focusing a closed box fills its list from the text already typed, so suggestions show
        /// without a keystroke. An open drop-down is left as it is.
        /// </summary>
        private void AutoComplete_GotFocus(object sender, RoutedEventArgs e)
        {
            var ab = sender as RadAutoCompleteBox;
            if (ab != null && !ab.IsDropDownOpen)
                ab.Populate(ab.SearchText);
        }

        private void AutoComplete_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse-up from a RadButton or a TextBlock inside the box returns without
            // repopulating. Other clicks on a closed box refill the list the same way as on focus.
            if (e.OriginalSource is RadButton || e.OriginalSource is System.Windows.Controls.TextBlock) return;
            var ab = sender as RadAutoCompleteBox;
            if (ab != null && !ab.IsDropDownOpen)
                ab.Populate(ab.SearchText);
        }

        /// <summary>
        /// Tells the view model that the chosen fields changed, so it can check that one is left.
        /// </summary>
        private void AutoComplete_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Depends on ViewModel being set; a null DataContext makes this line throw.
            this.ViewModel.SelectedItemChangedCommand.Execute();
        }
    }
}
