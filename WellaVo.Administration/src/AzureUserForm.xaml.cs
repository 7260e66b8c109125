/*
 * Hosts the dialog for mapping a directory user. MEF creates a new window for each request and
 * sets the imported view model, which becomes the window's DataContext so the XAML bindings read
 * from it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for AzureUserForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AzureUserForm : BaseWindow
    {
        public AzureUserForm()
        {
            InitializeComponent();
        }

        [Import]
        public AzureUserFormViewModel ViewModel
        {
            get { return DataContext as AzureUserFormViewModel; }
            set { DataContext = value; }
        }
    }
}
