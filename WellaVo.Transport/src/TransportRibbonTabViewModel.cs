/*
 * Drives the transport ribbon tab. Three commands navigate "MainRegion" to a pane by view name and
 * then activate that pane's type. They can run only while IsLoggedIn allows it, and they re-query
 * that check whenever login changes. On each main-area tab change, the visibility and enabled
 * flags for the ribbon groups are recomputed from the selected pane's type.
 */
using WellaVo.Infrastructure.Forms;
using Microsoft.Practices.Prism.Regions;
using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Transport
{
    [Export]
    public class TransportRibbonTabViewModel : RibbonTabViewModelBase
    {
        // Constructors
        public TransportRibbonTabViewModel()
        {
            // IsLoggedIn is only evaluated again when LoginEventHandler raises CanExecuteChanged.
            this.ShowTransportContractPaneCommand = new DelegateCommand(this.OnShowTransportContractPaneCommand, this.IsLoggedIn);
            this.ShowTruckUsagePaneCommand = new DelegateCommand(this.OnShowTruckUsagePaneCommand, this.IsLoggedIn);
            this.ShowLoadingPointPaneCommand = new DelegateCommand(this.OnLoadingPointPaneCommand, this.IsLoggedIn);
        }

        // Properties
        private bool periodRibbonGroupVisibility;
        public bool PeriodRibbonGroupVisibility { get { return this.periodRibbonGroupVisibility; } set { if (this.periodRibbonGroupVisibility != value) { this.periodRibbonGroupVisibility = value; this.OnPropertyChanged("PeriodRibbonGroupVisibility"); } } }

        private DelegateCommand showTransportContractPaneCommand;
        public DelegateCommand ShowTransportContractPaneCommand { get { return this.showTransportContractPaneCommand; } set { if (!Object.Equals(this.showTransportContractPaneCommand, value)) { this.showTransportContractPaneCommand = value; this.OnPropertyChanged("ShowTransportContractPaneCommand"); } } }

        private DelegateCommand showTruckUsagePaneCommand;
        public DelegateCommand ShowTruckUsagePaneCommand { get { return this.showTruckUsagePaneCommand; } set { if (!Object.Equals(this.showTruckUsagePaneCommand, value)) { this.showTruckUsagePaneCommand = value; this.OnPropertyChanged("ShowTruckUsagePaneCommand"); } } }

        private DelegateCommand showLoadingPointPaneCommand;
        public DelegateCommand ShowLoadingPointPaneCommand { get { return this.showLoadingPointPaneCommand; } set { if (!Object.Equals(this.showLoadingPointPaneCommand, value)) { this.showLoadingPointPaneCommand = value; this.OnPropertyChanged("ShowLoadingPointPaneCommand"); } } }
        
        /// <summary>
        /// Set in the same assignment as EditRibbonGroupVisibility, so the two always hold the same
        /// value.
        /// </summary>
        private bool areFiltersVisble;

        public bool AreFiltersVisble
        {
            get { return areFiltersVisble; }
            set
            {
                if (areFiltersVisble != value)
                {
                    areFiltersVisble = value;
                    OnPropertyChanged("AreFiltersVisble");
                }
            }
        }

        private bool isEnableSearchAndPeriod;

        public bool IsEnableSearchAndPeriod
        {
            get { return isEnableSearchAndPeriod; }
            set
            {
                if (isEnableSearchAndPeriod != value)
                {
                    isEnableSearchAndPeriod = value;
                    OnPropertyChanged("IsEnableSearchAndPeriod");
                }
            }
        }

        //Event handlers

        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);

            // The period group is shown only for DispositionPane.
            this.PeriodRibbonGroupVisibility = this.SelectedPane != null && this.SelectedPane is DispositionPane;
            // True for a selected pane whose type namespace contains "WellaVo.Transport", except
            // DispositionPane. For example, LoadingPointPane gives true, DispositionPane gives
            // false and no selection gives false.
            EditRibbonGroupVisibility = AreFiltersVisble = SelectedPane != null && !(SelectedPane is DispositionPane) && (SelectedPane.GetType().Namespace).Contains("WellaVo.Transport");
            // False only for LoadingPointPane. With no pane selected, this is true.
            IsEnableSearchAndPeriod = !(SelectedPane is LoadingPointPane);
            // Raised unconditionally, so bindings refresh even when a setter saw no change.
            // EditRibbonGroupVisibility is assigned without a change check in this class.
            this.OnPropertyChanged(() => this.PeriodRibbonGroupVisibility);
            this.OnPropertyChanged(() => this.EditRibbonGroupVisibility);
            this.OnPropertyChanged(() => this.AreFiltersVisble);
            this.OnPropertyChanged(() => this.IsEnableSearchAndPeriod);
        }

        protected override void LoginEventHandler(bool login)
        {
            // The base handler runs first, so the login state is updated before the commands
            // re-query it.
            base.LoginEventHandler(login);

            ShowTransportContractPaneCommand.RaiseCanExecuteChanged();
            ShowTruckUsagePaneCommand.RaiseCanExecuteChanged();
            ShowLoadingPointPaneCommand.RaiseCanExecuteChanged();
        }

        //Ribbon Button - Functions

        [CommandSecurity]
        private void OnLoadingPointPaneCommand()
        {
            // Navigation uses the registered view name, and ActivatePane then uses the pane's
            // type.
            RegionManager.RequestNavigate("MainRegion", new Uri("LoadingPointPane", UriKind.Relative));
            ActivatePane(typeof(LoadingPointPane));
        }

        [CommandSecurity]
        private void OnShowTransportContractPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("TransportContractPane", UriKind.Relative));
            ActivatePane(typeof(TransportContractPane));
        }


        [CommandSecurity]
        private void OnShowTruckUsagePaneCommand()
        {
            // The truck-usage command opens DispositionPane, the pane that shows the period group.
            RegionManager.RequestNavigate("MainRegion", new Uri("DispositionPane", UriKind.Relative));
            ActivatePane(typeof(DispositionPane));
        }
    }
}
