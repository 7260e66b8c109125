/*
 * Code-behind for a WPF window that MEF exports with a new instance per request, injecting a view
 * model that becomes the DataContext its XAML binds to.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleInsuranceEditForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class VehicleInsuranceEditForm : Infrastructure.BaseWindow
    {        
        public VehicleInsuranceEditForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public VehicleInsuranceEditFormViewModel ViewModel
        {
            // Yields null if DataContext is unset or holds another type.
            get { return this.DataContext as VehicleInsuranceEditFormViewModel; }
            set { DataContext = value; }
        }        
    }
}
