/*
 * Lists the detail records of the single company the database reports as current, in one shared
 * pane view model where only editing can be enabled. LoadData finds that company's id once and
 * caches it. It then eager-loads the related lookup entities into the context, merges the
 * context's local set into the bound list, and restores the earlier selection by company id.
 * Editing opens the company form, then reloads the pane and reselects the edited row.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using MethodDecoratorInterfaces;
using Telerik.Windows.Controls.TreeListView;
using System.Windows.Controls;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MasterCompanyPaneViewModel : CompanyPaneViewModelBase
    {
        private int masterCompanyId;

        [ImportingConstructor]
        public MasterCompanyPaneViewModel() : base()
        {
            // Add and Delete report that they can never execute, so only Edit and the DocuWare
            // command can be enabled.
            AddCommand = new DelegateCommand(OnAddCommand, () => false);  // no add function for master company
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => false);
            ShowDocuWareCommand = new DelegateCommand<WebBrowser>(OnShowDocuWareCommand, x => HasDocuWareRights);
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (CompanyList == null)
                CompanyList = new ObservableCollection<CompanyDetail>();

            // The id is cached in the field, so GetCurrentCompany is queried only on the first
            // load and later loads reuse it.
            if (masterCompanyId < 1)
            {
                var company = db.GetCurrentCompany();
                masterCompanyId = company.Id;
            }

            // The id is captured before the merge so the selection can be restored afterwards; 0
            // means nothing was selected and no reselection happens.
            var companyId = SelectedItem == null ? 0 : SelectedItem.CompanyId;

            db.CompanyDetail
                .Where(x => x.CompanyId == masterCompanyId)
                .Include(x => x.PaymentTerms)
                .Include(x => x.Language)
                .Include(x => x.CompanyAddressCountry)
                .Include(x => x.ShippingAddressCountry)
                .Include(x => x.CompanyContactCountry)
                .Include(x => x.Currency)
                .Load();
            
            // The whole Local set of tracked CompanyDetail entities is merged into CompanyList,
            // not a separate query result.
            MergeLeftToRight(db.CompanyDetail.Local, CompanyList);

            if (companyId > 0)
                SelectedItem = CompanyList.SingleOrDefault(x => x.CompanyId == companyId);
        }

        [CommandSecurity]
        protected override void OnEditCommand()
        {
            if (SelectedItem == null) return;

            // The id is kept in a local so the row can be reselected after LoadViewModel has
            // refreshed the list.
            var companyId = SelectedItem.CompanyId;
            new FormController<Company, CompanyForm>(companyId, DataAction.Edit).ShowDialog();
            LoadViewModel();
            SelectRow (companyId);
        }
    }
}
