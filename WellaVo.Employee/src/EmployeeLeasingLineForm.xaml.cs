/*
 * Code-behind for a view that MEF exports and creates anew for each import, with its imported view
 * model stored as the data context.
 */
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Employee
{
    /// <summary>
    /// EmployeeLeasingLineForm.xaml에 대한 상호 작용 논리
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class EmployeeLeasingLineForm
    {
        public EmployeeLeasingLineForm()
        {
            InitializeComponent();
        }

        [Import]
        public EmployeeLeasingLineFormViewModel ViewModel
        {
            get
            {
                // Returns null when the data context is unset or holds another type.
                return DataContext as EmployeeLeasingLineFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
