/*
 * A window composed through MEF, with a new instance created for each request; the imported view
 * model is kept only as the window's DataContext.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SubscriptionTemplateForm : BaseWindow
    {

        public SubscriptionTemplateForm()
        {
            InitializeComponent();
        }

        [Import]
        public SubscriptionTemplateFormViewModel ViewModel
        {
            get
            {
                return this.DataContext as SubscriptionTemplateFormViewModel;
            }
            set
            {
                // Replacing the DataContext makes WPF re-evaluate the window's bindings against
                // the new view model.
                this.DataContext = value;
            }
        }
    }
}
