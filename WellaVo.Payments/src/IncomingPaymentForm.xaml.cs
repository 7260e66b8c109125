/*
 * A window exported through MEF, one new instance per import, whose grid edits the amounts of
 * payment links. Before an edit it saves the row's amount on the view model. Validation then caps
 * the new value by the unused amount plus that old cell value and by the invoice total. After a
 * committed edit the view model recalculates the change.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.GridView;
using WellaVo.Infrastructure;
using System.Windows;
using WellaVo.Data;
using WellaVo.Data.Models;

namespace WellaVo.Payments
{
    [PartCreationPolicy(CreationPolicy.NonShared), Export]
    public partial class IncomingPaymentForm : BaseWindow
    {
        public IncomingPaymentForm()
        {
            InitializeComponent();
        }

        [Import]
        public IncomingPaymentFormViewModel ViewModel
        {
            get { return DataContext as IncomingPaymentFormViewModel; }
            set { DataContext = value; }
        }

        private void myGridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // A cancelled edit leaves the amount unchanged, so no recalculation is needed.
            if (e.EditAction == GridViewEditAction.Cancel)
            {
                return;
            }
            var row = e.Cell.ParentOfType<GridViewRow>();
            PaymentLink _PaymentLink = row.Item as PaymentLink;
            ViewModel.CalculateChange(_PaymentLink);
        }

        private void myGridView_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            var row = e.Row;
            PaymentLink _PaymentLink = row.Item as PaymentLink;
            // The saved amount is stored as OldCellValue on the view model for later use.
            ViewModel.OldCellValue = _PaymentLink.Amount;
        }

        private void myGridView_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            var row = e.Cell.ParentOfType<GridViewRow>();
            PaymentLink _PaymentLink = row.Item as PaymentLink;
            // Ctrl+Z validates a row that is not in edit mode, and its item is null.
            if (_PaymentLink == null)
                return;
            decimal decVal;
            // If parsing fails, TryParse leaves the value at zero.
            decimal.TryParse(e.OldValue.ToString(), out decVal);
            decimal newVal;
            decimal.TryParse(System.Convert.ToString(e.NewValue), out newVal);
            // With an unused amount of 30 and an old value of 20, a new value of 50 passes the
            // first check; it also needs an invoice total of at least 50.
            e.IsValid = newVal <= ViewModel.EditObject.UnusedAmount + decVal && 
                        newVal <= _PaymentLink.Invoice.TotalAmount;
            if(!e.IsValid)
            {
                e.ErrorMessage = ViewModel.ErrorMessage;
            }
        }
    }
}
