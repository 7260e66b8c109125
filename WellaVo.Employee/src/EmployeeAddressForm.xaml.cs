/*
 * WPF window exported through MEF whose view model arrives by property import; the non-shared
 * policy gives each importer its own window instance.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Employee
{
    /// <summary>
    /// Interaction logic for EmployeeAddressForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class EmployeeAddressForm : BaseWindow
    {
        public EmployeeAddressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter returns null whenever DataContext holds some other type, and setting this
        /// replaces the bindings' source.
        /// </summary>
        [Import]
        public EmployeeAddressFormViewModel ViewModel { get { return DataContext as EmployeeAddressFormViewModel; } set { DataContext = value; } }
    }
}
