/*
 * Lists only the company detail rows flagged as care givers in a shared pane, and opens a care
 * giver form for add, edit and delete. Both search paths, Return with search text and the empty
 * search, end in a SearchLambdaExpression whose predicate requires IsCareGiver, and LoadViewModel
 * then reloads the rows with it. Each form command reloads the pane after its dialog closes and
 * then reselects a row by company id.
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
using System.Windows.Controls;
using static WellaVo.Infrastructure.ResourceLoader.ResourceLoaderProvider;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class CareGiverPaneViewModel : CompanyPaneViewModelBase
    {
        // Text Resource identifiers
        public const string CareGiver = "CareGiver";
        
        /// <summary>
        /// Property name on CompanyDetail read through PropertyOrField, so renaming that property
        /// breaks the filter at run time, not at compile time.
        /// </summary>
        public const string IsCareGiver = "IsCareGiver";

        [ImportingConstructor]
        public CareGiverPaneViewModel()
        {
        }

        /// <summary>
        /// Gives an empty string until the setup table resources have loaded, so a binding never
        /// asks for text too early.
        /// </summary>
        public string CareGiverResource => SetupTableResourceLoader.ResourcesLoaded ? SetupTableResourceLoader.GetText(CareGiver) : string.Empty;

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only the Return key triggers a search; any other key leaves the current filter and
            // rows as they are.
            if (e.Key != Key.Return)return;

            if (!string.IsNullOrWhiteSpace(SearchFilterText))
            {
                // Company Constraint
                SearchLambdaExpression = GetLambdaExpression<CompanyDetail>();

                var s1Expression = SearchLambdaExpression as Expression<Func<CompanyDetail, bool>>;
                // The care giver test reuses the base lambda's own parameter, because a lambda
                // body that refers to a different parameter object is rejected when the tree is
                // compiled or translated.
                var paramExpression = s1Expression?.Parameters[0];
                var isCareGiverExpr = Expression.PropertyOrField(paramExpression, IsCareGiver);

                // The result reads x => x.IsCareGiver && <search body>, so a row that matches the
                // text but is not a care giver is dropped.
                SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(Expression.AndAlso(isCareGiverExpr, s1Expression?.Body), paramExpression);
            }
            else
            {
                SetEmptySearchLambda();
            }
            LoadViewModel();
        }

        protected override void SetEmptySearchLambda()
        {
            // Company Constraint
            var companyDetailParameterExpression = Expression.Parameter(typeof(CompanyDetail), "x");
            Expression isCareGiverExpr = Expression.PropertyOrField(companyDetailParameterExpression, IsCareGiver);
            SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(isCareGiverExpr, companyDetailParameterExpression);
        }

        [CommandSecurityAttribute]
        protected override void OnAddCommand()
        {
            // Fetch the current data if any, this data needs to be restored after the pane has been refreshed
            var currentSelection = SelectedItem;
            var ctrl = new FormController<Company, CareGiverForm>();
            ctrl.ShowDialog();

            // Refresh down
            LoadViewModel();
            // restore][
            if (currentSelection != null)
            {
                // Reselects the row that was selected before the dialog, not the newly added one.
                SelectRow(currentSelection.CompanyId);
            }
        }

        [CommandSecurityAttribute]
        protected override void OnEditCommand()
        {
            if (SelectedItem == null) return;
            // The id is taken before the dialog and reload so that the same row can be reselected
            // after the refresh.
            var companyId = SelectedItem.CompanyId;
            var ctrl = new FormController<Company, CareGiverForm>(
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
            var companyId = SelectedItem.CompanyId;
            var ctrl = new FormController<Company, CareGiverForm>(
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
