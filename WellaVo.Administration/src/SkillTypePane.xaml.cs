/*
 * Shared document pane exported under the contract name SkillTypePane; MEF injects its view model
 * into the DataContext, where bindings reach it, and each activation reloads that view model.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("SkillTypePane")]
    public partial class SkillTypePane : DocumentPaneBase
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SkillTypePane()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import()]
        public SkillTypePaneViewModel ViewModel
        {
            get { return this.DataContext as SkillTypePaneViewModel; }
            set { this.DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            // The reload runs on each activation of the single shared instance, not only once at
            // construction.
            ViewModel.LoadViewModel();
        }
    }
}
