/*
 * Drives the account list pane: it holds the accounts with their owners, the master company's
 * currency code and the selected row, and exposes add, edit and delete commands. Each command
 * opens AccountForm through FormController as a dialog, then reloads the list from a new
 * WellaVoDbContext and selects a row again by Id. Reloading hands the loaded accounts to
 * MergeLeftToRight with the existing collection rather than assigning a new one.
 * CheckForMandatoryData adds a notification when the account number series has expired or none is
 * open.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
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
    /// The Shared policy makes MEF hand the same instance to every importer, so the list and
    /// selection live as long as the container does.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class AccountPaneViewModel : PaneViewModelBase
    {
        private const string NrSeriesEntityName = "UserAccountNo";
        private Account selectedItem;
        private ObservableCollection<Account> accounts;
        private string currencyCode;

        /// <summary>
        /// Both messages are used as format strings with the series entity name as their only
        /// argument.
        /// </summary>
        private readonly string numberSeriesHasExpiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private readonly string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");
 

        [ImportingConstructor]
        public AccountPaneViewModel()
        {
            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            // Edit and delete are enabled only while a row is selected; the SelectedItem setter
            // raises CanExecuteChanged so bound buttons update.
            this.EditCommand = new DelegateCommand(OnEditCommand, () => this.SelectedItem != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.SelectedItem != null);
        }

        public ObservableCollection<Account> Accounts
        {
            get
            {
                return this.accounts;
            }
            set
            {
                if (object.Equals(this.accounts, value))
                {
                    return;
                }
                this.SetProperty(ref this.accounts, value);
            }
        }

        public string CurrencyCode
        {
            get
            {
                return this.currencyCode;
            }
            set
            {
                // Ordinal comparison skips the change notification when the code is unchanged,
                // including null to null.
                if (String.Equals(this.currencyCode, value, StringComparison.Ordinal))
                    return;
                this.currencyCode = value;
                OnPropertyChanged();
            }
        }

        public Account SelectedItem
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

        public override void LoadViewModel()
        {
            if (this.Accounts == null)
            {
                this.Accounts = new ObservableCollection<Account>();
            }
            using (var db = new WellaVoDbContext())
            {
                // The Id is captured first because db is a new context whose Account objects
                // differ from the one held in SelectedItem; 0 stands for no selection, since only
                // positive Ids are restored below.
                var id = this.SelectedItem != null ? this.SelectedItem.Id : 0;

                CurrencyCode = db.GetMasterCompanyCurrency().Code;

                // Owner is loaded eagerly because the context is disposed at the end of this block
                // while the rows are shown afterwards.
                db.Account.Include(x => x.Owner).Load();

                this.MergeLeftToRight(db.Account.Local, this.Accounts);

                if (id > 0 && this.Accounts != null)
                {
                    // SingleOrDefault gives null when the account is gone, which clears the
                    // selection and disables edit and delete.
                    this.SelectedItem = this.Accounts.SingleOrDefault(x => x.Id == id);
                }
            }
            // The base loads the pane's report list.
            base.LoadViewModel();
        }

        public override void ResetViewModel()
        {
            this.SelectedItem = null;
            this.Accounts.Clear();
        }

        public override void CheckForMandatoryData()
        {
            using (var db = new WellaVoDbContext())
            {
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));
                }
                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityName))
                {
                    NotificationMessages.Add(string.Format(this.noOpenNumberSeries, NrSeriesEntityName));
                }
            }
        }

        private void SelectRow(long id)
        {
            this.SelectedItem = this.Accounts.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            var original = this.SelectedItem;
            // Id 0 is passed because no account exists yet.
            new FormController<Account, AccountForm>(0).ShowDialog();
            LoadViewModel();

            // The newly added account is not selected; the row that was selected before the dialog
            // is restored instead.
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
            // The Id is kept before the dialog so the same account can be found in the reloaded
            // list.
            var id = SelectedItem.Id;
            (new FormController<Account, AccountForm>(SelectedItem.Id, DataAction.Update)).ShowDialog();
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
            // After a delete the account is normally no longer listed, so SelectRow below sets
            // SelectedItem to null.
            var row = SelectedItem.Id;
            (new FormController<Account, AccountForm>(SelectedItem.Id, DataAction.Delete)).ShowDialog();
            LoadViewModel();

            SelectRow(row);
        }
    }
}
