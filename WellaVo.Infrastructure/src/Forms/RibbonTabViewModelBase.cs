/*
 * Base view model for a ribbon tab that keeps the tab's header, edit group text and current pane
 * view model in step with panes in the main docking area. The constructor localizes the header
 * from the derived type name and subscribes to LoginEvent and to MainAreaTabChangedEvent through
 * the Prism event aggregator. The MainAreaTabChangedEvent subscription is filtered to panes in the
 * derived class's namespace. When a pane is added, MainAreaTabChanged unhides it, records its view
 * model, updates the edit group text and selects the matching RadRibbonTab in RibbonRegion.
 * Removals go to an overridable hook. Pane and tab lookups go through RegionManager, which MEF
 * fills after construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure.Forms
{
    public class RibbonTabViewModelBase : BindableBase
    {
        private string header = string.Empty;
        private string editRibbonGroupText;
        private bool editRibbonGroupVisibility;
        private bool reportRibbonGroupVisibility;
        private bool refreshButtonVisibility;
        private bool isSelected;
        private PaneViewModelBase selectedPaneViewModel;
        private bool loggedIn;
        private IRegionManager regionManager;

        public RibbonTabViewModelBase()
        {
            const string ribbonTabViewModel = "RibbonTabViewModel";
            // The value is the runtime type name, not an assembly name, so HomeRibbonTabViewModel
            // yields the resource key Strings:Home.
            string assemblyName = GetType().Name;
            Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" +
                                                            assemblyName.Replace(ribbonTabViewModel, string.Empty));
            // The filter passes only panes whose type shares this derived class's namespace, so
            // each module's tab reacts only to its own panes; false makes the aggregator hold this
            // subscriber weakly, and UIThread runs the handler on the dispatcher.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<MainAreaTabChangedEvent>().Subscribe(
                MainAreaTabChanged, ThreadOption.UIThread, false,
                e => e.Pane.GetType().Namespace == GetType().Namespace);
            // Login and logout reach LoginEventHandler on the UI thread, also through a weak
            // subscription.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<LoginEvent>().Subscribe(
                LoginEventHandler, ThreadOption.UIThread, false);
        }

        public string Header
        {
            get { return header; }
            set
            {
                // Every setter here returns early on an unchanged value, so PropertyChanged fires
                // only on a real change; strings compare ordinally, so a case change counts as a
                // change.
                if (string.Equals(header, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                header = value;
                OnPropertyChanged("Header");
            }
        }

        public string EditRibbonGroupText
        {
            get { return editRibbonGroupText; }
            set
            {
                if (string.Equals(editRibbonGroupText, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                editRibbonGroupText = value;
                OnPropertyChanged("EditRibbonGroupText");
            }
        }

        public bool EditRibbonGroupVisibility
        {
            get { return editRibbonGroupVisibility; }
            set
            {
                if (editRibbonGroupVisibility == value)
                {
                    return;
                }
                editRibbonGroupVisibility = value;
                OnPropertyChanged("EditRibbonGroupVisibility");
            }
        }

        public bool ReportRibbonGroupVisibility
        {
            get { return reportRibbonGroupVisibility; }
            set
            {
                if (reportRibbonGroupVisibility == value)
                {
                    return;
                }
                reportRibbonGroupVisibility = value;
                OnPropertyChanged("ReportRibbonGroupVisibility");
            }
        }

        public bool RefreshButtonVisibility
        {
            get { return refreshButtonVisibility; }
            set
            {
                if (refreshButtonVisibility == value)
                {
                    return;
                }
                refreshButtonVisibility = value;
                OnPropertyChanged("RefreshButtonVisibility");
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                {
                    return;
                }
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public PaneViewModelBase SelectedPaneViewModel
        {
            get { return selectedPaneViewModel; }
            set
            {
                if (Equals(selectedPaneViewModel, value))
                {
                    return;
                }
                selectedPaneViewModel = value;
                OnPropertyChanged("SelectedPaneViewModel");
            }
        }

        /// <summary>
        /// Computed on each read from the Shell window's docking control; no change notification is
        /// raised for it.
        /// </summary>
        public RadPane SelectedPane
        {
            get { return GetSelectedPane(); }
        }


        public bool LoggedIn
        {
            get { return loggedIn; }
            set
            {
                if (loggedIn == value)
                {
                    return;
                }
                loggedIn = value;
                OnPropertyChanged("LoggedIn");
            }
        }

        /// <summary>
        /// MEF fills this import after the constructor has run, so it is null inside the
        /// constructor and must be set before any region lookup below.
        /// </summary>
        [Import]
        public IRegionManager RegionManager
        {
            get { return regionManager; }
            set
            {
                if (Equals(regionManager, value))
                {
                    return;
                }
                regionManager = value;
                OnPropertyChanged("RegionManager");
            }
        }

        protected virtual void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            // Until SelectedPaneViewModel is set, no view model name matches the added pane.
            string viewModelName = SelectedPaneViewModel == null ? string.Empty : SelectedPaneViewModel.GetType().Name;
            Type paneType = e.Pane.GetType();

            if (e.Action == PaneAction.Added)
            {
                // For a CustomerPane the expected name is CustomerPaneViewModel; if that view
                // model is already selected, the region is not searched again; otherwise the pane
                // is unhidden and its view model adopted.
                if (viewModelName != paneType.Name + "ViewModel")
                {
                    ActivatePaneDontSelect(paneType);
                }
                // This runs for every Added event, even when the pane was already current, so the
                // edit group label and the selected ribbon tab follow the most recently added
                // pane.
                SetEditRibbonGroupText(paneType);
                SelectRibbonTab();
            }

            if (e.Action == PaneAction.Removed)
            {
                // Removal only calls the hook; SelectedPaneViewModel keeps its value unless a
                // subclass clears it.
                DeactivatePane(e.Pane);
            }
        }

        protected void SelectRibbonTab()
        {
            // The views are copied into a list to use Find; the search is by type name, so
            // HomeRibbonTabViewModel looks for a view whose type is named HomeRibbonTab.
            var views = new List<object>(RegionManager.Regions["RibbonRegion"].Views);
            const string suffix = "ViewModel";
            string className = GetType().Name;
            string tabName = className.Replace(suffix, string.Empty);

            var tab = views.Find(x => x.GetType().Name == tabName) as RadRibbonTab;
            if (!tab.IsSelected)
            {
                tab.IsSelected = true;
            }
        }

        protected virtual void ActivatePaneDontSelect(Type paneType)
        {
            var views = new List<object>(RegionManager.Regions["MainRegion"].Views);
            // The match is on the exact runtime type, so a subclass of paneType is not found; when
            // nothing matches, the method does nothing.
            var pane = views.Find(x => x.GetType().Equals(paneType)) as RadDocumentPane;

            if (pane != null)
            {
                pane.IsHidden = false;
                // The view model is read through a property named ViewModel found by reflection; a
                // value that is not a PaneViewModelBase becomes null.
                SelectedPaneViewModel = pane.GetType().GetProperty("ViewModel").GetValue(pane) as PaneViewModelBase;
            }
        }

        /// <summary>
        /// Same lookup as ActivatePaneDontSelect, but the pane is also selected and made active.
        /// </summary>
        protected void ActivatePane(Type paneType)
        {
            var views = new List<object>(RegionManager.Regions["MainRegion"].Views);
            var pane = views.Find(x => x.GetType().Equals(paneType)) as RadDocumentPane;

            pane.IsHidden = false;
            if (!pane.IsSelected)
            {
                pane.IsSelected = true;
            }
            if (!pane.IsActive)
            {
                pane.IsActive = true;
            }
            SelectedPaneViewModel = pane.GetType().GetProperty("ViewModel").GetValue(pane) as PaneViewModelBase;
        }


        /// <summary>
        /// Empty hook; subclasses override it to react when one of their panes is removed.
        /// </summary>
        protected virtual void DeactivatePane(RadPane pane)
        {
        }

        protected virtual void SetEditRibbonGroupText(Type paneType)
        {
            string paneName = "Pane";
            // The last four characters are cut off, so CustomerPane gives Customer, which becomes
            // the resource key for the edit group label.
            string name = paneType.Name.Substring(0, paneType.Name.Length - paneName.Length);
            EditRibbonGroupText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + name);
        }

        protected RadPane GetSelectedPane()
        {
            RadPane selectedPane = null;
            // Every open window is scanned; the result comes from the last window whose type is
            // named Shell, and is null when no such window is open.
            foreach (Window win in Application.Current.Windows)
            {
                if (win.GetType().Name == "Shell")
                {
                    selectedPane = (win.FindName("MainDock") as RadDocking).ActivePane;
                }
            }
            return selectedPane;
        }

        public bool IsLoggedIn()
        {
            return LoggedIn;
        }

        /// <summary>
        /// Virtual so a tab can do more on login or logout than update LoggedIn, which bindings
        /// observe.
        /// </summary>
        protected virtual void LoginEventHandler(bool login)
        {
            LoggedIn = login;
        }
    }
}
