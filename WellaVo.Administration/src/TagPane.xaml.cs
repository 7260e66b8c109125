/*
 * Code-behind for a document pane that MEF exports under the name "TagPane" as one shared
 * instance, with its injected view model as DataContext.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;

using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export("TagPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class TagPane : DocumentPaneBase
    {
        public TagPane()
        {
            InitializeComponent();
        }

        [Import()]
        public TagPaneViewModel ViewModel
        {
            get { return DataContext as TagPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, not only the first, so the shared pane's view model
            // reloads each time.
            ViewModel.LoadViewModel();
        }
    }
}
