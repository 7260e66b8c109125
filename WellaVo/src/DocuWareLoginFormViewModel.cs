/*
 * Backs the DocuWare login dialog. InitModel loads a stored DocuWare user record for
 * CurrentUserName, and SetPassword can then fill the user name and password from that record. The
 * login command checks the credentials against DocuWare. On success it saves or removes the stored
 * record, writes the application-wide DocuWare settings and initialises the shared DocuWare
 * connection. CurrentUserName has to be set before InitModel, and InitModel before SetPassword,
 * because each step reads state the previous one leaves. Both commands end by invoking
 * CloseAction, which the view installs, with false.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;

namespace WellaVo
{
    /// <summary>
    ///     View Model for DocuWareLoginForm view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DocuWareLoginFormViewModel : BindableBase
    {
        private string docuWareUserName;


        private string currentUserName;
        private bool rememberPassword;

        public DocuWareLoginFormViewModel()
        {
            // The login command gets the password text box control as its parameter, so the
            // password is read from the control when the command runs and is never stored in this
            // view model.
            LoginCommand = new DelegateCommand<IconTextBoxControl>(OnLoginCommand);
            CancelCommand = new DelegateCommand(OnCancelCommand);
        }

        public string DocuWareUserName
        {
            get => docuWareUserName;
            set
            {
                // Like the other setters here, this raises PropertyChanged only when the value
                // really changes, compared ordinally, so rebinding the same text causes no
                // notification.
                if (string.Equals(docuWareUserName, value, StringComparison.Ordinal))
                {
                    return;
                }

                docuWareUserName = value;
                OnPropertyChanged("DocuWareUserName");
            }
        }

        public string CurrentUserName
        {
            get => currentUserName;
            set
            {
                if (string.Equals(currentUserName, value, StringComparison.Ordinal))
                {
                    return;
                }

                currentUserName = value;
                OnPropertyChanged("CurrentUserName");
            }
        }

        public bool RememberPassword
        {
            get => rememberPassword;
            set
            {
                if (rememberPassword == value)
                {
                    return;
                }

                rememberPassword = value;
                OnPropertyChanged("RememberPassword");
            }
        }

        private DelegateCommand<IconTextBoxControl> loginCommand;
        private DelegateCommand cancelCommand;
        private Action<bool> closeAction;

        public DelegateCommand<IconTextBoxControl> LoginCommand
        {
            get => loginCommand;
            set
            {
                if (Equals(loginCommand, value))
                {
                    return;
                }

                loginCommand = value;
                OnPropertyChanged("LoginCommand");
            }
        }

        public DelegateCommand CancelCommand
        {
            get => cancelCommand;
            set
            {
                if (Equals(cancelCommand, value))
                {
                    return;
                }

                cancelCommand = value;
                OnPropertyChanged("CancelCommand");
            }
        }


        /// <summary>
        /// The year is read from the clock once, when the view model is constructed.
        /// </summary>
        private string copyrightText = $"Copyright © {DateTime.Now.Year} Example Software Ltd";

        public Action<bool> CloseAction
        {
            get => closeAction;
            set
            {
                if (Equals(closeAction, value))
                {
                    return;
                }

                closeAction = value;
                OnPropertyChanged("CloseAction");
            }
        }

        public string CopyrightText
        {
            get => copyrightText;
            set
            {
                if (string.Equals(copyrightText, value, StringComparison.Ordinal))
                {
                    return;
                }

                copyrightText = value;
                OnPropertyChanged("CopyrightText");
            }
        }

        /// <summary>
        /// Starts enabled. OnLoginCommand disables it before the permission check and turns it back
        /// on only when permission is denied; on success it stays disabled while the dialog closes.
        /// </summary>
        private bool enableCloseButton = true;
        /// <summary>
        /// Stored credential record loaded by InitModel for CurrentUserName; null when none exists,
        /// which makes SetPassword and InitModel fall back to ApplicationSettings.
        /// </summary>
        private DWUserJson userName;

        public bool EnableCloseButton
        {
            get => enableCloseButton;
            set
            {
                if (enableCloseButton == value)
                {
                    return;
                }

                enableCloseButton = value;
                OnPropertyChanged("EnableCloseButton");
            }
        }

        /// <summary>
        /// With a stored record, it puts the Unprotect results of the stored user and password into
        /// the name and the password box and ticks RememberPassword. Otherwise it only copies a
        /// non-blank ApplicationSettings.DocuWareUser and leaves the password box untouched.
        /// </summary>
        public void SetPassword(IconTextBoxControl passwordBox)
        {
            if (userName != null && !string.IsNullOrWhiteSpace(userName.DWUser) &&
                !string.IsNullOrWhiteSpace(userName.DWUser))
            {
                DocuWareUserName = userName.DWUser.Unprotect();
                passwordBox.Password = userName.DWPassword.Unprotect();
                RememberPassword = true;
            }
            else if (!string.IsNullOrWhiteSpace(ApplicationSettings.DocuWareUser))
            {
                DocuWareUserName = ApplicationSettings.DocuWareUser;
            }
        }

        public void InitModel()
        {
            // Replaces any record loaded earlier, so a later SetPassword or login sees the record
            // for the current CurrentUserName.
            userName = DWUsernameFileHelper.GetUsername(CurrentUserName);
            if (userName != null && !string.IsNullOrWhiteSpace(userName.DWUser) &&
                !string.IsNullOrWhiteSpace(userName.DWUser))
            {
                DocuWareUserName = userName.DWUser.Unprotect();
            }
            else
            {
                // Without a stored record, the name comes from ApplicationSettings.DocuWareUser,
                // whatever it holds, even if it is blank.
                DocuWareUserName = ApplicationSettings.DocuWareUser;
            }
        }

        private void OnLoginCommand(IconTextBoxControl passwordBox)
        {
            // Blank input returns with no message, and EnableCloseButton is left unchanged.
            if (string.IsNullOrWhiteSpace(passwordBox.Password) || string.IsNullOrWhiteSpace(DocuWareUserName))
            {
                return;
            }

            EnableCloseButton = false;

            var hasDocuWareRing =
                DocuwareConnectionHelper.HasPermission(DocuWareUserName, passwordBox.Password);
            // The settings count as valid only when CheckDocuWareSettings returns an empty
            // collection.
            var docuWareSettingsIsValid = DocuwareConnectionHelper.CheckDocuWareSettings().Count == 0;

            // A denied permission shows the alert and stops here, so no settings, stored record or
            // connection are touched.
            if (!hasDocuWareRing)
            {
                Infrastructure.MessageService.MessageService.ShowAlertMessageByConstantName("DocuWareLoginFormMessage");
                EnableCloseButton = true;
                return;
            }

            // Ticked: the Protect results of the name and password are saved under
            // CurrentUserName. Unticked: a record loaded earlier is removed, so the credentials
            // are forgotten.
            if (RememberPassword)
            {
                DWUsernameFileHelper.SaveUsername(CurrentUserName, DocuWareUserName.Protect(),
                    passwordBox.Password.Protect());
            }
            else if (userName != null)
            {
                DWUsernameFileHelper.RemoveUserName(userName);
            }

            ApplicationSettings.DocuWareUser = DocuWareUserName;
            ApplicationSettings.DocuWarePassword = passwordBox.Password.Protect();

            // Both flags need permission and valid settings. For example, permission granted but
            // two settings problems reported gives false, yet the connection below is still
            // initialised.
            ValteMexSettings.HasDocuWare = hasDocuWareRing && docuWareSettingsIsValid;
            ApplicationSettings.HasDocuWareRights = hasDocuWareRing && docuWareSettingsIsValid;

            // The connection gets the plain password, not the protected form written to
            // ApplicationSettings.
            DocuWareConnection.Instance.Initilialize(ValteMexSettings.DocuwareBaseAddress, Data.Models.WellaVoDbContext.GetDatabaseFromConnectionString(),
                DocuWareUserName, passwordBox.Password);

            ShellViewModel.InitilializeDocuWareButton();

            // Passes false just as cancel does, so a caller learns of a successful login from the
            // settings written above, not from DialogResult.
            CloseAction?.Invoke(false);
        }

        private void OnCancelCommand()
        {
            CloseAction?.Invoke(false);
        }
    }
}
