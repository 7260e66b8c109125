/*
 * A document pane exported under the contract name "SparePartsPane". It is shared, so every import
 * gets the same instance and the same injected view model.
 */
using System;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WellaVo.Fleet
{
    [Export("SparePartsPane"), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SparePartsPane : DocumentPaneBase
    {
        [Import]
        public SparePartsPaneViewModel ViewModel
        {
            // This property returns null until the import has run.
            get { return base.DataContext as SparePartsPaneViewModel; }
            set { base.DataContext = value; }
        }
        public SparePartsPane()
        {
            InitializeComponent();
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // The list is read each time the pane comes to the front.
            ViewModel.LoadViewModel();
        }
    }
}
