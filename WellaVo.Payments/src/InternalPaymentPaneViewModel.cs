/*
 * Drives the pane listing internal payment details, leaving out those whose debitor is the current
 * company. LoadData receives a context and loads either the rows dated within the selected period
 * or the rows matching a search expression built when Enter is pressed, then hands them to
 * MergeLeftToRight with Payments and restores the selection by Id. Add, edit and delete open
 * InternalPaymentForm on the parent Payment through its PaymentId; an accepted payment opens in
 * Details mode instead of Update. CheckForMandatoryData checks both the payment and the
 * transaction number series for expiry and for an open series.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Data;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Payments
{
    /// <summary>
    /// The Shared policy makes MEF hand one instance to every importer, so the search expression,
    /// list and selection persist between uses.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class InternalPaymentPaneViewModel : PaneViewModelBase
    {
        private const string NrSeriesEntityPaymentName = "PaymentNo";
        private const string NrSeriesEntityTransactionName = "TransactionNo";
        private PaymentDetail selectedItem;
        private ObservableCollection<PaymentDetail> payments;

        private readonly string numberSeriesHasExpiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private readonly string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");


        [ImportingConstructor]
        public InternalPaymentPaneViewModel()
        {
            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            this.EditCommand = new DelegateCommand(OnEditCommand, () => this.SelectedItem != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.SelectedItem != null);
        }

        public ObservableCollection<PaymentDetail> Payments
        {
            get
            {
                return this.payments;
            }
            set
            {
                if (object.Equals(this.payments, value))
                {
                    return;
                }
                this.SetProperty(ref this.payments, value);
            }
        }

        public PaymentDetail SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                if (object.Equals(this.selectedItem, value))
                {
                    return;
                }
                this.SetProperty(ref this.selectedItem, value);

                (this.EditCommand as DelegateCommand).RaiseCanExecuteChanged();
                (this.DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (this.Payments == null)
            {
                this.Payments = new ObservableCollection<PaymentDetail>();
            }

            // 0L marks no selection; only positive Ids are restored after the merge.
            var id = this.SelectedItem != null ? this.SelectedItem.Id : 0L;
            Company wellaVo = db.GetCurrentCompany();

            // The period takes precedence over any search expression; the upper bound is
            // exclusive, so a detail dated exactly endDate is left out, and a detail with no
            // debitor is kept. When neither branch applies nothing is queried, and the merge works
            // with whatever PaymentDetail entities db already tracks.
            if (PeriodChecked.HasValue && PeriodChecked.Value)
                db.PaymentDetail
                .Where(x => x.Internal && (x.DebitorId == null || x.DebitorId.Value != wellaVo.Id) &&
                    x.DocumentDate >= StartDate && x.DocumentDate < endDate)
                .Load();
            else if(SearchLambdaExpression != null)
            {
                // The condition is appended to the stored expression itself, so each load through
                // this branch adds another copy of it to SearchLambdaExpression.
                AddExpressionCondition(wellaVo);
                db.PaymentDetail.Where((Expression<Func<PaymentDetail, bool>>)SearchLambdaExpression ).Load();
            }

            this.MergeLeftToRight(db.PaymentDetail.Local, this.Payments);

            if (id > 0 && this.Payments != null)
            {
                // SingleOrDefault yields null when the detail is no longer loaded, which clears
                // the selection and disables edit and delete.
                this.SelectedItem = this.Payments.SingleOrDefault(x => x.Id == id);
            }
        }

        public override void ResetViewModel()
        {
            this.SelectedItem = null;
            this.Payments.Clear();
        }

        /// <summary>
        /// Each of the four checks adds its own message, so up to four notifications can result
        /// from one call.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            using (var db = new WellaVoDbContext())
            {
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityPaymentName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityPaymentName));
                }
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityTransactionName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityTransactionName));
                }

                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityPaymentName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityPaymentName));
                }

                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityTransactionName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityTransactionName));
                }
            }
        }

        /// <summary>
        /// Extends the search lambda with Internal &amp; (DebitorId == null || DebitorId.Value !=
        /// wellaVo.Id), the same filter the period query uses. With wellaVo.Id 5, a detail with
        /// DebitorId null or 3 passes and one with 5 is dropped.
        /// </summary>
        void AddExpressionCondition( Company wellaVo)
        {
            Expression<Func<PaymentDetail, bool>> expr = SearchLambdaExpression as Expression<Func<PaymentDetail, bool>>;
            // The new members are built on the search's own parameter, so the added condition and
            // expr.Body refer to the same row.
            MemberExpression left = Expression.PropertyOrField(expr.Parameters[0], "Internal");
            MemberExpression right1 = Expression.PropertyOrField(expr.Parameters[0], "DebitorId");
            MemberExpression right2 = Expression.PropertyOrField(right1, "Value");
            // The constant is typed int to match DebitorId.Value; Expression.NotEqual requires
            // both sides to have the same type.
            Expression right3 = Expression.Constant(wellaVo.Id, typeof(int));
            Expression right4 = Expression.NotEqual(right2, right3);
            Expression right6 = Expression.Equal(right1, Expression.Constant(null, typeof(int?)));
            // OrElse tests the null case first, so Value is only read when DebitorId has a value
            // if the tree is ever run in memory.
            right4 = Expression.OrElse(right6, right4);
            right6 = Expression.And(left, right4);
            Expression body = Expression.AndAlso(expr.Body, right6);
            // Reusing expr.Parameters keeps the combined body bound; a freshly created parameter
            // would leave the original body's references unresolved.
            SearchLambdaExpression = Expression.Lambda<Func<PaymentDetail, bool>>(body, expr.Parameters);
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only Enter starts a search; the expression takes effect in LoadData only while the
            // period is not checked.
            if (e.Key != Key.Enter) return;

            SearchLambdaExpression = GetLambdaExpression<PaymentDetail>();
            LoadViewModel();
        }

        private void SelectRow(long id)
        {
            this.SelectedItem = this.Payments.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            var original = this.SelectedItem;
            // Id 0 is passed because no payment exists yet; afterwards the previous row is
            // restored, not the new payment.
            new FormController<Payment, InternalPaymentForm>(0).ShowDialog();
            LoadViewModel();

            if (original != null)
            {
                // Select original row
                SelectRow(original.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem == null)
            {
                return;
            }
            // The detail's own Id is kept for reselecting, while the form opens on the parent
            // PaymentId, in Details mode for an accepted payment and Update otherwise.
            var id = SelectedItem.Id;

            (new FormController<Payment, InternalPaymentForm>(SelectedItem.PaymentId, 
                selectedItem.Accepted ? DataAction.Details : DataAction.Update)).ShowDialog();
            LoadViewModel();

            SelectRow(id);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem == null)
            {
                return;
            }
            // The form deletes through the parent PaymentId; the detail's Id is kept so SelectRow
            // below clears the selection if the row is gone.
            var row = SelectedItem.Id;
            (new FormController<Payment, InternalPaymentForm>(SelectedItem.PaymentId, DataAction.Delete)).ShowDialog();
            LoadViewModel();

            SelectRow(row);
        }
    }
}
