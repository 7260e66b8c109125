/*
 * A window composed through MEF, whose imported view model is stored as its DataContext so that
 * the XAML bindings resolve against it.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SubscriptionLineTemplateForm : BaseWindow
    {

        public SubscriptionLineTemplateForm()
        {
            InitializeComponent();
        }

        [Import]
        public SubscriptionLineTemplateFormViewModel ViewModel
        {
            get
            {
                // Returns null when the DataContext is null or holds an object of another type.
                return this.DataContext as SubscriptionLineTemplateFormViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
