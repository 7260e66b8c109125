/*
 * Shared view model for the to-pay pane; it only selects the BookedInvoice search settings used by
 * the base class.
 */
using System.ComponentModel.Composition;

namespace WellaVo.IncomingInvoices
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class DocuWareToPayPaneViewModel : DWIncomingInvoiceBasePaneViewModel
    {
        #region Constructor

        [ImportingConstructor]
        public DocuWareToPayPaneViewModel()
        {
            this.SettingName = WellaVo.Data.IncomingInvoiceForm.BookedInvoice.ToString();
        }
        #endregion
    }
}
