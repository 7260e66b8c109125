/*
 * Per-request MEF-exported window for editing an organisation. The constructor builds the XAML and
 * adds tooltips to disabled controls. Injecting the view model sets the DataContext, adds a
 * translate item to the note box's context menu, and passes the map control, provider and address
 * layer to the view model.
 */
using WellaVo.Data;
using WellaVo.Infrastructure;
using WellaVo.MasterData;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for OrganisationForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class OrganisationForm : BaseWindow
    {
        public OrganisationForm()
        {
            InitializeComponent();
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        [Import]
        public OrganisationFormViewModel ViewModel
        {
            get
            {
                return this.DataContext as OrganisationFormViewModel;
            }
            set
            {
                this.DataContext = value;
                // Must come after the DataContext assignment, because AddTranslateMenu reads the
                // view model from DataContext.
                this.AddTranslateMenu();
                this.radMapGeneral.Provider = ViewModel.MapProvider;
                // The view model gets the layer and map control themselves, so it can place and
                // move address markers without going back through the window.
                ViewModel.AddressMapLayer = this.addressMapLayer;
                ViewModel.AddressMap = radMapGeneral;
            }
        }


        private void OnShowHistoryClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {            
            // Closes the finance drop-down whenever history is opened from it.
            this.btnUpdateFinance.IsOpen = false;
        }

        private void AddTranslateMenu()
        {
            var vm = this.DataContext as OrganisationFormViewModel;
            var MenuItem = new System.Windows.Controls.MenuItem();
            MenuItem.Command = vm.TranslateCommand;
            // InputGestureText only shows the shortcut text in the menu; the key binding itself
            // has to exist elsewhere.
            MenuItem.InputGestureText = "Ctrl+T";
            MenuItem.Header = vm.TranslateButtonText;

            // Adds the translate item to the note box's standard context menu.
            ContextMenuExt.InjectIntoDefaultMenu(this.tbNote, null, c => { }, MenuItem);
        }

        private void MiscExpander_Collapsed(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Only events raised by a RadExpander are handled; any other original source leaves
            // the handler without effect.
            RadExpander oExpander = e.OriginalSource as RadExpander;

            if (oExpander == null)
                return;

            // Expanding again at once means the expander can never stay collapsed.
            oExpander.IsExpanded = true;
        }
    }
}
