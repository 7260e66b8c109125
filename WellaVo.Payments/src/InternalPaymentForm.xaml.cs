/*
 * A window whose grid edits payment-link amounts. The grid's edit events call into the imported
 * view model: beginning an edit records the current amount, validation checks the new amount
 * against limits, and a finished edit that was not cancelled recalculates change.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;

using WellaVo.Infrastructure;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Payments
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class InternalPaymentForm : BaseWindow
    {
        public InternalPaymentForm()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Injection sets the view model as the DataContext; the getter returns null if the
        /// DataContext is another type.
        /// </summary>
        [Import]
        public InternalPaymentFormViewModel ViewModel
        {
            get { return DataContext as InternalPaymentFormViewModel; }
            set
            {
                DataContext = value;
            }
        }

        private void myGridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // A cancelled edit skips recalculation.
            if (e.EditAction == GridViewEditAction.Cancel)
            {
                return;
            }
            var paymentLink = e.Cell.ParentOfType<GridViewRow>().Item as Data.Models.PaymentLink;

            ViewModel.CalculateChange(paymentLink);
        }

        private void myGridView_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            var paymentLink = ((RadRowItem)e.Row).Item as Data.Models.PaymentLink;
            // Keeps the amount held before this edit on the view model.
            ViewModel.OldCellValue = paymentLink.Amount;
        }
        private void myGridView_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            var paymentLink = e.Cell.ParentOfType<GridViewRow>().Item as Data.Models.PaymentLink;
            // Ctrl+Z validates a row that is not in edit mode, and its item is null.
            if (paymentLink == null)
                return;
            Decimal oldCellValue;
            // A value that fails to parse leaves zero.
            Decimal.TryParse(e.OldValue.ToString(), out oldCellValue);
            Decimal newCellValue;
            Decimal.TryParse(Convert.ToString(e.NewValue), out newCellValue);
  
            // With UnusedAmount 50 and old value 20, a new value of 60 passes only if the invoice
            // total is at least 60.
            e.IsValid = newCellValue <= ViewModel.EditObject.UnusedAmount + oldCellValue &&
                newCellValue <= paymentLink.Invoice.TotalAmount;
            if (!e.IsValid)
            {
                e.ErrorMessage = ViewModel.ErrorMessage;
            }
        }
    }
}
