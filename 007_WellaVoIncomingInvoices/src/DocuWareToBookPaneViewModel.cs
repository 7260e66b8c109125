using System.ComponentModel.Composition;

namespace WellaVo.IncomingInvoices
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DocuWareToBookPaneViewModel : DWIncomingInvoiceBasePaneViewModel
    {
        #region Constructor

        [ImportingConstructor]
        public DocuWareToBookPaneViewModel()
        {
            // Selects which archive search settings this pane loads in
            // DWIncomingInvoiceBasePaneViewModel.LoadData.
            this.SettingName = "ToBook";
        }
        #endregion
    }
}
