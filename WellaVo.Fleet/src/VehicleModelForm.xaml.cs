/*
 * A window that MEF creates anew for each import; MEF injects its view model through the ViewModel
 * import, which stores it as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleModelForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VehicleModelForm : BaseWindow
    {
        public VehicleModelForm()
        {
            InitializeComponent();
        }

        [Import]
        public VehicleModelFormViewModel ViewModel
        {
            // This is null when the DataContext is not a VehicleModelFormViewModel.
            get { return base.DataContext as VehicleModelFormViewModel; }
            set { base.DataContext = value; }
        }
    }
}
