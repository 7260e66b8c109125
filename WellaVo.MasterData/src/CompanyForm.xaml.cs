/*
 * Backs a window built through MEF, with a new instance per import. Setting the imported view
 * model makes it the DataContext, adds a translate item to the note box's context menu, and hands
 * the map control and its address layer to the view model.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Controls;
using System.Windows.Controls;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CompanyForm : BaseWindow
    {
        public CompanyForm()
        {
            InitializeComponent();
            FormToolTipController.AddToolTipOnDisabledControls(this);

        }

        [Import]
        public CompanyFormViewModel ViewModel
        {
            get
            {
                return DataContext as CompanyFormViewModel;
            }
            set
            {
                // This must come first, because AddTranslateMenu and the ViewModel getter both
                // read DataContext.
                DataContext = value;
                AddTranslateMenu();
                radMapGeneral.Provider = ViewModel.MapProvider;
                ViewModel.AddressMapLayer = addressMapLayer;
                ViewModel.AddressMap = radMapGeneral;
            }
        }

        private void OnShowHistoryClick(object sender, RadRoutedEventArgs e)
        {
            btnUpdateFinance.IsOpen = false;
        }

        private void AddTranslateMenu()
        {
            var viewModel = DataContext as CompanyFormViewModel;
            MenuItem mi = new MenuItem();

            mi.Command = viewModel.TranslateCommand;
            // In WPF this text is only shown in the menu; it binds no key.
            mi.InputGestureText = "Ctrl+T";
            mi.Header = viewModel.TranslateButtonText;
            // added to the standard context menu
            tbNote.InjectIntoDefaultMenu(null, e => { }, mi);
        }

        private void MiscExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {

            // Events whose source is not a RadExpander are ignored.
            RadExpander misExpander = e.OriginalSource as RadExpander;
            if (misExpander == null)
            {
                return;
            }

            // Reopens the expander at once, so it never stays collapsed.
            misExpander.IsExpanded = true;
        }

    }
}
