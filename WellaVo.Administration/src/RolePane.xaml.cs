/*
 * Hosts the role document pane, one shared instance exported by name. Because the instance is
 * reused, its view model reloads whenever the pane is activated, not only when it is created.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for RolePane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("RolePane")]
    public partial class RolePane : DocumentPaneBase
    {
        public RolePane()
        {
            InitializeComponent();
        }

        [Import]
        public RolePaneViewModel ViewModel
        {
            get { return DataContext as RolePaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
