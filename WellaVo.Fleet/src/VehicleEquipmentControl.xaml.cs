using System.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleEquipmentControl.xaml
    /// </summary>
    public partial class VehicleEquipmentControl : UserControl
    {
        /// <summary>
        /// This only loads the XAML. The control holds no logic of its own.
        /// </summary>
        public VehicleEquipmentControl()
        {
            this.InitializeComponent();
        }

    }
}
