using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using System.Windows;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SkillTypeForm : BaseWindow
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SkillTypeForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import()]
        public SkillTypeFormViewModel ViewModel
        {
            get { return this.DataContext as SkillTypeFormViewModel; }
            // The form is NonShared, so every composition creates a new window whose imported view
            // model becomes its DataContext.
            set { this.DataContext = value; }
        }
    }
}
