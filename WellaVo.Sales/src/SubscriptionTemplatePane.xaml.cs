using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Sales
{
    [Export("SubscriptionTemplatePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SubscriptionTemplatePane : DocumentPaneBase
    {
        /// <summary>
        /// The navigation name the ribbon asks the main region for; the pane is exported under it.
        /// </summary>
        public const string PaneName = "SubscriptionTemplatePane";

        public SubscriptionTemplatePane()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// MEF sets this after the constructor runs, so bindings only see the view model once
        /// imports are satisfied.
        /// </summary>
        [Import]
        public SubscriptionTemplatePaneViewModel ViewModel
        {
            get
            {
                // Null until then, or if something else replaces DataContext.
                return this.DataContext as SubscriptionTemplatePaneViewModel;
            }
            set
            {
                this.DataContext = value;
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
