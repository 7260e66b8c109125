/*
 * Shared document pane exported under the contract name ImportTemplatePane; MEF injects its view
 * model into the DataContext, and each activation asks that view model to reload.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export("ImportTemplatePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ImportTemplatePane : DocumentPaneBase
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ImportTemplatePane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import()]
        public ImportTemplatePaneViewModel ViewModel
        {
            // Returns null when DataContext holds anything else, so the Activated handler depends
            // on the import having been satisfied.
            get { return this.DataContext as ImportTemplatePaneViewModel; }
            set { this.DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
