/*
 * Shows outgoing payment details in a pane and keeps the selected row across reloads. Rows are
 * loaded from a new database context, either by a date period or by a search predicate, and merged
 * into the existing Payments collection. Pressing Enter builds a search predicate, adds an
 * Outgoing condition to it, then reloads. Edit and delete open a modal form for the parent
 * payment, then reload and reselect the row by its Id. Changing SelectedItem re-evaluates whether
 * the edit and delete commands are enabled.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Payments
{
    /// <summary>
    /// Shared creation policy makes MEF hand out a single instance, so every importer sees the same
    /// Payments collection and selection.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class OutgoingPaymentPaneViewModel : PaneViewModelBase
    {
        private PaymentDetail selectedItem;
        private ObservableCollection<PaymentDetail> payments;


        [ImportingConstructor]
        public OutgoingPaymentPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand, () => false);
            // Edit and delete are enabled only while a row is selected; the SelectedItem setter
            // raises CanExecuteChanged so bound buttons refresh.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            EventHandler = ReloadGridHandler;
        }
        public ReloadGridEvent ReloadGrid
        {
            get { return ReloadGridEvent.Instance; }
        }
        private System.EventHandler _eventHandler;
        public System.EventHandler EventHandler
        {
            get { return _eventHandler; }
            set
            {
                if (Equals(_eventHandler, value)) return;
                _eventHandler = value;
                OnPropertyChanged("EventHandler");
            }
        }
        public ObservableCollection<PaymentDetail> Payments
        {
            get { return payments; }
            set
            {
                if (Equals(payments, value)) return;
                SetProperty(ref payments, value);
            }
        }

        public PaymentDetail SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;
                SetProperty(ref selectedItem, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }
       
        public override void LoadViewModel()
        {
            if (Payments == null) Payments = new ObservableCollection<PaymentDetail>();
            using (var context = new WellaVoDbContext())
            {
                // The selected row's Id is captured before reloading so the row can be found again
                // afterwards; 0 means there is nothing to restore.
                var id = SelectedItem != null ? SelectedItem.Id : 0;
                // The period filter wins over the search predicate and returns outgoing rows only,
                // with the start date inclusive and the end date exclusive; if neither applies, no
                // query runs before the merge.
                if (PeriodChecked != null && (bool)PeriodChecked)
                    context.PaymentDetail.Where(x => x.Outgoing && x.DocumentDate >= StartDate && x.DocumentDate < endDate).Load();
                else if(SearchLambdaExpression != null) 
                    context.PaymentDetail.Where(SearchLambdaExpression as Expression<System.Func<PaymentDetail, bool>>).Load();

                // Payments is passed in rather than reassigned, so bindings keep the same
                // collection instance.
                MergeLeftToRight(context.PaymentDetail.Local, Payments);
                // If the row is gone, SingleOrDefault returns null and the selection clears; it
                // throws if two rows share the Id.
                if (id > 0 && Payments != null) SelectedItem = Payments.SingleOrDefault(x => x.Id == id);
            }
            // The base loads the pane's report list.
            base.LoadViewModel();
        }

        public override void ResetViewModel()
        {
            // The selection is cleared first, so edit and delete are disabled before the rows
            // disappear.
            SelectedItem = null;
            Payments.Clear();
        }
        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;
            SearchLambdaExpression = GetLambdaExpression<PaymentDetail>();

            if (SearchLambdaExpression != null)
            {
                var predicate = SearchLambdaExpression as Expression<System.Func<PaymentDetail, bool>>;
                // The predicate is widened in place, so x => condition becomes x => condition &&
                // x.Outgoing == true. The original parameter is reused so the body stays bound to
                // it.
                Expression param = Expression.PropertyOrField(predicate.Parameters[0], "Outgoing");
                param = Expression.AndAlso(predicate.Body, Expression.Equal(param, Expression.Constant(true)));
                SearchLambdaExpression = Expression.Lambda<System.Func<PaymentDetail, bool>>(param, predicate.Parameters);
            }
            LoadViewModel();
        }
        void SelectRow(long id)
        {
            SelectedItem = Payments.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The selected row is kept so it can be reselected after the dialog closes and the
            // list reloads.
            var id = SelectedItem;
            new FormController<Payment, OutgoingPaymentForm>().ShowDialog();
            LoadViewModel();
            if(id != null)
                SelectRow(id.Id);
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (selectedItem == null) return;
            var id = SelectedItem.Id;
            // Accepted payments open read-only (Show) and others open for editing. The form is
            // keyed by PaymentId, while reselection uses the detail's own Id.
            new FormController<Payment, OutgoingPaymentForm>(SelectedItem.PaymentId, selectedItem.Accepted ? DataAction.Show : DataAction.Edit).ShowDialog();
            LoadViewModel();
            SelectRow(id);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (selectedItem == null) return;

            var id = SelectedItem.Id;
            // After a delete, SelectRow finds no match and the selection becomes null.
            new FormController<Payment, OutgoingPaymentForm>(SelectedItem.PaymentId, DataAction.Delete).ShowDialog();
            LoadViewModel();
            SelectRow(id);
        }

        
        /// <summary>
        /// The signature matches System.EventHandler, and the constructor assigns this handler to
        /// EventHandler.
        /// </summary>
        void ReloadGridHandler(object sender, System.EventArgs e)
        {
            LoadViewModel();
        }
    }
}
