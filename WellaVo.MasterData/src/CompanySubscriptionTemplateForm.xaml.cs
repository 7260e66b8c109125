/*
 * Each import through MEF creates a new instance of this window. Setting ViewModel puts the
 * injected object into DataContext for the XAML bindings, and reading it casts DataContext back,
 * giving null if the type differs.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CompanySubscriptionTemplateForm : BaseWindow
    {
        public CompanySubscriptionTemplateForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public CompanySubscriptionTemplateFormViewModel ViewModel
        {
            get { return this.DataContext as CompanySubscriptionTemplateFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
