/*
 * Hosts the payment terms document pane, exported by name and shared as one instance. The
 * Activated handler reloads the view model each time the pane comes to the front, so its data is
 * fetched again on every return.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for PaymentTermsPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("PaymentTermsPane")]
    public partial class PaymentTermsPane : DocumentPaneBase
    {
        public PaymentTermsPane()
        {
            InitializeComponent();
        }

        [Import]
        public PaymentTermsPaneViewModel ViewModel
        {
            get { return DataContext as PaymentTermsPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
