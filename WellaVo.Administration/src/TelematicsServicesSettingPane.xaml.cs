/*
 * Hosts the telematics services setting pane, exported by name and shared as one instance. Its
 * MEF-imported view model sits in DataContext and is told to reload on every activation, so
 * returning to the pane fetches its data again.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for TelematicsServicesSettingPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("TelematicsServicesSettingPane")]
    public partial class TelematicsServicesSettingPane : DocumentPaneBase
    {
        public TelematicsServicesSettingPane()
        {
            InitializeComponent();
        }

        [Import]
        public TelematicsServicesSettingPaneViewModel ViewModel
        {
            get { return DataContext as TelematicsServicesSettingPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
