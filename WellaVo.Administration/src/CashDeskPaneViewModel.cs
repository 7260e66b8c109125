/*
 * Drives the cash-desk list pane: it holds the loaded CashDeskDetail rows and the selected row,
 * and opens CashDesk form dialogs for add, edit and delete. After each dialog it reloads through
 * LoadViewModel and reselects the row by Id, so the selection survives the reload. Edit and Delete
 * are enabled only while a row is selected, and the SelectedItem setter refreshes their state. One
 * shared instance serves every importer, so its collection and selection are common to all views
 * using it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Data.Entity;
using System.Windows.Controls;
namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class CashDeskPaneViewModel : PaneViewModelBase
    {
        private CashDeskDetail selectedItem;
        private ObservableCollection<CashDeskDetail> cashDeskDetail;
        private EventHandler eventHandler;
        public CashDeskPaneViewModel()
        {
            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            this.EditCommand = new DelegateCommand(this.OnEditCommand, () => this.SelectedItem != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.SelectedItem != null);
            // EventHandler points at ReloadGridHandler, so anything invoking it reloads the pane.
            this.EventHandler = this.ReloadGridHandler;
            HasInitialReceipt = true;
        }
        public ObservableCollection<CashDeskDetail> CashDeskDetail
        {
            get { return this.cashDeskDetail; }
            set
            {
                if (Equals(this.cashDeskDetail, value))
                {
                    return;
                }
                this.cashDeskDetail = value;
                this.OnPropertyChanged(() => this.CashDeskDetail);
            }
        }
        public CashDeskDetail SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (Equals(this.selectedItem, value))
                {
                    return;
                }
                this.selectedItem = value;
                this.OnPropertyChanged(() => this.SelectedItem);
                ((DelegateCommand) this.EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand) this.DeleteCommand).RaiseCanExecuteChanged();
            }
        }
        public EventHandler EventHandler
        {
            get { return eventHandler; }
            set
            {
                if (Equals(eventHandler, value))
                {
                    return;
                }
                eventHandler = value;
                OnPropertyChanged(() => EventHandler);
            }
        }
        /// <summary>
        /// Each read returns ReloadGridEvent.Instance, so every caller gets that same instance.
        /// </summary>
        public ReloadGridEvent ReloadGrid { get { return ReloadGridEvent.Instance; } }
        protected override void LoadData(WellaVoDbContext dbContext)
        {
            // The collection is created only once; later loads keep and update the same instance.
            if (this.CashDeskDetail == null)
            {
                this.CashDeskDetail = new ObservableCollection<CashDeskDetail>();
            }
            // Rows whose DeviceNo equals the fixed identifier, compared without regard to case,
            // are left out of the load.
            dbContext.CashDeskDetail.Where(x=>String.Compare(x.DeviceNo, "90B15223-4291-4E00-8819-9BAD85FCABA3", true)!=0).Load();
            // The selected Id is captured before the merge and restored afterwards; 0 stands for
            // no selection.
            var selectedRowId = this.SelectedItem != null ? this.SelectedItem.Id : 0;
            // Local holds every tracked CashDeskDetail of this context and is passed with the
            // displayed collection to MergeLeftToRight.
            this.MergeLeftToRight(dbContext.CashDeskDetail.Local, this.CashDeskDetail);
            if (selectedRowId > 0 && this.CashDeskDetail != null)
            {
                // If the row no longer exists, SingleOrDefault yields null and the selection is
                // cleared.
                this.SelectedItem = this.CashDeskDetail.SingleOrDefault(x => x.Id == selectedRowId);
            }
        }
        public void ReloadGridHandler(object sender, EventArgs e)
        {
            this.LoadViewModel();
        }
        private void SelectRow(int id)
        {
            // Selecting null disables Edit and Delete through the SelectedItem setter; for
            // example, after a delete the removed Id is no longer found.
            this.SelectedItem = this.CashDeskDetail.SingleOrDefault(x => x.Id == id);
        }
        [CommandSecurity]
        private void OnAddCommand()
        {
            // The current selection is remembered so it can be restored after the add dialog
            // closes and the data reloads.
            CashDeskDetail lastRow = SelectedItem;
            var controller = new FormController<CashDesk, CashDeskForm>();
            controller.ShowDialog();
            this.LoadViewModel();
            if (lastRow != null)
            {
                SelectRow(lastRow.Id);
            }

        }
        [CommandSecurity]
        private void OnEditCommand()
        {
            if (this.SelectedItem != null)
            {
                int lastRow = this.SelectedItem.Id;
                // The selected detail row's Id is passed as the key for the CashDesk form.
                var controller = new FormController<CashDesk, CashDeskForm>(this.SelectedItem.Id, DataAction.Edit);
                controller.ShowDialog();
                this.LoadViewModel();
                SelectRow(lastRow);
            }
        }
        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (this.SelectedItem != null)
            {
                int lastRow = this.SelectedItem.Id;
                var controller = new FormController<CashDesk, CashDeskForm>(this.SelectedItem.Id, DataAction.Delete);
                // After a delete, the reload drops the row and SelectRow finds nothing, which
                // leaves no selection.
                controller.ShowDialog();
                this.LoadViewModel();
                SelectRow(lastRow);
            }
        }
        public override void ResetViewModel()
        {
            // Selection is cleared before the rows so Edit and Delete become disabled; Clear needs
            // LoadData to have created the collection first.
            this.SelectedItem = null;
            this.CashDeskDetail.Clear();
        }
    }
}
