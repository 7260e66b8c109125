/*
 * Holds the dialog state for adding or removing one cost-center line of an incoming invoice.
 * InitModel prepares the edited record and loads the master company currency for display. For Add,
 * the record is a new line tied to the invoice passed as the first parameter. IsModelValid
 * combines entity validation with a positive-amount check. SaveChanges only stages an Add or
 * Remove on the shared DbContext and sets DialogResult; it does not call the context's save.
 * Amount writes through to EditObject and re-raises AmountRequired so bindings see the new state.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.IncomingInvoices
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CostCenterFormViewModel : FormViewModelBase<IncomingInvoiceCostCenter>
    {
        #region Contructor

        public CostCenterFormViewModel()
           
        {

        }
        #endregion

        #region Private Fields

        private Currency currency;

        #endregion

        #region Public Properties

        public Currency Currency
        {
            get { return currency; }
            set
            {
                if (Equals(this.currency, value)) return;
                this.currency = value;
                this.OnPropertyChanged(nameof(this.Currency));
            }
        }

        /// <summary>
        /// Is 0 when the edited line has a positive amount and 1 otherwise, including when
        /// EditObject is null. For example, Amount 12.50 gives 0, while 0 or -3 gives 1.
        /// IsModelValid requires 0.
        /// </summary>
        public int AmountRequired => this.EditObject != null && this.EditObject.Amount > 0 ? 0 : 1;

        public decimal Amount
        {
            // Reads EditObject directly, so EditObject must be set by InitModel before anything
            // binds to Amount.
            get { return this.EditObject.Amount; }
            set
            {
                var amount = default(decimal);
                if (this.Amount != value)
                {
                    this.SetProperty(ref amount, value, nameof(this.Amount));
                    // The value lives on EditObject; AmountRequired is raised afterwards because
                    // it derives from that value.
                    this.EditObject.Amount = value;
                    this.OnPropertyChanged(()=>AmountRequired);
                }
            }
        }

        #endregion

        #region Override Methods

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            if (DataAction == DataAction.Add)
            {
                EditObject = new IncomingInvoiceCostCenter();
                // Parameters[0] must be an IncomingInvoice; otherwise `as` yields null and the
                // next line throws.
                EditObject.IncomingInvoice = Parameters[0] as IncomingInvoice;
                EditObject.IncomingInvoiceId = EditObject.IncomingInvoice.Id;
            }

            // Loaded for every action, not only Add.
            Currency = DbContext.GetMasterCompanyCurrency();
        }

        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid
                    && this.AmountRequired == 0;
        }

        public override void SaveChanges()
        {
            // Other actions add or remove nothing here; only DialogResult is set.
            switch (DataAction)
            {
                case DataAction.Add:
                    DbContext.IncomingInvoiceCostCenter.Add(this.EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.IncomingInvoiceCostCenter.Remove(this.EditObject);
                    break;
            }

            DialogResult = true;
        }
        #endregion
    }

}
