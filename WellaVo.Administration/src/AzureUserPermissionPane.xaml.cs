/*
 * Hosts the permission dialog that the user form opens. A new window and view model are made for
 * each opening, and the imported view model serves as DataContext.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for AzureUserPermissionPane.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AzureUserPermissionPane : BaseWindow
    {
        public AzureUserPermissionPane()
        {
            InitializeComponent();
        }

        [Import]
        public AzureUserPermissionPaneViewModel ViewModel
        {
            get { return DataContext as AzureUserPermissionPaneViewModel; }
            set { DataContext = value; }
        }
    }
}
