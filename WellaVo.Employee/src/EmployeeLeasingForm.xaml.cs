/*
 * Code-behind for a view that MEF exports and creates anew for each import; the imported view
 * model becomes its data context, and Backspace is swallowed in a combo box.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;

namespace WellaVo.Employee
{
    /// <summary>
    /// EmployeeLeasingForm.xaml에 대한 상호 작용 논리
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class EmployeeLeasingForm
    {
        public EmployeeLeasingForm()
        {
            InitializeComponent();
        }

        [Import]
        public EmployeeLeasingFormViewModel ViewModel
        {
            get
            {
                // Returns null if the data context holds anything other than this view model type.
                return DataContext as EmployeeLeasingFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        private void RadComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking Backspace as handled keeps handlers further along the route from acting on
            // it.
            if (e.Key == Key.Back)
                e.Handled = true;
        }
    }    
}
