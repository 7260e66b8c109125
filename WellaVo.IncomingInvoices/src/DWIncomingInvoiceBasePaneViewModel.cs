/*
 * Base for panes that show an archive search dialog in an embedded WebBrowser. The owning view
 * assigns Browser and then triggers loading. LoadData runs a chain of checks: settings errors,
 * rights, and the stored search settings for SettingName. At the first failure it navigates to
 * about:blank; otherwise it navigates to the URL built from the user's credentials and those
 * settings. The refresh command reloads the view model, which runs LoadData again. Subclasses only
 * choose SettingName.
 */
using System;
using System.Windows.Controls;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.IncomingInvoices
{
    public class DWIncomingInvoiceBasePaneViewModel : PaneViewModelBase
    {
        #region Constructor

        public DWIncomingInvoiceBasePaneViewModel()
        {
            this.RefreshWebBrowserCommand = new DelegateCommand(this.OnRefreshWebBrowserCommand);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Key for the stored search settings that LoadData looks up; subclasses set it in their
        /// constructors.
        /// </summary>
        private string settingsName;
        private WebBrowser browser;

        #endregion

        #region Public Properties

        public string SettingName
        {
            get { return this.settingsName; }
            set
            {
                if (string.Equals(this.settingsName, value, StringComparison.Ordinal)) return;
                this.settingsName = value;
                this.OnPropertyChanged("SettingName");
            }
        }

        /// <summary>
        /// Must be assigned before LoadData runs, because every path through LoadData navigates it.
        /// </summary>
        public WebBrowser Browser
        {
            get { return this.browser; }
            set
            {
                if (Equals(this.browser, value)) return;
                this.browser = value;
                this.OnPropertyChanged("Browser");
            }
        }

        #endregion

        #region Override Methods

        protected override void LoadData(WellaVoDbContext db)
        {
            // Any returned message aborts loading and blanks the browser.
            var errorMessages = DocuwareConnectionHelper.CheckDocuWareSettings();
            if (errorMessages.Count > 0)
            {
                MessageService.ShowAlertMessage(errorMessages);
                this.Browser.Navigate("about:blank");
                return;
            }

            // Item1 is the user name and Item2 the password; they are fetched before the rights
            // check.
            var passwordAndUsernameDocuWare = DocuwareConnectionHelper.GetUserNameAndPasswordForDocuWare();
            var password = passwordAndUsernameDocuWare.Item2;
            var userName = passwordAndUsernameDocuWare.Item1;

            if (!ApplicationSettings.HasDocuWareRights)
            {
                Browser.Navigate(new Uri("about:blank"));
                return;
            }

            // Null means no settings exist for this SettingName and organisation name.
            var incomingInvoiceSettings = DocuwareConnectionHelper.GetIncommingInvoiceSettings(this.SettingName, ValteMexSettings.DocuwareOrganisationName);
            if (incomingInvoiceSettings == null)
            {
                Browser.Navigate(new Uri("about:blank"));
                return;
            }

            var searchDialog = DocuWareUrlIntegrationHelper.GetSearchDialog(userName, password, incomingInvoiceSettings.Item1, incomingInvoiceSettings.Item2, ValteMexSettings.DocuwareOrganisationName, ValteMexSettings.DocuwarePassphrase);
            // An empty or whitespace URL falls back to the blank page, since new Uri would throw
            // on it.
            if (!string.IsNullOrWhiteSpace(searchDialog))
            {
                Browser.Navigate(new Uri(searchDialog));
            }
            else
                Browser.Navigate(new Uri("about:blank"));
        }

        private void OnRefreshWebBrowserCommand()
        {
            // Reruns the whole LoadData chain, so changed settings or rights take effect.
            this.LoadViewModel();
        }

        #endregion
    }
}
