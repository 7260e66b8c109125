/*
 * Code-behind that only loads its XAML markup and holds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Fleet
{
    public partial class SparePartsSalesControl : UserControl
    {
        public SparePartsSalesControl()
        {
            InitializeComponent();
        }
    }
}
