/*
 * Hosts an invoice form as a modal window that MEF creates fresh for each import. The imported
 * view model becomes the DataContext, gets a close callback if it has none, and loads its data.
 * OpenDialog returns the view model's DialogResult once the window closes.
 */
using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using System.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.ServicesDone
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class InvoiceForm : BaseWindow
    {
        public InvoiceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigning the view model binds it and then calls LoadData, so it must not be null.
        /// </summary>
        [Import]
        public InvoiceFormViewModel ViewModel
        {
            get { return DataContext as InvoiceFormViewModel; }
            set
            {
                SetViewModel(value);
                ViewModel.LoadData();
            }
        }

        public bool OpenDialog()
        {
            // Starts at false, so closing without the view model setting a result reports false.
            ViewModel.DialogResult = false;
            WindowCollection windows = Application.Current.Windows;
            Owner = windows[0];
            ShowDialog();

            return ViewModel.DialogResult;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // The mandatory-data check is skipped once a notification has been shown.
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

        private void SetViewModel(InvoiceFormViewModel value)
        {
            DataContext = value;
            // Keeps any CloseAction that is already set.
            if (value.CloseAction == null)
            {
                value.CloseAction = new Action(OnCloseForm);
            }
        }

        private void OnCloseForm()
        {
            Close();
        }
    }
}
