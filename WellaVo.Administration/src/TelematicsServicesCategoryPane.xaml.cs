/*
 * Hosts the telematics services category pane. MEF shares one instance under the pane's export
 * name, so the same view model lives on between visits. The Activated handler reloads it each
 * time, so its data is fetched afresh.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for TelematicsServicesCategoryPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("TelematicsServicesCategoryPane")]
    public partial class TelematicsServicesCategoryPane : DocumentPaneBase
    {
        public TelematicsServicesCategoryPane()
        {
            InitializeComponent();
        }

        [Import]
        public TelematicsServicesCategoryPaneViewModel ViewModel
        {
            get { return DataContext as TelematicsServicesCategoryPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
