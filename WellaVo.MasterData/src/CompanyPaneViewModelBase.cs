/*
 * Shared base for the company list panes. Derived classes supply the filter in
 * SearchLambdaExpression through SetEmptySearchLambda and fill in the add, edit and delete hooks.
 * LoadData queries CompanyDetail with that filter, eager-loads the related entities and merges the
 * results into CompanyList. The selected company is remembered by CompanyId across reloads, and
 * each change of selection re-evaluates the Edit, Delete and DocuWare commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Base of the company panes: lists the company details that SearchLambdaExpression selects;
    /// the panes set that filter and open their forms for add, edit and delete.
    /// </summary>
    public abstract class CompanyPaneViewModelBase : PaneViewModelBase
    {
        private ObservableCollection<CompanyDetail> companyList;
        private CompanyDetail selectedItem;
        private EventHandler eventHandler;

        protected CompanyPaneViewModelBase()
        {
            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            // Edit and Delete are enabled only while a company is selected; the SelectedItem
            // setter raises CanExecuteChanged so the buttons follow the selection.
            this.EditCommand = new DelegateCommand(this.OnEditCommand, () => this.SelectedItem != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.SelectedItem != null);
            // ShowDocuWare can run only when HasDocuWareRights is true, which PrepareDocuware
            // sets.
            this.ShowDocuWareCommand = new DelegateCommand<WebBrowser>(this.OnShowDocuWareCommand, x => this.HasDocuWareRights);
            this.SearchChecked = true;
            this.PeriodChecked = this.IsFilterButtonsEnable = false;
            this.ModuleName = "MasterData";
            // Raising this handler reloads the whole list through LoadViewModel.
            this.EventHandler = (sender, e) => this.LoadViewModel();
            // Runs before the first load, so the derived pane's filter is in place when LoadData
            // casts SearchLambdaExpression.
            this.SetEmptySearchLambda();
            // The list loads once the pane is first shown; search and the reload event refresh it.
            this.LoadViewModel();
        }

        public ObservableCollection<CompanyDetail> CompanyList
        {
            get { return this.companyList; }
            set
            {
                // Skipping an equal value avoids a needless change notification.
                if (Equals(this.companyList, value))
                {
                    return;
                }
                this.companyList = value;
                this.OnPropertyChanged(() => this.CompanyList);
            }
        }

        public CompanyDetail SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (Equals(this.selectedItem, value))
                {
                    return;
                }
                this.SetProperty(ref this.selectedItem, value);
                ((DelegateCommand)this.EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
                this.ShowDocuWareCommand.RaiseCanExecuteChanged();
            }
        }

        public ReloadGridEvent ReloadGrid => ReloadGridEvent.Instance;

        public EventHandler EventHandler
        {
            get { return this.eventHandler; }
            set
            {
                if (Equals(this.eventHandler, value))
                {
                    return;
                }
                this.eventHandler = value;
                this.OnPropertyChanged(() => this.EventHandler);
            }
        }

        protected override void PrepareDocuware()
        {
            // Without DocuWare rights the method returns early and leaves HasDocuWareRights as it
            // was.
            if (!ApplicationSettings.HasDocuWareRights)
            {
                return;
            }
            // The module's file cabinet must also exist; the rights check is repeated in the same
            // expression.
            this.HasDocuWareRights = DocuWareSettingsHelper.IsFileCabinetExists(this.ModuleName) && ApplicationSettings.HasDocuWareRights;
        }

        /// <summary>
        /// Loads the company details that SearchLambdaExpression selects and merges them into
        /// CompanyList, keeping the selected company.
        /// </summary>
        protected override void LoadData(WellaVoDbContext db)
        {
            if (this.CompanyList == null)
            {
                this.CompanyList = new ObservableCollection<CompanyDetail>();
            }
            // Remember the selected company by its id, with 0 meaning none, so that SelectRow can
            // find it again after the merge.
            var companyId = this.SelectedItem == null ? 0 : this.SelectedItem.CompanyId;

            // Load puts the matching companies and their included related entities into the
            // context's Local collection, which the merge then reads.
            db.CompanyDetail
                .Where((Expression<Func<CompanyDetail, bool>>)this.SearchLambdaExpression)
                .Include(x => x.PaymentTerms)
                .Include(x => x.Language)
                .Include(x => x.CompanyAddressCountry)
                .Include(x => x.ShippingAddressCountry)
                .Include(x => x.CompanyContactCountry)
                .Include(x => x.Currency)
                .Load();
            // CompanyList is merged into rather than replaced, so the collection object bound to
            // the grid stays the same.
            this.MergeLeftToRight(db.CompanyDetail.Local, this.CompanyList);

            // For example, if company 12 was selected before the reload, SelectRow(12) picks it
            // out of the merged list again; with nothing selected this step is skipped.
            if (companyId > 0)
            {
                this.SelectRow(companyId);
            }
        }

        public override void ResetViewModel()
        {
            this.SelectedItem = null;
            // CompanyList is null until LoadData first runs, hence the null-conditional call.
            this.CompanyList?.Clear();
            this.HasDocuWareRights = false;
        }

        protected void SelectRow(int companyId)
        {
            // SingleOrDefault gives null when the id is not in the list, which clears the
            // selection; two entries with the same id would throw.
            this.SelectedItem = this.CompanyList?.SingleOrDefault(x => x.CompanyId == companyId);
        }

        /// <summary>
        /// Hook for derived panes to set SearchLambdaExpression; the base version does nothing.
        /// </summary>
        protected virtual void SetEmptySearchLambda()
        {
        }

        protected virtual void OnAddCommand()
        {
        }

        protected virtual void OnEditCommand()
        {
        }

        protected virtual void OnDeleteCommand()
        {
        }

        protected override void OnShowDocuWareCommand(WebBrowser web)
        {
            // The archive is searched by the company's name.
            this.DocuWareSearchTextsList = this.SelectedItem != null && !string.IsNullOrEmpty(this.SelectedItem.Company)
                ? new List<string> { this.SelectedItem.Company }
                : null;
            // With no selected company, or a company with an empty name, the search list is null
            // when the base call runs.
            base.OnShowDocuWareCommand(web);
        }
    }
}
