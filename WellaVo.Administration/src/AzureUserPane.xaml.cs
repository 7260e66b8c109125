/*
 * Hosts the document pane that lists directory users, exported by name as one shared instance.
 * Each time the pane is activated its view model reloads, so the data is fetched again on every
 * return.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for AzureUserPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("AzureUserPane")]
    public partial class AzureUserPane : DocumentPaneBase
    {
        public AzureUserPane()
        {
            InitializeComponent();
        }

        [Import]
        public AzureUserPaneViewModel ViewModel
        {
            get { return DataContext as AzureUserPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
