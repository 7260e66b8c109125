/*
 * View model for the employee ribbon tab. ShowEmployeeCommand is enabled only while IsLoggedIn
 * allows it; it navigates MainRegion to EmployeePane and then activates that pane. Login changes
 * re-query the command's enablement, and main-area tab changes toggle the visibility of the edit
 * group.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;

namespace WellaVo.Employee
{
    [Export]
    public class EmployeeRibbonTabViewModel : RibbonTabViewModelBase
    {
        #region Fields
        private DelegateCommand _showEmployeeCommand;
        #endregion

        #region Constructor
        public EmployeeRibbonTabViewModel()
        {
            // IsLoggedIn serves as the can-execute check, so the button stays disabled until a
            // login is reported.
            ShowEmployeeCommand = new DelegateCommand(OnShowEmployeeCommand, IsLoggedIn);
        }
        #endregion

        #region Properties
        public DelegateCommand ShowEmployeeCommand
        {
            get => _showEmployeeCommand;
            set
            {
                if (Equals(_showEmployeeCommand, value)) return;
                _showEmployeeCommand = value;
                OnPropertyChanged(nameof(ShowEmployeeCommand));
            }
        }
        #endregion

        #region Methods

        #region MainAreaTabChanged
        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);
            // Edit controls show only for panes whose type namespace contains WellaVo.Employee; a
            // pane moved to another namespace would lose them.
            EditRibbonGroupVisibility = SelectedPane != null && SelectedPane.GetType().Namespace.Contains("WellaVo.Employee");
        }
        #endregion

        #region LoginEventHandler

        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);
            // Raising CanExecuteChanged after a login or logout makes the ribbon button re-check
            // IsLoggedIn.
            ShowEmployeeCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region ActivatePaneDontSelect
        protected override void ActivatePaneDontSelect(Type paneType)
        {
            // This only delegates to the base behaviour unchanged.
            base.ActivatePaneDontSelect(paneType);
        }
        #endregion

        #region Commands

        #region OnShowEmployeeCommand

        [CommandSecurity]
        private void OnShowEmployeeCommand()
        {
            // Navigation places EmployeePane in MainRegion first, so that ActivatePane can then
            // bring that pane to the front.
            RegionManager.RequestNavigate("MainRegion", new Uri("EmployeePane", UriKind.Relative));

            ActivatePane(typeof(EmployeePane));
        }
        #endregion
        #endregion

        #endregion
    }
}
