/*
 * Code-behind for the vehicle finance window; MEF creates one for each import and injects its view
 * model, which is stored as the window's DataContext.
 */
using System.Windows;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VehicleFinanceForm : BaseWindow
    {
        [Import]
        public VehicleFinanceFormViewModel ViewModel
        {
            get { return this.DataContext as VehicleFinanceFormViewModel; }
            set { this.DataContext = value; }
        }

        public VehicleFinanceForm()
        {
            this.InitializeComponent();
        }

    }
}
