/*
 * A window exported through MEF as a new instance for each import. The injected view model is held
 * only in DataContext, which the XAML bindings read, and the getter casts it back.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CompanySubscriptionLineForm : BaseWindow
    {
        public CompanySubscriptionLineForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public CompanySubscriptionLineFormViewModel ViewModel
        {
            get { return this.DataContext as CompanySubscriptionLineFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
