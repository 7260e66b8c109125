/*
 * Backs a grid pane of incoming payment details. LoadData pulls rows into the context's local
 * cache, filtered either by a date period or by a search expression, then merges them into the
 * bound Payments collection and restores the selection by Id. Edit and Delete each open a payment
 * form dialog for the selected row, reload the pane, and reselect the row. Pressing Enter in the
 * search box adds an Incoming condition to the search expression before reloading, and the
 * reload-grid handler also reloads.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
// ReSharper disable InconsistentNaming

// ReSharper disable PropertyChangedEventWithOutParameter
// ReSharper disable ExplicitCallerInfoArgument

namespace WellaVo.Payments
{
    /// <summary>
    /// Shared creation gives every importer the same instance, so Payments and SelectedItem persist
    /// between uses of the pane.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class IncomingPaymentPaneViewModel : PaneViewModelBase
    {
        PaymentDetail              selectedItem_;
        ObservableCollection<PaymentDetail>              payments_;
        EventHandler               eventHandler_;

        [ImportingConstructor]
        public IncomingPaymentPaneViewModel()
        {
            AddCommand    = new DelegateCommand( OnAddCommand   , () => false         );
            // Edit and Delete are enabled only while a row is selected; the SelectedItem setter
            // raises CanExecuteChanged so the buttons track the selection.
            EditCommand   = new DelegateCommand( OnEditCommand  , () => SelectedItem != null );
            DeleteCommand = new DelegateCommand( OnDeleteCommand, () => SelectedItem != null );

            // Stored behind the EventHandler property; invoking it reruns LoadViewModel.
            EventHandler = ReloadGridHandler;
        }

        

        public ReloadGridEvent ReloadGrid
        {
            get { return ReloadGridEvent.Instance; }
        }


        public EventHandler EventHandler
        {
            get
            {
                return eventHandler_;
            }

            set
            {
                if( Equals(eventHandler_, value) ) return;
                eventHandler_ = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<PaymentDetail> Payments
        {
            get
            {
                return payments_;
            }

            set
            {
                if( Equals(payments_, value) ) return;
                SetProperty( ref payments_, value );
            }
        }

        public PaymentDetail SelectedItem
        {
            get
            {
                return selectedItem_;
            }

            set
            {
                // Assigning the same row returns early, so no property or CanExecuteChanged
                // notification is raised.
                if( Equals(selectedItem_, value) ) return;
                SetProperty( ref selectedItem_, value );
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData( WellaVoDbContext db )
        {
            // Created lazily so the merge below always has a target on the first load.
            if( Payments == null ) Payments = new ObservableCollection<PaymentDetail>();

            // The Id is captured before the merge because the merge may replace or drop the
            // selected instance; 0 means there is nothing to reselect.
            var id = SelectedItem != null ? SelectedItem.Id : 0;

            // A checked period takes precedence over the search expression: only incoming rows
            // with StartDate <= DocumentDate < endDate are loaded. Load only fills
            // db.PaymentDetail.Local.
            if( PeriodChecked.HasValue && PeriodChecked.Value )
                db.PaymentDetail.Where( x => x.Incoming && x.DocumentDate >= StartDate
                                            && x.DocumentDate < endDate )
                  .Load();
            else if( SearchLambdaExpression != null )
                db.PaymentDetail.Where( SearchLambdaExpression as Expression<Func<PaymentDetail, bool>> ).Load();

            // Local holds every PaymentDetail tracked by db, not only the rows just queried.
            MergeLeftToRight( db.PaymentDetail.Local, Payments );

            // If the row no longer exists, SingleOrDefault yields null, which clears the selection
            // and disables Edit and Delete.
            if( id > 0 && Payments != null )
                SelectedItem = Payments.SingleOrDefault( x => x.Id == id );
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;

            Payments.Clear();
        }

        public override void OnKeyUpCommand( KeyEventArgs e )
        {
            // Keys other than Enter leave both the expression and the grid unchanged.
            if( e.Key != Key.Return ) return;
            SearchLambdaExpression = GetLambdaExpression<PaymentDetail>();
            
            if( SearchLambdaExpression != null )
            {
                var lambda = SearchLambdaExpression as Expression<Func<PaymentDetail, bool>>;
                // For a search lambda x => cond, the rebuilt lambda is x => cond && x.Incoming ==
                // true; the original parameter is reused so both parts bind to the same x.
                Expression type = Expression.PropertyOrField( lambda.Parameters[ 0 ], "Incoming" );

                type = Expression.AndAlso( lambda.Body, Expression.Equal( type, Expression.Constant( true ) ) );

                SearchLambdaExpression = Expression.Lambda<Func<PaymentDetail, bool>>( type, lambda.Parameters );
            }
            
            // The reload runs even when no search expression was produced.
            LoadViewModel();
        }

        void SelectRow( long id )
        {
            SelectedItem = Payments.SingleOrDefault( x => x.Id == id );
        }

        [CommandSecurity]
        void OnAddCommand()
        {
            // The prior selection is kept so it can be restored after the dialog and the reload.
            var item = SelectedItem;
            new FormController<Payment, IncomingPaymentForm>().ShowDialog();
            LoadViewModel();
            if( item != null ) SelectRow( item.Id );
        }

        [CommandSecurity]
        void OnEditCommand()
        {
            if( SelectedItem == null ) return;
            var   id     = SelectedItem.Id;
            // Accepted payments open the form in EditAccepted mode, and all others in plain Edit.
            // The form receives the parent PaymentId, while reselection uses the detail Id.
            var action = selectedItem_.Accepted ? DataAction.EditAccepted : DataAction.Edit;
            new FormController<Payment, IncomingPaymentForm>( SelectedItem.PaymentId, action ).ShowDialog();
            LoadViewModel();
            SelectRow( id );
        }

        [CommandSecurity]
        void OnDeleteCommand()
        {
            if( SelectedItem == null ) return;
            var id = SelectedItem.Id;
            // The delete happens inside the dialog. Afterwards SelectRow finds nothing for a
            // removed row, which leaves the selection null.
            new FormController<Payment, IncomingPaymentForm>( SelectedItem.PaymentId, DataAction.Delete ).ShowDialog();
            LoadViewModel();
            SelectRow( id );
        }

        void ReloadGridHandler( object sender, EventArgs e )
        {
            LoadViewModel();
        }

    }
}
