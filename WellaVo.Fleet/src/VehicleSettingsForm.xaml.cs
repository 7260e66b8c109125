/*
 * Code-behind for the vehicle settings window; MEF builds a new instance for each import and
 * injects a VehicleSettingsFormViewModel, which the setter stores as DataContext.
 */
using System.Windows;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VehicleSettingsForm : BaseWindow
    {
        [Import]
        public VehicleSettingsFormViewModel ViewModel
        {
            get { return this.DataContext as VehicleSettingsFormViewModel; }
            set { this.DataContext = value; }
        }

        public VehicleSettingsForm()
        {
            this.InitializeComponent();
        }
    }
}
