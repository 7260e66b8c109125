/*
 * One shared instance is exported under "InternalPaymentPane". The injected view model is set as
 * DataContext and then given the XAML's GridView, which the setter reaches through the getter's
 * cast. DocumentPaneBase_Activated reloads its data.
 */
using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Payments
{
    [Export("InternalPaymentPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class InternalPaymentPane : DocumentPaneBase
    {
        public InternalPaymentPane()
        {
            InitializeComponent();
        }

        [Import]
        public InternalPaymentPaneViewModel ViewModel
        {
            get { return DataContext as InternalPaymentPaneViewModel; }
            set
            {
                DataContext = value;
                ViewModel.GridView = GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
