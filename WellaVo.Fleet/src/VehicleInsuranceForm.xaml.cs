/*
 * MEF exports this WPF window as NonShared, so every request builds a new window, and its imported
 * view model is stored as the DataContext for the XAML bindings.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleInsuranceForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class VehicleInsuranceForm : Infrastructure.BaseWindow
    {        
        public VehicleInsuranceForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// MEF assigns this after construction, once InitializeComponent has already loaded the
        /// XAML.
        /// </summary>
        [Import]
        public VehicleInsuranceFormViewModel ViewModel
        {
            get { return this.DataContext as VehicleInsuranceFormViewModel; }
            set { DataContext = value; }
        }        
    }
}
