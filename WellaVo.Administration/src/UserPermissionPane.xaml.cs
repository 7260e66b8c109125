/*
 * Code-behind for a non-shared window whose imported view model is stored as its DataContext. The
 * ViewModel getter returns null when DataContext holds another type.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for UserPermissionPane.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserPermissionPane : BaseWindow
    {
        public UserPermissionPane()
        {
            InitializeComponent();
        }

        [Import]
        public UserPermissionPaneViewModel ViewModel
        {
            get { return DataContext as UserPermissionPaneViewModel; }
            set { DataContext = value; }
        }
    }
}
