/*
 * Lists companies flagged as organisations and opens the organisation form to add, edit or delete
 * them. Every search expression it builds requires IsOrganisation to be true. A typed filter is
 * combined with that test, and a blank filter becomes that test alone. After each dialog closes,
 * the list is reloaded and a row is reselected by company id.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class OrganisationPaneViewModel : CompanyPaneViewModelBase
    {
        /// <summary>
        /// Name of the CompanyDetail member being tested. PropertyOrField resolves it when the
        /// expression is built, so renaming that member makes the build throw.
        /// </summary>
        public const string IsOrganisation = "IsOrganisation";

        [ImportingConstructor]
        public OrganisationPaneViewModel()
        {
        }

        public override void OnKeyUpCommand(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != System.Windows.Input.Key.Return)
                return;
            if (!String.IsNullOrWhiteSpace(this.SearchFilterText))
            {
                // Builds the base filter from SearchFilterText. The organisation test is then
                // placed in front of its body with AndAlso, so only organisations that also match
                // the text are kept.
                SearchLambdaExpression = GetLambdaExpression<CompanyDetail>();
                var lambdaExpr = this.SearchLambdaExpression as Expression<Func<CompanyDetail, bool>>;

                var param = lambdaExpr.Parameters[0];
                Expression isOrgn = Expression.PropertyOrField(param, IsOrganisation);

                this.SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(
                     Expression.AndAlso(Expression.Equal(isOrgn, Expression.Constant(true)), lambdaExpr.Body), param);


            }

            else
                SetEmptySearchLambda();
            // Runs on both branches, so pressing Return with an empty box reloads all
            // organisations.
            LoadViewModel();
        }

        protected override void SetEmptySearchLambda()
        {
            var param = Expression.Parameter(typeof(CompanyDetail), "x");
            Expression isOrgn = Expression.PropertyOrField(param, IsOrganisation);

            SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(
                 Expression.Equal(isOrgn, Expression.Constant(true))
                , param);
        }

        #region Commands


        [CommandSecurity]
        protected override void OnAddCommand()
        {
            var sel = SelectedItem;
            // Key 0 with DataAction.Add opens an empty form. The row selected beforehand is
            // reselected after the reload, since the new company's id is not known here.
            var form = new FormController<Company, OrganisationForm>(0, DataAction.Add, null);
            form.ShowDialog();
            LoadViewModel();
            if (sel != null)
                SelectRow(sel.CompanyId);
        }

        [CommandSecurity]
        protected override void OnEditCommand()
        {
            if (SelectedItem == null)
                return;
            var key = SelectedItem.CompanyId;
            var form = new FormController<Company, OrganisationForm>(key, DataAction.Edit, null);
            form.ShowDialog();
            LoadViewModel();
            SelectRow(key);
        }

        [CommandSecurity]
        protected override void OnDeleteCommand()
        {
            if (SelectedItem == null)
                return;
            var key = SelectedItem.CompanyId;
            var form = new FormController<Company, OrganisationForm>(key, DataAction.Delete, null);
            form.ShowDialog();
            LoadViewModel();
            SelectRow(key);
        }

        #endregion
    }
}
