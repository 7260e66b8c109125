/*
 * Hosts a modal credit note dialog whose state and logic live in an imported view model used as
 * the DataContext. Importing the view model wires its close callback and loads its data, and
 * OpenDialog then shows the window and returns the view model's result. Activation triggers
 * mandatory-data and notification checks, and deactivation closes every notification.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Windows;

namespace WellaVo.ServicesDone
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CreditNoteForm : BaseWindow
    {
        public CreditNoteForm()
        {
            InitializeComponent();
        }

        [Import]
        public CreditNoteFormViewModel ViewModel
        {
            get
            {
                return DataContext as CreditNoteFormViewModel;
            }
            set
            {
                SetViewModel(value);
                // Loading runs after SetViewModel, so the view model is already the DataContext
                // and has its close callback.
                ViewModel.LoadData();
            }
        }

        public bool OpenDialog()
        {
            // Reset first, so closing without the view model setting a result returns false.
            ViewModel.DialogResult = false;
            // The first window in the application's collection becomes the owner.
            Owner = Application.Current.Windows[0];
            ShowDialog();
            return ViewModel.DialogResult;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (!ViewModel.IsNotificationShown)
            {
                ViewModel.CheckForMandatoryData();
            }

            ViewModel.CheckForNotifications();
        }

        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            NotificationService.CloseAllNotifications();
        }

        private void SetViewModel(CreditNoteFormViewModel value)
        {
            DataContext = value;

            // An existing close callback is kept.
            if (value.CloseAction == null)
            {
                value.CloseAction = OnCloseForm;
            }
        }

        private void OnCloseForm()
        {
            // The view model's context is disposed before the window closes.
            ViewModel.DbContext.Dispose();
            Close();
        }
    }
}
