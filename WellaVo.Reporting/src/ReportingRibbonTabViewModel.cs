using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;

namespace WellaVo.Reporting
{
    /// <summary>
    /// Represents the view-model for the 'Reporting' tab of the main ribbon view.
    /// </summary>
    [Export]
    public class ReportingRibbonTabViewModel : RibbonTabViewModelBase
    {
        public ReportingRibbonTabViewModel()
        {
            // Availability is bound to IsLoggedIn, so the command stays disabled until a user is
            // signed in.
            ShowReportPaneCommand = new DelegateCommand(OnShowReportPaneCommand, IsLoggedIn);
        }

        /// <summary>
        /// Gets or sets the view-model for the 'ReportPane' pane.
        /// </summary>
        [Import]
        public ReportPaneViewModel ReportPaneViewModel 
        {
            get { return this.reportPaneViewModel; }
            set
            {
                // Setting the same instance again raises no PropertyChanged.
                if (object.Equals(this.reportPaneViewModel, value))
                    return;
                this.reportPaneViewModel = value;
                this.OnPropertyChanged("ReportPaneViewModel");
            }
        }
        private ReportPaneViewModel reportPaneViewModel;

        /// <summary>
        /// Gets or sets the show report pane command.
        /// </summary>
        /// <value>The show report pane command.</value>
        public DelegateCommand ShowReportPaneCommand
        {
            get { return this.showReportPaneCommand; }
            set
            {
                if (object.Equals(this.showReportPaneCommand, value))
                    return;
                this.showReportPaneCommand = value;
                this.OnPropertyChanged("ShowReportPaneCommand");
            }
        }
        private DelegateCommand showReportPaneCommand;

        /// <summary>
        /// Handler for main area tab changed events.
        /// </summary>
        /// <param name="e">A <see cref="MainAreaTabChangedEventArgs"/> containing the event data.</param>
        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);
            // The edit group shows only when the selected pane's type lives in a namespace
            // containing "WellaVo.Reporting"; a null selection hides it, and moving a pane type
            // out of that namespace hides the group for it.
            this.EditRibbonGroupVisibility = base.SelectedPane != null && base.SelectedPane.GetType().Namespace.Contains("WellaVo.Reporting");
        }

        /// <summary>
        /// Event-handler for login event.
        /// </summary>
        /// <param name="login"><c>true</c> when login was successfull, <c>false</c> otherwise.</param>
        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);
            // Without this, the ribbon button keeps the enabled state it had before the login or
            // logout, because IsLoggedIn is only re-queried when CanExecuteChanged is raised.
            this.ShowReportPaneCommand.RaiseCanExecuteChanged();
        }

        #region ShowReportPane command

        [CommandSecurity()]
        private void OnShowReportPaneCommand()
        {
            // request navigate to report pane and show it
            base.RegionManager.RequestNavigate("MainRegion", new Uri("ReportPane", UriKind.Relative));
            // Navigation runs first so the pane is loaded into MainRegion before it is activated.
            ActivatePane(typeof(ReportPane));
        }

        #endregion ShowReportPane command
    }
}
