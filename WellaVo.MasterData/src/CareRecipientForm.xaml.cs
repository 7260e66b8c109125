/*
 * A non-shared MEF window for a care recipient; when its view model is imported, the setter makes
 * it the data context, then gives it the map provider, a translate menu item on the note box and
 * the map controls.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

using WellaVo.Infrastructure;

using Telerik.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CareRecipientForm : BaseWindow
    {
        public CareRecipientForm()
        {
            InitializeComponent();
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        [Import]
        public CareRecipientFormViewModel ViewModel
        {
            get { return DataContext as CareRecipientFormViewModel; }
            set
            {
                this.DataContext = value;

                // The ViewModel getter reads DataContext, so this step and AddTranslateMenu depend
                // on the assignment above running first.
                radMap.Provider = ViewModel.MapProvider;

                // Adds a menu item with translate hotkey
                AddTranslateMenu();

                ViewModel.AddressMapLayer = addressMapLayer;
                ViewModel.AddressMap = radMap;
            }
        }

        private void OnShowHistoryClick(object sender, RadRoutedEventArgs e)
        {
            // Close the drop-down manually:
            this.btnUpdateFinance.IsOpen = false;
        }

        private void AddTranslateMenu()
        {
            CareRecipientFormViewModel vm = this.DataContext as CareRecipientFormViewModel;

            MenuItem itemTranslate = new MenuItem();
            itemTranslate.Command = vm.TranslateCommand;
            // InputGestureText only displays the shortcut in the menu; it does not bind the key
            // itself.
            itemTranslate.InputGestureText = "Ctrl+T";
            itemTranslate.Header = vm.TranslateButtonText;

            ContextMenuExt.InjectIntoDefaultMenu(this.tbNote, null, _ => { }, itemTranslate);
        }

        private void MiscExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {
            // Re-expands the expander that raised the event, so it cannot stay collapsed; other
            // sources are ignored.
            RadExpander expander = e.OriginalSource as RadExpander;
            if (expander == null) return;
            expander.IsExpanded = true;
        }
    }
}
