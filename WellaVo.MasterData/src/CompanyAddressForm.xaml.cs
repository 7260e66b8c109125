/*
 * Dialog window that MEF exports by type and creates fresh per import; its injected view model is
 * kept only as the data context, not in a field.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CompanyAddressForm : BaseWindow
    {
        public CompanyAddressForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public CompanyAddressFormViewModel ViewModel
        {
            get
            {
                // The cast gives null rather than throwing when another object is the data
                // context.
                return this.DataContext as CompanyAddressFormViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }
    }
}
