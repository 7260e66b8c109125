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
            // DWIncomingInvoiceBasePaneViewModel.LoadData: the administration stores the to-book
            // queue as the booking proposal, the to-check one as the vendor proposal and the
            // to-pay one as the booked invoice.
            this.SettingName = WellaVo.Data.IncomingInvoiceForm.BookingProposal.ToString();
        }
        #endregion
    }
}
