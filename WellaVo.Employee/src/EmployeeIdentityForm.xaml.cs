/*
 * Employee identity window, exported to MEF as a non-shared part so each resolve builds a new
 * window; the imported view model becomes its DataContext for binding.
 */
using System.Windows;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Employee
{
    /// <summary>
    /// Interaction logic for EmployeeIdentityForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class EmployeeIdentityForm : BaseWindow
    {

        public EmployeeIdentityForm()
        {
            InitializeComponent();
        }

        [Import]
        public EmployeeIdentityFormViewModel ViewModel 
        {
            // Null until the import is set, or if DataContext holds another type.
            get { return DataContext as EmployeeIdentityFormViewModel; }
            set
            {
                DataContext = value;
            }
        }

    }

}
