/*
 * A wizard window, built fresh per import, whose Next and Previous buttons step through its
 * injected view model; Next closes it after leaving step four.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Warehouse
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WarehouseWizardForm : BaseWindow
    {
        public WarehouseWizardForm()
        {
            InitializeComponent();
        }

        [Import]
        public WarehouseWizardFormViewModel ViewModel
        {
            get { return DataContext as WarehouseWizardFormViewModel; }
            set { DataContext = value; }
        }

        private void BtnNextClick(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.CanProceedNextStep())
            {
                return;
            }
            // The step is read before advancing, so the window closes when Next is pressed on step
            // 4, not on reaching it.
            var buttonAction = ViewModel.Step;
            ViewModel.OnNextCommand();
            if (buttonAction == 4)
            {
                Close();
            }
        }

        private void BtnPrevClick(object sender, RoutedEventArgs e)
        {
            ViewModel.OnPreviousCommand();
        }
    }
}
