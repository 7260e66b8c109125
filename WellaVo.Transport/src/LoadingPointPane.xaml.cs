/*
 * Hosts the loading point list as a shared, MEF-exported document pane. The imported view model
 * becomes the pane's data context and is handed the pane's grid, and each activation asks it to
 * reload.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Transport
{
    [Export("LoadingPointPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class LoadingPointPane : DocumentPaneBase
    {
        public LoadingPointPane()
        {
            InitializeComponent();
        }

        [Import]
        public LoadingPointPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as LoadingPointPaneViewModel;
            }
            set
            {
                this.DataContext = value;
                // This must follow the DataContext assignment, because the getter reads the view
                // model back from DataContext.
                ViewModel.GridView = this.GridView;
            }
        }

        /// <summary>
        /// The list is read each time the pane comes to the front.
        /// </summary>
        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            this.ViewModel.LoadViewModel();
        }
    }
}
