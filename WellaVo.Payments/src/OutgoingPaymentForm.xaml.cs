/*
 * Window whose grid edits of payment-link amounts are checked against limits and then passed to
 * the view model. Validation accepts a new amount only if it fits within both the editing object's
 * unused amount plus the cell's old value and the credit note's total. A committed edit asks the
 * view model to recalculate that link. The view model is imported and stored as the DataContext.
 */
namespace WellaVo.Payments
{
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using System.ComponentModel.Composition;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    /// <summary>
    /// Interaction logic for OutgoingPaymentForm.xaml
    /// </summary>
    public partial class OutgoingPaymentForm : BaseWindow
    {
        public OutgoingPaymentForm()
        {
            InitializeComponent();
        }

        [Import]
        public OutgoingPaymentFormViewModel ViewModel
        {
            get
            {
                // Yields null when the DataContext holds another type.
                return this.DataContext as OutgoingPaymentFormViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        #region Event Handler

        private void myGridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // A cancelled edit leaves nothing to recalculate.
            if (e.EditAction == GridViewEditAction.Cancel)
            {
                return;
            }
            PaymentLink paymentLink = e.Cell.ParentOfType<GridViewRow>().Item as PaymentLink;
            ViewModel.CalculateChange(paymentLink);

        }

        #endregion

        private void myGridView_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            PaymentLink item = ((RadRowItem)e.Row).Item as PaymentLink;
            // Keeps the row's amount from before the edit on the view model.
            ViewModel.OldCellValue = item.Amount;
        }

        private void myGridView_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            PaymentLink item = e.Cell.ParentOfType<GridViewRow>().Item as PaymentLink;

            // If pressing Ctrl+Z the item the row is not in edit mode and the item is null.
            if (item == null)
                return;
            decimal d;
            // A value that fails to parse counts as zero.
            decimal.TryParse(e.OldValue.ToString(), out d);            
            decimal newValue;
            decimal.TryParse(System.Convert.ToString(e.NewValue), out newValue);
            // The old amount is added back because it is already counted against the unused
            // amount; with 50 unused and an old value of 20, up to 70 passes if the credit note
            // total allows it.
            e.IsValid = newValue <= ViewModel.EditObject.UnusedAmount + d && newValue <= item.CreditNote.TotalAmount;

            if (!e.IsValid)
                e.ErrorMessage = ViewModel.ErrorMessage;
        }
    }
}
