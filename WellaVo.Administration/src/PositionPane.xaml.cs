/*
 * Hosts the position document pane, kept as one shared instance under its export name. The view
 * model is its DataContext and reloads on every activation, so the pane's data is fetched anew
 * each time.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for PositionPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("PositionPane")]
    public partial class PositionPane : DocumentPaneBase
    {
        public PositionPane()
        {
            InitializeComponent();
        }

        [Import]
        public PositionPaneViewModel ViewModel
        {
            get { return DataContext as PositionPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
