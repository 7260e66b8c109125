/*
 * Backs a dialog where the user ticks companies in a list, narrows the visible list with a search
 * text and saves the unticked company ids. The caller passes the full list through InitModel and
 * the dialog window through SetOwner. The view binds to FilteredCompany, SearchText and
 * SaveCommand. Saving stores the unticked ids together with NodeName, sets the owner's dialog
 * result and then calls CloseAction if one is set.
 */
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Persistence;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// MEF creates a new instance for each import, so every dialog gets its own list, search text
    /// and owner.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class DeviceLocationFilterFormViewModel : BindableBase
    {
        private string searchText;
        /// <summary>
        /// Window whose DialogResult is set on save; it is assigned only by SetOwner.
        /// </summary>
        private BaseWindow owner;
        private ObservableCollection<ListItem> filteredCompany;
        private bool isCareGiver;
        /// <summary>
        /// Full list from InitModel; the search only narrows a new collection built from it, so
        /// saving still sees every item.
        /// </summary>
        private ObservableCollection<ListItem> allCompany;
        private string nodeName;
        private DelegateCommand saveCommand;
        private Action closeAction;

        public DeviceLocationFilterFormViewModel()
        {
            SaveCommand = new DelegateCommand(OkCommandExecute);
        }

        /// <summary>
        /// Title text chosen by the flag from InitModel: the care-giver string when true, which is
        /// the default, otherwise the care-recipient string.
        /// </summary>
        public string Header
        {
            get
            {
                if (isCareGiver)
                {
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CareGiver");
                }

                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CareRecipient");
            }
        }

        /// <summary>
        /// Passed with the unticked ids to SaveLocationsFilter when the dialog is saved.
        /// </summary>
        public string NodeName
        {
            get
            {
                return nodeName;
            }

            set
            {
                if (string.Equals(nodeName, value))
                {
                    return;
                }

                nodeName = value;

                OnPropertyChanged("NodeName");
            }
        }

        public ObservableCollection<ListItem> FilteredCompany
        {
            // Rebuilds the collection on every read, so each read returns a new collection;
            // reading before InitModel fails because allCompany is still null.
            get
            {
                InitReportModel();
                return filteredCompany;
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                return saveCommand;
            }

            set
            {
                if (object.Equals(saveCommand, value))
                {
                    return;
                }

                saveCommand = value;

                OnPropertyChanged("SaveCommand");
            }
        }

        public Action CloseAction
        {
            get
            {
                return closeAction;
            }

            set
            {
                if (object.Equals(closeAction, value))
                {
                    return;
                }

                closeAction = value;

                OnPropertyChanged("CloseAction");
            }
        }

        public string SearchText
        {
            get
            {
                return searchText;
            }

            set
            {
                if (string.Equals(searchText, value))
                {
                    return;
                }

                // Raising FilteredCompany makes bound views read it again, which reruns the filter
                // with the new text.
                searchText = value;
                OnPropertyChanged("FilteredCompany");
                OnPropertyChanged("SearchText");
                OnPropertyChanged(() => FilteredCompany);
            }
        }

        /// <summary>
        /// Stores the passed collection itself, not a copy; the two notifications make the view
        /// read Header and the filtered list again.
        /// </summary>
        public void InitModel(ObservableCollection<ListItem> all, bool isCareGiver = true)
        {
            allCompany = all;
            this.isCareGiver = isCareGiver;

            OnPropertyChanged(() => Header);
            OnPropertyChanged(() => FilteredCompany);
        }

        /// <summary>
        /// Works on allCompany, not on the filtered list, so items hidden by the search count too;
        /// e.g. A (id 1, ticked) and B (id 2, unticked) give [1] here and [2] from GetUnChecked.
        /// </summary>
        public List<int> GetSelectedItem()
        {
            return allCompany.Where(n => n.IsChecked).Select(n => n.CompanyId).ToList();
        }

        public List<int> GetUnChecked()
        {
            return allCompany.Where(n => !n.IsChecked).Select(n => n.CompanyId).ToList();
        }

        public void SetOwner(BaseWindow owner)
        {
            this.owner = owner;
        }

        private void InitReportModel()
        {
            // The match is a case-insensitive substring test that lowers both sides; e.g. "ber"
            // matches "Berlin Care". A null or empty search returns all items.
            if (!string.IsNullOrEmpty(searchText))
            {
                filteredCompany = new ObservableCollection<ListItem>(allCompany.Where(x => x.Name.ToLower().Contains(SearchText.ToLower())));
            }
            else
            {
                filteredCompany = new ObservableCollection<ListItem>(allCompany);
            }
        }

        /// <summary>
        /// Saves unchecked entries of the whole list, including items hidden by the search.
        /// Then sets the owner's dialog result and closes; SetOwner
        /// must be called before saving.
        /// </summary>
        private void OkCommandExecute()
        {
            // The store is named after this assembly's simple name.
            var store = new PropertyStore(GetType().Assembly.GetName().Name);
            var list = GetUnChecked();

            store.SaveLocationsFilter(list, NodeName);

            owner.DialogResult = true;

            // CloseAction is optional and is skipped when it is not set.
            if (CloseAction != null)
            {
                CloseAction();
            }
        }
    }
}
