/*
 * Code-behind for a shared document pane. It keeps the imported view model as its DataContext and
 * reloads that view model's data each time the pane is activated.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for UserPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("UserPane")]
    public partial class UserPane : DocumentPaneBase
    {
        public UserPane()
        {
            InitializeComponent();
        }

        [Import]
        public UserPaneViewModel ViewModel
        {
            // Yields null when DataContext holds anything other than a UserPaneViewModel.
            get { return DataContext as UserPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
