/*
 * Lists plain companies in a shared pane: rows that are not care givers, not care recipients, not
 * organisations, and not the current company itself. The current company's id is read once from
 * the database during the first LoadData and baked into the filter as a constant, so the filter
 * must be rebuilt once that id is known. Searching and the empty search both produce
 * SearchLambdaExpression, which LoadViewModel uses to reload the rows. Add, edit and delete open
 * the company form, then refresh the pane and reselect a row.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CompanyPaneViewModel : CompanyPaneViewModelBase
    {
        /// <summary>
        /// Property name on CompanyDetail, used to keep the current company out of the rows.
        /// </summary>
        private const string CompanyIdText = "CompanyId";

        /// <summary>
        /// Stays 0 until the first LoadData; any value below 1 is treated as not yet fetched, so
        /// the fetch repeats on each load until a positive id is stored.
        /// </summary>
        private int masterCompanyId;

        [ImportingConstructor]
        public CompanyPaneViewModel()
        {
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (masterCompanyId < 1)
            {
                masterCompanyId = db.GetCurrentCompany().Id;
                // The filter built before this point holds a constant of 0, because
                // Expression.Constant stores the int value when the tree is built. Rebuilding it
                // here puts the fetched id into the predicate before the base load runs.
                SetEmptySearchLambda();
            }

            base.LoadData(db);
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            if (e.Key != Key.Return)return;

            if (!string.IsNullOrWhiteSpace(SearchFilterText))
            {
                // Company Constraint
                SearchLambdaExpression = GetLambdaExpression<CompanyDetail>();

                var s1Expression = SearchLambdaExpression as Expression<Func<CompanyDetail, bool>>;
                var paramExpression = s1Expression?.Parameters[0];
                Expression isCareGiverExpr = Expression.PropertyOrField(paramExpression, "IsCareGiver");
                Expression isCareRecipientExpr = Expression.PropertyOrField(paramExpression, "IsCareRecipient");
                // The same parameter is used for every member access, so all the parts combine
                // into one lambda with a single parameter.
                var member = Expression.PropertyOrField(paramExpression, CompanyIdText);
                var isOrg = Expression.PropertyOrField(paramExpression, "IsOrganisation");
                isCareGiverExpr = Expression.Not(isCareGiverExpr);
                isCareRecipientExpr = Expression.Not(isCareRecipientExpr);
                var idConstValue = Expression.Constant(masterCompanyId);
                // Built up in three steps. With a current company id of 5, the final predicate
                // reads (!IsCareGiver && !IsCareRecipient) && (!IsOrganisation && (CompanyId != 5
                // && <search body>)).
                s1Expression = Expression.Lambda<Func<CompanyDetail, bool>>(
                    Expression.AndAlso(Expression.NotEqual(member, idConstValue), 
                    s1Expression?.Body), paramExpression);

                s1Expression = Expression.Lambda<Func<CompanyDetail, bool>>(
                    Expression.AndAlso(Expression.Not(isOrg), 
                    s1Expression?.Body), paramExpression);

                SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(Expression.AndAlso(Expression.AndAlso(isCareGiverExpr, isCareRecipientExpr), s1Expression?.Body), paramExpression);
            }
            else
            {
                // Blank or whitespace text drops the text part and keeps only the type constraints
                // and the current company constraint.
                SetEmptySearchLambda();
            }
            LoadViewModel();
        }

        protected override void SetEmptySearchLambda()
        {
            // Company Constraint
            var companyDetailParameterExpression = Expression.Parameter(typeof(CompanyDetail), "x");
            Expression isCareGiverExpr = Expression.PropertyOrField(companyDetailParameterExpression, "IsCareGiver");
            Expression isCareRecipientExpr = Expression.PropertyOrField(companyDetailParameterExpression, "IsCareRecipient");
            Expression isOrgExpr = Expression.PropertyOrField(companyDetailParameterExpression, "IsOrganisation");
            isCareGiverExpr = Expression.Not(isCareGiverExpr);
            isCareRecipientExpr = Expression.Not(isCareRecipientExpr);
            // Starts with !IsCareGiver && !IsCareRecipient; the two steps below wrap it with the
            // organisation test and then the current company test.
            SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(Expression.AndAlso(isCareGiverExpr, isCareRecipientExpr), companyDetailParameterExpression);

            // Company not Organisation
            var s1Expression = SearchLambdaExpression as Expression<Func<CompanyDetail, bool>>;
            s1Expression = Expression.Lambda<Func<CompanyDetail, bool>>(Expression.AndAlso(Expression.Not(isOrgExpr),s1Expression?.Body), companyDetailParameterExpression);
            var member = Expression.PropertyOrField(companyDetailParameterExpression, CompanyIdText);
            // Uses masterCompanyId as it is at this moment, so before the first LoadData this
            // excludes CompanyId 0 instead of the current company.
            SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(Expression.AndAlso(Expression.NotEqual(member, Expression.Constant(masterCompanyId)), s1Expression?.Body), companyDetailParameterExpression);
        }

        [CommandSecurityAttribute]
        protected override void OnAddCommand()
        {
            // Fetch the current data if any, this data needs to be restored after the pane has been refreshed
            var currentSelection = SelectedItem;
            var ctrl = new FormController<Company, CompanyForm>();
            ctrl.ShowDialog();

            // Refresh down
            LoadViewModel();
            // restore][
            if (currentSelection != null)
            {
                // Reselects the previous selection, not the company that was just added.
                SelectRow(currentSelection.CompanyId);
            }
        }

        [CommandSecurityAttribute]
        protected override void OnEditCommand()
        {
            if (SelectedItem == null) return;
            // The id is kept before the dialog so that the edited row can be reselected after
            // LoadViewModel.
            var companyId = SelectedItem.CompanyId;
            var ctrl = new FormController<Company, CompanyForm>(
                companyId,
                DataAction.Edit);
            ctrl.ShowDialog();

            // Refresh down
            LoadViewModel();
            // restore][
            SelectRow(companyId);
        }

        [CommandSecurityAttribute]
        protected override void OnDeleteCommand()
        {
            if (SelectedItem == null) return;
            // The delete dialog opens on the selected company id; the pane then reloads and tries
            // to reselect that same id.
            var companyId = SelectedItem.CompanyId;
            var ctrl = new FormController<Company, CompanyForm>(
                companyId,
                DataAction.Delete);
            ctrl.ShowDialog();

            // Refresh down
            LoadViewModel();
            // restore][
            SelectRow(companyId);
        }
    }
}
