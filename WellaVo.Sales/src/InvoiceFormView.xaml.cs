/*
 * Code-behind for an invoice editing window, created fresh per request through MEF, that sends
 * grid edits, payment-term changes, the reverse-charge check box and the amount-paid field to its
 * imported view model for recalculation. Setting the ViewModel property stores it as the
 * DataContext, attaches a grid controller to it and adds a translate item to the note box's
 * context menu. Every other member reads the view model back from DataContext. Key events refresh
 * the grid controller's tool tip. A flag set by the terms control's DataContextChanged skips one
 * due-date recomputation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using WellaVo.Infrastructure;
using WellaVo.Data.Models;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class InvoiceForm : BaseWindow
    {
        #region Constructors
        public InvoiceForm() { InitializeComponent(); }
        #endregion

        #region Import ViewModel
        [Import]
        public InvoiceFormViewModel ViewModel
        {
            // Returns null when the DataContext holds anything else, so the handlers below depend
            // on the setter having run.
            get { return DataContext as InvoiceFormViewModel; }
            set
            {
                // DataContext must be assigned first, because the getter used on the next line and
                // AddTranslateMenuItem both read the view model back from it.
                DataContext = value;
                ViewModel.InvoiceGridControler = new InvoiceGridController(GridView, ViewModel);
                AddTranslateMenuItem();
            }
        }
        #endregion

        #region Private properties
        private bool IsDataContextChanged { get; set; } 
        #endregion


        #region Private methods

        private void AddTranslateMenuItem()
        {
            var vm = this.DataContext as InvoiceFormViewModel;
            System.Windows.Controls.MenuItem addTranslateItem = new System.Windows.Controls.MenuItem
            {
                Command = vm.TranslateCommand,
                InputGestureText = "Ctrl+T",
                Header = vm.TranslateButtonText
            };
            // The item's command and header text are read from the view model when the item is
            // injected, and the lambda passed in does nothing.
            this.tbNote.InjectIntoDefaultMenu(null, (e) => { }, addTranslateItem);
        }
        #endregion

        #region EventHandlers
        private void GridView_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Totals are recomputed from the full line list after each row commit.
            // IsReminderEnabled is then raised so that bindings read it again.
            ViewModel.EditObject.Calculate(ViewModel.GetInvoiceLines());
            ViewModel.RaisePropertyChanged("IsReminderEnabled");
        }

        private void GridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var invoiceLine = e.Cell.ParentOfType<GridViewRow>().Item as InvoiceLineVM;
            if (invoiceLine == null)
                return;

            // Edits in the column at display index 0 are skipped. Any column from index 1 onward
            // recalculates only the edited line.
            if (e.Cell.Column.DisplayIndex >= 1)
            {
                ViewModel.CalculateLine(invoiceLine);
            }          
        }

        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            ViewModel.InvoiceGridControler.CheckToolTip();
        }

        private void Terms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel.EditObject.PaymentTerms == null)
                return;
            // A DataContext change on the terms control sets this flag, so the selection change
            // that follows keeps the existing due date. The flag is cleared afterwards, but only
            // once PaymentTerms is not null.
            if (!IsDataContextChanged)
            {
                PaymentTermsCalculator ptc = new PaymentTermsCalculator();
                if (!ptc.ValidateTerms(ViewModel.EditObject.PaymentTerms.Code))
                    return;
                // The due date is derived from the invoice date and the terms code, and only when
                // the calculator accepts that code.
                ViewModel.EditObject.PaymentDueDate = ptc.GetPaymentDate(ViewModel.EditObject.Date, ViewModel.EditObject.PaymentTerms.Code);
            }
            IsDataContextChanged = false;
        }

        private void CheckBox_ReverceCharge(object sender, RoutedEventArgs e)
        {
            ViewModel.EditObject.Calculate(ViewModel.GetInvoiceLines());           
        }

        private void AmountPaid_LostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.EditObject.Calculate(ViewModel.GetInvoiceLines());
            ViewModel.UpdateReminder();
            // Marking the event handled stops LostFocus from bubbling further once totals and the
            // reminder are refreshed.
            e.Handled = true;
        }

        private void Terms_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsDataContextChanged = true;
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.InvoiceGridControler.CheckToolTip();
        }

        private void OtherExpander_Collapsed(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            RadExpander exp = e.OriginalSource as RadExpander;
            if (exp == null)
                return;
            // Setting IsExpanded back to true whenever an expander raises Collapsed keeps it open.
            exp.IsExpanded = true;
        }

        private void RadCombobox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Backspace is swallowed in the preview phase, so the combo box never receives it.
            if (e.Key == Key.Back)
                e.Handled = true;
        }

        private void MeasureUnitCB_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key other than Return opens the drop-down list.
            if (e.Key != System.Windows.Input.Key.Return)
                (sender as RadComboBox).IsDropDownOpen = true;
        }
        #endregion
    }
}
