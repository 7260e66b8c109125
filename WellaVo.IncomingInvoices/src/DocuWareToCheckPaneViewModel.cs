/*
 * Shared view model for the to-check pane; its only behaviour is selecting the VendorProposal
 * search settings that the base class loads.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.IncomingInvoices
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DocuWareToCheckPaneViewModel : DWIncomingInvoiceBasePaneViewModel
    {
        #region Constructor

        [ImportingConstructor]
        public DocuWareToCheckPaneViewModel()
        {
            this.SettingName = WellaVo.Data.IncomingInvoiceForm.VendorProposal.ToString();
        }
        #endregion
    }
}
