/*
 * Drives the warehouse ribbon tab. Each of five commands asks the region manager to navigate
 * MainRegion to one warehouse pane and then activates that pane type. All five use IsLoggedIn as
 * their CanExecute check, so LoginEventHandler re-raises CanExecuteChanged on each of them after a
 * login change. When the main area tab changes, the edit group is shown only for panes whose type
 * namespace contains the warehouse module's namespace, and the filter group is also hidden for the
 * item-warehouse link pane. The command properties raise PropertyChanged only when a different
 * command object is assigned.
 */
using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;
using WellaVo.Data.Models;
using System.Windows;

namespace WellaVo.Warehouse
{
    [Export]
    public class WarehouseRibbonTabViewModel : RibbonTabViewModelBase
    {
        private Visibility filterGroupVisibility;
        private DelegateCommand showWarehouseGoodsReceiptPaneCommand;
        private DelegateCommand showWarehouseGoodsIssuePaneCommand;
        private DelegateCommand showStockTakeSheetPaneCommand;
        private DelegateCommand showItemWarehouseLinkFormCommand;
        private DelegateCommand showWarehousePaneCommand;

        public WarehouseRibbonTabViewModel()
            : base()
        {
            // The filter group starts hidden and becomes visible only once a tab change selects a
            // matching pane.
            this.filterGroupVisibility = Visibility.Collapsed;

            // IsLoggedIn is polled only when CanExecuteChanged is raised, so the enabled state of
            // these buttons is refreshed only when LoginEventHandler raises it.
            this.ShowWarehouseGoodsReceiptPaneCommand = new DelegateCommand(this.OnShowWarehouseGoodsReceiptPaneCommand, this.IsLoggedIn);
            this.ShowWarehouseGoodsIssuePaneCommand = new DelegateCommand(this.OnShowWarehouseGoodsIssuePaneCommand, this.IsLoggedIn);
            this.ShowStockTakeSheetPaneCommand = new DelegateCommand(this.OnShowStockTakeSheetPaneCommand, this.IsLoggedIn);
            this.ShowItemWarehouseLinkFormCommand = new DelegateCommand(this.OnShowItemWarehouseLinkFormCommand, this.IsLoggedIn);
            this.ShowWarehousePaneCommand = new DelegateCommand(this.OnShowWarehousePaneCommand, this.IsLoggedIn);
        }

        public Visibility FilterGroupVisibility
        {
            get { return this.filterGroupVisibility; }
            set
            {
                if (this.filterGroupVisibility != value)
                {
                    this.filterGroupVisibility = value;
                    this.OnPropertyChanged("FilterGroupVisibility");
                }
            }
        }

        public DelegateCommand ShowWarehousePaneCommand
        {
            get { return this.showWarehousePaneCommand; }
            set
            {
                if (!object.Equals(this.showWarehousePaneCommand, value))
                {
                    this.showWarehousePaneCommand = value;
                    this.OnPropertyChanged("ShowWarehousePaneCommand");
                }
            }
        }

        public DelegateCommand ShowWarehouseGoodsReceiptPaneCommand
        {
            get { return this.showWarehouseGoodsReceiptPaneCommand; }
            set
            {
                if (!object.Equals(this.showWarehouseGoodsReceiptPaneCommand, value))
                {
                    this.showWarehouseGoodsReceiptPaneCommand = value;
                    this.OnPropertyChanged("ShowWarehouseGoodsReceiptPaneCommand");
                }
            }
        }

        public DelegateCommand ShowWarehouseGoodsIssuePaneCommand
        {
            get { return this.showWarehouseGoodsIssuePaneCommand; }
            set
            {
                if (!object.Equals(this.showWarehouseGoodsIssuePaneCommand, value))
                {
                    this.showWarehouseGoodsIssuePaneCommand = value;
                    this.OnPropertyChanged("ShowWarehouseGoodsIssuePaneCommand");
                }
            }
        }

        public DelegateCommand ShowStockTakeSheetPaneCommand
        {
            get { return this.showStockTakeSheetPaneCommand; }
            set
            {
                if (!object.Equals(this.showStockTakeSheetPaneCommand, value))
                {
                    this.showStockTakeSheetPaneCommand = value;
                    this.OnPropertyChanged("ShowStockTakeSheetPaneCommand");
                }
            }
        }

        public DelegateCommand ShowItemWarehouseLinkFormCommand
        {
            get { return this.showItemWarehouseLinkFormCommand; }
            set
            {
                if (!object.Equals(this.showItemWarehouseLinkFormCommand, value))
                {
                    this.showItemWarehouseLinkFormCommand = value;
                    this.OnPropertyChanged("ShowItemWarehouseLinkFormCommand");
                }
            }
        }

        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);

            // The check is a substring match on the namespace, so a pane in WellaVo.Warehouse, or
            // in any namespace containing that text, enables the group; a null SelectedPane gives
            // false.
            this.EditRibbonGroupVisibility = this.SelectedPane != null && this.SelectedPane.GetType().Namespace.Contains("WellaVo.Warehouse");
            // The ternary applies to the whole && expression, and && stops at a false
            // EditRibbonGroupVisibility, so SelectedPane is never dereferenced when null; for
            // ItemsWarehouseLinkPane the edit group shows but the filter group collapses.
            this.FilterGroupVisibility = this.EditRibbonGroupVisibility && this.SelectedPane.GetType() != typeof(ItemsWarehouseLinkPane) ? Visibility.Visible : Visibility.Collapsed;

            // The setter notifies only on a change, so this extra notification makes bindings
            // re-read the visibility after every tab change, even when the value stayed the same.
            this.OnPropertyChanged(() => this.FilterGroupVisibility);
        }

        protected override void LoginEventHandler(bool login)
        {
            // Bindings keep each command's enabled state until CanExecuteChanged fires, so all
            // five must be re-raised here for the buttons to follow a login or logout.
            base.LoginEventHandler(login);
            this.ShowWarehouseGoodsIssuePaneCommand.RaiseCanExecuteChanged();
            this.ShowWarehouseGoodsReceiptPaneCommand.RaiseCanExecuteChanged();
            this.ShowStockTakeSheetPaneCommand.RaiseCanExecuteChanged();
            this.ShowItemWarehouseLinkFormCommand.RaiseCanExecuteChanged();
            this.ShowWarehousePaneCommand.RaiseCanExecuteChanged();
        }

        [CommandSecurity]
        private void OnShowWarehouseGoodsReceiptPaneCommand()
        {
            // The navigation target is the pane class name taken with nameof, so the view must be
            // registered for navigation under that same name, and renaming the class changes the
            // key.
            this.RegionManager.RequestNavigate("MainRegion", new Uri(nameof(WarehouseGoodsReceiptNotePane), UriKind.Relative));
            this.ActivatePane(typeof(WarehouseGoodsReceiptNotePane));
        }

        [CommandSecurity]
        private void OnShowWarehouseGoodsIssuePaneCommand()
        {
            this.RegionManager.RequestNavigate("MainRegion", new Uri(nameof(WarehouseGoodsIssueNotePane), UriKind.Relative));
            this.ActivatePane(typeof(WarehouseGoodsIssueNotePane));
        }

        [CommandSecurity]
        private void OnShowStockTakeSheetPaneCommand()
        {
            this.RegionManager.RequestNavigate("MainRegion", new Uri(nameof(StockTakeSheetPane), UriKind.Relative));
            this.ActivatePane(typeof(StockTakeSheetPane));
        }

        [CommandSecurity]
        private void OnShowItemWarehouseLinkFormCommand()
        {
            // This is the pane for which MainAreaTabChanged hides the filter group while keeping
            // the edit group visible.
            this.RegionManager.RequestNavigate("MainRegion", new Uri(nameof(ItemsWarehouseLinkPane), UriKind.Relative));
            this.ActivatePane(typeof(ItemsWarehouseLinkPane));
        }

        [CommandSecurity]
        private void OnShowWarehousePaneCommand()
        {
            this.RegionManager.RequestNavigate("MainRegion", new Uri(nameof(WarehousePane), UriKind.Relative));
            this.ActivatePane(typeof(WarehousePane));
        }
    }
}
