using System.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleSalesControl.xaml
    /// </summary>
    public partial class VehicleSalesControl : UserControl
    {
        /// <summary>
        /// This only loads the XAML. The control holds no logic of its own.
        /// </summary>
        public VehicleSalesControl()
        {
            this.InitializeComponent();
        }
    }
}
