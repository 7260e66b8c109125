/*
 * Code-behind for a credit note window that passes UI events to its view model. Setting the
 * imported ViewModel makes it the DataContext, builds a grid controller over GridView and adds a
 * translate item to the note box's menu, so the other handlers depend on that setter having run.
 * Grid edits, the reverse charge checkbox and the amount paid field each recalculate the credit
 * note from its lines. Choosing payment terms recomputes the due date, except for the first
 * selection change after the terms control gets a new data context.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.Input;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for CreditNoteForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CreditNoteForm : Infrastructure.BaseWindow
    {
        public CreditNoteForm()
        {
            InitializeComponent();
        }

        [Import]
        public CreditNoteFormViewModel ViewModel
        {
            get { return DataContext as CreditNoteFormViewModel; }
            set
            {
                DataContext = value;
                // The controller is built after DataContext is assigned because the getter reads
                // it back, and a value that is not a CreditNoteFormViewModel leaves ViewModel null
                // here.
                ViewModel.CreditNoteGridControler = new CreditNoteGridController(GridView, ViewModel);
                AddTranslateMenuItem();
            }
        }
       

        /// <summary>
        /// Set by Terms_DataContextChanged so that the next terms selection keeps the due date as
        /// loaded instead of recomputing it.
        /// </summary>
        bool IsDataContextChanged { get; set; }

        void AddTranslateMenuItem()
        {
            CreditNoteFormViewModel vm = DataContext as CreditNoteFormViewModel;

            var translateButton = new MenuItem()
            {
                Command = vm.TranslateCommand,
                InputGestureText = "Ctrl+T",
                Header = vm.TranslateButtonText
            };

            tbNote.InjectIntoDefaultMenu(null, args => { }, translateButton);
        }

        private void GridView_RowEditEnded(object sender, Telerik.Windows.Controls.GridViewRowEditEndedEventArgs e)
        {
            // A committed row edit recalculates the whole credit note from all current lines.
            ViewModel.EditObject.Calculate(ViewModel.GetCreditNoteLines());
        }

        private void GridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var row = e.Cell.ParentOfType<GridViewRow>();
            var line = row.Item as CreditNoteLineVM;

            if (line == null)
                return;

            // Only edits in columns at display index 1 or later recalculate the line, so the first
            // column never triggers it.
            if (e.Cell.Column.DisplayIndex >= 1)
            {
                line.Calculate();
            }
        }

        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // The tooltip is checked on both key down and key up.
            ViewModel.CreditNoteGridControler.CheckToolTip();
        }

        private void Terms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This return skips the flag reset below, so a pending data context change still
            // blocks the next selection with terms.
            if (ViewModel.EditObject.PaymentTerms == null)
                return;

            if (!IsDataContextChanged)
            {
                PaymentTermsCalculator calculator = new PaymentTermsCalculator();

                // Terms codes that fail validation leave the existing due date unchanged.
                if (!calculator.ValidateTerms(ViewModel.EditObject.PaymentTerms.Code))
                    return;

                ViewModel.EditObject.PaymentDueDate = calculator.GetPaymentDate(ViewModel.EditObject.Date, ViewModel.EditObject.PaymentTerms.Code);
            }
            IsDataContextChanged = false;

            
        }

        private void CheckBox_ReverceCharge(object sender, RoutedEventArgs e)
        {
            ViewModel.EditObject.Calculate(ViewModel.GetCreditNoteLines());
        }

        private void AmountPaid_LostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.EditObject.Calculate(ViewModel.GetCreditNoteLines());
            // Marking the event handled stops LostFocus from routing further up the tree.
            e.Handled = true;

        }

        private void Terms_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsDataContextChanged = true;
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.CreditNoteGridControler.CheckToolTip();
        }

        private void OtherExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {
            var expander = e.OriginalSource as RadExpander;
            if (expander == null)
                return;

            // Reopening the expander that raised the collapse keeps this section always expanded.
            expander.IsExpanded = true;
        }
    }
}
