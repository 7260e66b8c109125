/*
 * MEF creates a separate window on each request and injects the view model, which the setter
 * places in DataContext so the XAML bindings read from it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleUploadMediaForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VehicleUploadMediaForm : Infrastructure.BaseWindow
    {
        public VehicleUploadMediaForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public VehicleUploadMediaFormViewModel ViewModel
        {
            get { return this.DataContext as VehicleUploadMediaFormViewModel; }
            // Setting DataContext makes the XAML bindings that read from it re-evaluate against
            // the new view model.
            set { DataContext = value; }
        }
    }
}
