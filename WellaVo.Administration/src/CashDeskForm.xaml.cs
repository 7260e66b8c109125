/*
 * Code-behind for the cash desk dialog: MEF imports its view model, and the ViewModel property
 * stores it as the DataContext that the XAML binds to.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using Telerik.Windows;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CashDeskForm
    {
        public CashDeskForm()
        {
            InitializeComponent();
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        [Import]
        public CashDeskFormViewModel ViewModel
        {
            get => DataContext as CashDeskFormViewModel;
            set => DataContext = value;
        }

        private void OnShowHistoryClick(object sender, RadRoutedEventArgs e)
        {
            // Sets IsOpen to false on btnUpdateDeviceLink when history is chosen.
            btnUpdateDeviceLink.IsOpen = false;
        }
    }
}
