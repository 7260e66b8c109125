/*
 * Hosts the custom domain document pane, exported by name as one shared instance. Its view model
 * reloads on every activation, so the pane's data is fetched again each time.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for DomainPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("DomainPane")]
    public partial class DomainPane : DocumentPaneBase
    {
        public DomainPane()
        {
            InitializeComponent();
        }

        [Import]
        public DomainPaneViewModel ViewModel
        {
            get { return DataContext as DomainPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
