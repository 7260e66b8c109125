/*
 * Hosts the role dialog in a new window for each request; the imported view model is stored as
 * DataContext for the XAML bindings.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for RoleForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RoleForm : BaseWindow
    {
        public RoleForm()
        {
            InitializeComponent();
        }

        [Import]
        public RoleFormViewModel ViewModel
        {
            get { return DataContext as RoleFormViewModel; }
            set { DataContext = value; }
        }
    }
}
