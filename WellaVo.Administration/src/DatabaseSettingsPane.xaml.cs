/*
 * WPF document pane that MEF exports under the name DatabaseSettingsPane as one shared instance;
 * its imported view model is held as the DataContext for the XAML bindings, and each activation
 * tells that view model to load.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for DatabaseSettingsPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("DatabaseSettingsPane")]
    public partial class DatabaseSettingsPane : DocumentPaneBase
    {        

        #region Constructors

        public DatabaseSettingsPane()
        {
            InitializeComponent();
        }

        #endregion                       

        [Import]
        public DatabaseSettingsPaneViewModel ViewModel 
        {
            get { return DataContext as DatabaseSettingsPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            // Runs on every activation, not only the first, so the view model loads again each
            // time the pane becomes active.
            this.ViewModel.LoadViewModel();
        }
    }
}
