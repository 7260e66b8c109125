/*
 * Code-behind for a shared document pane. The imported view model lives in DataContext, and the
 * Activated handler reloads it each time the pane comes to the front.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for VatRatePane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("VatRatePane")]
    public partial class VatRatePane : DocumentPaneBase
    {
        public VatRatePane()
        {
            InitializeComponent();
        }

        [Import]
        public VatRatePaneViewModel ViewModel
        {
            // The "as" cast yields null if DataContext was replaced with another type.
            get { return DataContext as VatRatePaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
