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
            // The pane is Shared, so the container creates it once and assigns this imported view
            // model as its DataContext.
            set { this.DataContext = value; }
        }
    }
}
