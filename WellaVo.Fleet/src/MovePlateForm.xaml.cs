/*
 * Window code-behind exported through MEF, a new instance per import, whose injected view model is
 * kept as its DataContext; changing the vehicle selection runs the view model's ItemSelected
 * command.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MovePlateForm : BaseWindow
    {
        public MovePlateForm()
        {
            InitializeComponent();
        }

        [Import]
        public MovePlateFormViewModel ViewModel
        {
            get { return DataContext as MovePlateFormViewModel; }
            set { DataContext = value; }
        }

        private void CboVehicle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Calls Execute with no parameter and without first checking CanExecute.
            ViewModel.ItemSelected.Execute(null);
        }
    }
}
