/*
 * Ribbon tab view model that opens the booking pane and toggles the booking-specific ribbon
 * controls. The show command uses the base class's IsLoggedIn as its can-execute check and is
 * re-queried on every login event. Each change of the main-area tab recomputes the visibility of
 * the edit and print controls from the namespace of the selected pane.
 */
using System.Windows;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using WellaVo.Infrastructure;

namespace WellaVo.Booking
{
    [Export]
    public class BookingRibbonTabViewModel : WellaVo.Infrastructure.Forms.RibbonTabViewModelBase
    {
        public BookingRibbonTabViewModel()
        {
            // IsLoggedIn is the can-execute predicate, so the command's enabled state only changes
            // in the UI when RaiseCanExecuteChanged is called, as LoginEventHandler does.
            ShowAppointmentPaneCommand = new DelegateCommand(
                OnShowAppointmentPaneCommand,
                this.IsLoggedIn);
            // Hidden at start; MainAreaTabChanged shows it once a pane from the booking namespace
            // is selected.
            this.EditAppointmentRibbonGroupVisibility = false;
        }


        DelegateCommand showAppointmentPaneCommand;
        public DelegateCommand ShowAppointmentPaneCommand
        {
            get { return showAppointmentPaneCommand; }
            set
            {
                // The equality check skips PropertyChanged when the same command instance is
                // assigned again.
                if (Equals(showAppointmentPaneCommand, value)) return;
                showAppointmentPaneCommand = value;
                OnPropertyChanged("ShowAppointmentPaneCommand");
            }
        }

        bool printButtonVisible;
        public bool PrintButtonVisible
        {
            get => printButtonVisible;
            set
            {
                if (printButtonVisible == value)
                {
                    return;
                }

                printButtonVisible = value;
                OnPropertyChanged("PrintButtonVisible");
            }
        }

        bool editAppointmentRibbonGroupVisibility;
        public bool EditAppointmentRibbonGroupVisibility
        {
            get => editAppointmentRibbonGroupVisibility;
            set
            {
                if (editAppointmentRibbonGroupVisibility == value)
                {
                    return;
                }

                editAppointmentRibbonGroupVisibility = value;
                OnPropertyChanged("EditAppointmentRibbonGroupVisibility");
            }
        }

        protected override void MainAreaTabChanged(Infrastructure.Forms.MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);
			// The edit group, print button and edit ribbon group are shown together, only when the
			// selected pane's type lives in a namespace containing "WellaVo.Booking".
			this.EditAppointmentRibbonGroupVisibility = PrintButtonVisible = EditRibbonGroupVisibility = SelectedPane != null && SelectedPane.GetType().Namespace.Contains("WellaVo.Booking");
        }

        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);
            // DelegateCommand does not re-run IsLoggedIn on its own, so without this call bound
            // buttons would keep the enabled state from before the login change.
            this.ShowAppointmentPaneCommand.RaiseCanExecuteChanged();
        }

        [CommandSecurity]
        void OnShowAppointmentPaneCommand()
        {
            // Navigates MainRegion to the view registered as "BookingPane", then activates the
            // pane of that type.
            RegionManager.RequestNavigate("MainRegion", new System.Uri("BookingPane", System.UriKind.Relative));
            ActivatePane(typeof(BookingPane));
        }
    }
}
