/*
 * Document pane exported through MEF under the contract name TrailerPane, a new instance per
 * import; its injected view model is kept as the DataContext and reloaded each time the pane is
 * activated.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Stimulsoft.Report;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Fleet
{
    [Export("TrailerPane")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TrailerPane : DocumentPaneBase
    {
        public TrailerPane()
        {
            InitializeComponent();
        }

        [Import]
        public TrailerPaneViewModel ViewModel
        {
            get { return DataContext as TrailerPaneViewModel; }
            // The view model is held only in DataContext, so the XAML bindings and this getter
            // share one instance.
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // The list is read each time the pane comes to the front.
            ViewModel.LoadViewModel();
        }
    }
}
