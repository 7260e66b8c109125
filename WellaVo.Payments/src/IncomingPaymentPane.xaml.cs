using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Payments
{
    /// <summary>
    /// Interaction logic for IncomingPaymentPane.xaml
    /// </summary>
    [Export("IncomingPaymentPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class IncomingPaymentPane : DocumentPaneBase
    {
        public IncomingPaymentPane()
        {
            InitializeComponent();
        }

        [Import]
        public IncomingPaymentPaneViewModel ViewModel
        {
            get { return DataContext as IncomingPaymentPaneViewModel; }
            set
            {
                DataContext = value;
                // Runs after DataContext is assigned because the ViewModel getter reads
                // DataContext back; swapping the two lines would dereference the previous
                // (possibly null) view model.
                ViewModel.GridView = GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Subscribes on every activation and loads data afterward, so reloads raised during
            // loading already reach the handler.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
            ViewModel.LoadViewModel();
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            // Removes the subscription added on activation, so an inactive pane stops handling
            // grid reload events.
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;

        }
    }
}
