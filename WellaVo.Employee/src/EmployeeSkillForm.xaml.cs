/*
 * Window code-behind exported via MEF as non-shared, so each resolution creates a fresh window.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Employee
{
    /// <summary>
    /// Interaction logic for EmployeeSkillForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class EmployeeSkillForm : BaseWindow
    {
        public EmployeeSkillForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF fills this import after the constructor, storing the view model in DataContext;
        /// reading it yields null for any other DataContext type.
        /// </summary>
        [Import]
        public EmployeeSkillFormViewModel ViewModel { get { return DataContext as EmployeeSkillFormViewModel; } set { DataContext = value; } }
    }
}
