/*
 * Shared MEF-exported pane that uses the imported view model as its data context and wires its
 * reload-grid event only while the pane is active.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// Interaction logic for ServiceRenderedPane.xaml
    /// </summary>
    [Export("ServiceRenderedPane"), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ServiceRenderedPane : DocumentPaneBase
    {
        public ServiceRenderedPane()
        {
            this.InitializeComponent();
        }

        [Import]
        public ServiceRenderedPaneViewModel ViewModel
        {
            get { return this.DataContext as ServiceRenderedPaneViewModel; }
            // DataContext is set first so the getter returns the new view model before the XAML
            // GridView is handed to it.
            set { this.DataContext = value; ViewModel.GridView = GridView; }
        }


        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            // Paired with the removal on deactivation so reload events reach the handler only
            // while active.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
            ViewModel.LoadViewModel();
        }

        private void DocumentPaneBase_Deactivated(object sender, System.EventArgs e)
        {
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;

        }
    }
}
