/*
 * Holds the custom domain list for a pane and the row the user has picked, and runs add, edit and
 * delete through modal DomainForm dialogs. LoadData gets the list from the web API client by
 * database name, not from the context it is given. It then replaces the list and reselects the
 * earlier row by DomainName. Each command opens a FormController dialog, calls LoadViewModel and
 * reselects a row by domain name. Edit and Delete are enabled only while a row is selected, and
 * SelectedItem's setter re-raises their CanExecute.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using WellaVo.Data;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Data.Agent;


namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DomainPaneViewModel : PaneViewModelBase
    {
        #region Fields...

        private CustomDomain selectedItem;

        #endregion

        #region Initialization...

        /// <summary>
        /// Read once at construction and written into each new domain that Add creates; LoadData
        /// asks a fresh context for the name again.
        /// </summary>
        private string DBName;
        public DomainPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            DBName = new WellaVoDbContext().GetDatabaseName();
        }
        #endregion

        #region Properties...

        private List<CustomDomain> customDomainNames;
        public List<CustomDomain> CustomDomainNames
        {
            get
            {
                return customDomainNames;
            }
            set
            {
                // List<T> compares by reference, so assigning the same list instance raises no
                // change notification.
                if (Equals(customDomainNames, value))
                {
                    return;
                }
                customDomainNames = value;
                OnPropertyChanged("CustomDomainNames");
            }
        }


        public CustomDomain SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // Returning early here also skips re-raising CanExecuteChanged for Edit and
                // Delete.
                if (Equals(selectedItem, value))
                {
                    return;
                }
                SetProperty(ref selectedItem, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Command Methods...
        protected override void LoadData(WellaVoDbContext db)
        {
            if (CustomDomainNames == null)
            {
                CustomDomainNames = new List<CustomDomain>();
            }

            // Only the name is kept, because the list is replaced below and the old selected
            // object is matched again by its name.
            var id = SelectedItem?.DomainName;
            var data = WebApiClient.Instance.ListDomains(new WellaVoDbContext().GetDatabaseName());
            // On failure the alert is shown and the previous list and selection stay as they were.
            if (data == null)
            {
                MessageService.ShowAlertMessage("Unable to load domains.");
                return;
            }

            CustomDomainNames = data;

            if (!string.IsNullOrWhiteSpace(id) && CustomDomainNames != null)
            {
                // This match is case-sensitive, unlike SelectRow. "Abc" would not reselect "abc".
                // SingleOrDefault throws if two entries share the name.
                SelectedItem = CustomDomainNames.SingleOrDefault(x => x.DomainName == id);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            // The null-conditional covers a pane that never loaded data.
            CustomDomainNames?.Clear();
        }

        private void SelectRow(string id)
        {
            // Case-insensitive (ignoreCase true). It assumes the list is not null, and it sets
            // null when no row matches.
            SelectedItem = CustomDomainNames.SingleOrDefault(x => string.Compare(x.DomainName, id, true) == 0);
        }


        [CommandSecurity]
        private void OnAddCommand()
        {
            // After adding, the previously selected row is reselected, not the new one. With no
            // earlier selection, the selection is whatever LoadData left.
            var oldItem = SelectedItem;
            new FormController<CustomDomain, DomainForm>(new CustomDomain { DatabaseName= DBName }, 
                DataAction.Create, null).ShowDialog();
            LoadViewModel();
            if (oldItem != null)
            {
                SelectRow(oldItem.DomainName);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            // The name is captured before the dialog, which may change the item that SelectedItem
            // refers to.
            var oldDomain = SelectedItem.DomainName;
            new FormController<CustomDomain, DomainForm>(SelectedItem,
                DataAction.Read, null).ShowDialog();
            LoadViewModel();
            SelectRow(oldDomain);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            var oldDomain = SelectedItem.DomainName;
            new FormController<CustomDomain, DomainForm>(SelectedItem, DataAction.Delete, null).ShowDialog();
            LoadViewModel();
            // If the domain is gone after reload, no row matches and the selection becomes null,
            // which disables Edit and Delete.
            SelectRow(oldDomain);
        }
        #endregion
    }
}
