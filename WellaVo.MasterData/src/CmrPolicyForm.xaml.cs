/*
 * Window exported to MEF by type and created anew for each import, so every form gets its own
 * instance; MEF injects the view model as its data context.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CmrPolicyForm : BaseWindow
    {
        public CmrPolicyForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public CmrPolicyFormViewModel ViewModel
        {
            get
            {
                // Yields null if the data context is not this view model type.
                return this.DataContext as CmrPolicyFormViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }
    }
}
