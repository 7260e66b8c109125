/*
 * A window whose data context is supplied by MEF composition, with a new window created for each
 * request since the part is not shared.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleBrandForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VehicleBrandForm : BaseWindow
    {
        public VehicleBrandForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF assigns this after the constructor runs, so bindings see the view model only once
        /// composition finishes.
        /// </summary>
        [Import]
        public VehicleBrandFormViewModel ViewModel
        {
            // Gives null when the data context is not this view model type.
            get { return base.DataContext as VehicleBrandFormViewModel; }
            set { base.DataContext = value; }
        }
    }
}
