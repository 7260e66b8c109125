/*
 * Lists care recipient companies in a shared pane and drives the add, edit and delete dialogs for
 * them. Every search lambda it builds over CompanyDetail requires the IsCareRecipient flag to be
 * true: pressing Return either combines the base filter with that flag or, with empty text, uses
 * the flag alone. After each dialog closes, the list is reloaded through LoadViewModel and a row
 * is selected again by CompanyId.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.ResourceLoader;
using System.Windows.Input;

namespace WellaVo.MasterData
{
    /// <summary>
    /// The ViewModel of the CareRecipient pane
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class CareRecipientPaneViewModel : CompanyPaneViewModelBase
    {
        
        /// <summary>
        /// The default constructor
        /// </summary>
		[ImportingConstructor]
        public CareRecipientPaneViewModel() : base() { }

        #region Properties

        public string CareRecipientResource
        {
            get
            {
                // Returns an empty string until the setup table resources are loaded, without
                // calling GetText.
                if (!ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
                {
                    return string.Empty;
                }   
                return ResourceLoaderProvider.SetupTableResourceLoader.GetText(CareRecipient);
            }
        }

        #endregion Properties

        #region base virtual methods

        /// <summary>
        /// Names a member that Expression.PropertyOrField looks up on CompanyDetail at runtime; it
        /// must exist and be boolean for the lambdas below to build.
        /// </summary>
        public const string IsCareRecipient = "IsCareRecipient";
        public const string CareRecipient = "CareRecipient";

        /// <summary>
        /// React on KeyUpCommand
        /// </summary>
        /// <param name="e">The key event arguments</param>
        public override void OnKeyUpCommand(KeyEventArgs e)
        {
           
            // Only Return triggers a search; any other key leaves the current results as they are.
            if (e.Key != Key.Return) return;

            if (!string.IsNullOrWhiteSpace(SearchFilterText))
            {
                // Example: a base lambda x => filter becomes x => x.IsCareRecipient && filter,
                // reusing the original parameter so the old body stays bound to it; AndAlso skips
                // the filter when the flag is false.
                SearchLambdaExpression = GetLambdaExpression<CompanyDetail>();
                var firstExpression = SearchLambdaExpression as Expression<Func<CompanyDetail, bool>>;
                var IsCareRecipientPropertyAccess = Expression.PropertyOrField(firstExpression.Parameters[0], IsCareRecipient);
                var andExpressionMain = Expression.AndAlso(IsCareRecipientPropertyAccess, firstExpression.Body);
                SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(andExpressionMain, firstExpression.Parameters);
            }
            else
            {
                SetEmptySearchLambda();
            }
            // Reload runs in both branches so the list reflects whichever lambda was just set.
            LoadViewModel();
        }

        /// <summary>
        /// Set search lambda to empty search
        /// </summary>
        protected override void SetEmptySearchLambda()
        {
            // Produces x => x.IsCareRecipient, so an empty search still hides companies that are
            // not care recipients.
            var arg = Expression.Parameter(typeof(CompanyDetail), "x");
            var prop = Expression.PropertyOrField(arg, IsCareRecipient);
            SearchLambdaExpression = Expression.Lambda<Func<CompanyDetail, bool>>(prop, arg);
        }

        /// <summary>
        /// Open Add Dialog
        /// </summary>
        [CommandSecurityAttribute]
        protected override void OnAddCommand()
        {
            // The selection is captured before the dialog because LoadViewModel rebuilds the list;
            // afterwards the previously selected row is reselected, not the newly added company.
            var selectedItem = SelectedItem;
            var controller = new FormController<Company, CareRecipientForm>();
            controller.ShowDialog();
            /// Refreshes the listing of persons
            this.LoadViewModel();

            if (selectedItem != null)
            {
                SelectRow(selectedItem.CompanyId);
            }
        }

        /// <summary>
        /// Open Edit Dialog
        /// </summary>
        [CommandSecurityAttribute]
        protected override void OnEditCommand()
        {
            // Without a selection nothing happens; the key is copied first so the same row can be
            // reselected after the reload.
            if (SelectedItem != null)
            {
                var key = SelectedItem.CompanyId;
                var controller = new FormController<Company, CareRecipientForm>(key, DataAction.Edit);
                controller.ShowDialog();
                /// Refreshes the listing of persons
                this.LoadViewModel();
                SelectRow(key);
            }
        }

        /// <summary>
        /// Open a dialog to delete the selected entry
        /// </summary>
        [CommandSecurityAttribute]
        protected override void OnDeleteCommand()
        {
            if (SelectedItem != null)
            {
                var key = SelectedItem.CompanyId;
                // Same flow as edit, with the form opened in Delete mode and the row looked up
                // again by its key afterwards.
                var controller = new FormController<Company, CareRecipientForm>(key, DataAction.Delete);
                controller.ShowDialog();
                /// Refreshes the listing of persons
                this.LoadViewModel();
                SelectRow(key);
            }
        }
        #endregion base virtual methods
    }
}
