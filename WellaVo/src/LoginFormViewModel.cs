/*
 * Runs a login dialog with three flows: entering credentials, picking a company database when the
 * account maps to several, and a password-reset wizard. The next-step command checks the input and
 * asks the web API for the account's company/database pairs. With one pair it logs in at once;
 * with several it shows the selection step. The OK command saves the entered settings, opens a SQL
 * connection on a background task, and loads application and document settings. It then publishes
 * a login event and closes the dialog on the UI thread. The reset wizard is a state machine on
 * ScreenIndex that InitInterface turns into visibility flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Infrastructure.ResourceLoader;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.ServiceLocation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using WPFLocalizeExtension.Extensions;

namespace WellaVo
{
    /// <summary>
    /// With the NonShared policy, MEF builds a new instance for each import, so each dialog starts
    /// with its own field state.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class LoginFormViewModel : BindableBase
    {
        /// <summary>
        /// GetAzureUsername appends this suffix to a bare user name when Azure mode is on.
        /// </summary>
        public const string RendalorDomain = "@rendalor.com";
        public const string AgentResultOk = "ok";
        public const string AgentResultFail = "fail";
        /// <summary>
        /// TryToConnect sets this only after a successful query. OkCommandExecute then hands it to
        /// WellaVoDbContext on the UI thread, after the cached connection string has been cleared.
        /// </summary>
        private string connectionString;
        

        private string _userName;
        private bool _loginStepVisible;
        private string _password;
        private bool _isPasswordChanged;
        private bool _rememberPassword;
        private DelegateCommand<object> _okCommand;
        private DelegateCommand _changePasswordCommand;
        private ICommand _cancelCommand;
        private DelegateCommand<object> _nextStepCommand;
        private DelegateCommand _backCommand;
        private Action _closeAction;
        private bool _dialogResult;
        private string _databaseName;
        private ObservableCollection<Tuple<string, string>> _companies = new ObservableCollection<Tuple<string, string>>();
        /// <summary>
        /// The year comes from the local clock once, when the instance is built.
        /// </summary>
        private string _copyrightText = $"Copyright © {DateTime.Now.Year} RENDALOR GmbH";
        private bool _selectionDatabaseStepVisible;
        private RadWindow _parent;
        private bool _isLoginButtonDefault;
        private string _companyName;
        private string _currentUserName;
        private ImageSource _companyLogo;
        private bool _connected;
        private bool _progressBarVisibility;
        /// <summary>
        /// These two flags start true so the form is usable before any login attempt.
        /// OkCommandExecute turns them off while work runs and restores them on each exit path.
        /// </summary>
        private bool _isGridEnable = true;
        private bool _enableCloseButton = true;
        /// <summary>
        /// Localized texts are resolved once, in field initializers. A language change after the
        /// instance is built does not update them.
        /// </summary>
        private readonly string webApiUnavailable = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WebApiServiceNotAvailable");
        private readonly string invalidUsernameOrPassword = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidUsernameOrPassword");
        private readonly string noDatabaseSelected = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoDatabaseSelected");

        #region Fields

        private readonly string invalidUserName = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidUserName");
        private readonly string invalidCode = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidCode");
        private readonly string invalidRrExpiredCode = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidOrExpiredCode");
        private readonly string codeHasBeenSent = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CodeHasBeenSent");
        private readonly string failedToSendTheCode = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FailedToSendRecoveryEmail");
        private readonly string passwordHasBeenChanged = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PasswordHasBeenChanged");
        private readonly string failedToChangeYourPassword = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FailedToChangeYourPassword");

        private readonly string passwordCanNotBeEmpty = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PasswordCanNotBeEmpty");
        private readonly string passwordsDoesNotMatch = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PasswordsDoesNotMatch");
        private readonly string passwordIsWeak = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PasswordWeak");
        private readonly string forgottenPasswordGuestUsersMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ForgottenPasswordGuestUsersMessage");
        /// <summary>
        /// A value of -1 means the normal login screen. Values 0 to 3 are the reset-wizard screens:
        /// user name, code, new password and message (see InitInterface).
        /// </summary>
        private int _screenIndex = -1;
        private DelegateCommand _passwordNextCommand; 
        private string _codeText;
        /// <summary>
        /// The new-password box and its confirmation box are read directly by ShowErrorMessage and
        /// GetPasswordRestoreObject. The view must assign them before any wizard command runs,
        /// because reading .Password on null throws.
        /// </summary>
        private IconTextBoxControl _password1;
        private IconTextBoxControl _password2;
        /// <summary>
        /// When HaveCode is true, screen 0 skips both the user-name check and the sending of a
        /// code. The wizard then moves straight to code entry.
        /// </summary>
        private bool _haveCode;
        private bool _enterUserNameVisible;
        private bool _enterCodeVisible;
        private bool _showMessageVisible;
        private bool _enterPasswordVisible;

        #endregion

        /// <summary>
        /// Wires every command to its handler. If no database has been saved, it copies
        /// InitialDatabase into the Database setting and persists it, so later reads find a value.
        /// </summary>
        public LoginFormViewModel()
        {
            DialogResult = false;
            PasswordNextCommand = new DelegateCommand(OnPasswordNextCommand);
            OkCommand = new DelegateCommand<object>(OkCommandExecute);
            CancelCommand = new DelegateCommand(CancelCommandExecute);
            NextStepCommand = new DelegateCommand<object>(OnNextStepCommand);
            BackCommand = new DelegateCommand(OnBackCommand);
            ChangePasswordCommand = new DelegateCommand(OnChangePasswordCommand);

            if (string.IsNullOrEmpty(Properties.Settings.Default.Database))
            {
                Properties.Settings.Default.Database = Properties.Settings.Default.InitialDatabase;
                Properties.Settings.Default.Save();
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (string.Equals(_userName, value))
                    return;
                _userName = value;
                OnPropertyChanged(() => UserName);
            }
        }

        public string GetAzureUsername()
        {
            if (!Properties.Settings.Default.WorksWithAzure || string.IsNullOrEmpty(UserName) || UserName.IndexOf("@") != -1)
            {
                return UserName;
            }

            return UserName + RendalorDomain;
        }

        public bool LoginStepVisible
        {
            get { return _loginStepVisible; }
            set
            {
                if (_loginStepVisible == value)
                    return;
                _loginStepVisible = value;

                OnPropertyChanged(() => LoginStepVisible);
            }
        }

        /// <summary>
        /// Holds the plain-text password in memory; only the copy written to settings goes through
        /// Protect.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                if (string.Equals(_password, value))
                    return;
                _password = value;
                OnPropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// Decides where the password is read from. OnNextStepCommand checks the password box
        /// instead of Password when this is true, and SetPasswordChanged then always copies the box
        /// into Password. SetPasswordChanged resets it to false afterwards.
        /// </summary>
        public bool IsPasswordChanged
        {
            get { return _isPasswordChanged; }
            set
            {
                if (_isPasswordChanged == value)
                    return;
                _isPasswordChanged = value;
                OnPropertyChanged(() => IsPasswordChanged);
            }
        }

        public bool RememberPassword
        {
            get { return _rememberPassword; }
            set
            {
                if (_rememberPassword == value)
                    return;
                _rememberPassword = value;
                OnPropertyChanged(() => RememberPassword);
            }
        }

        public DelegateCommand<object> OkCommand
        {
            get { return _okCommand; }
            set
            {
                if (Equals(_okCommand, value))
                    return;
                _okCommand = value;
                OnPropertyChanged(() => OkCommand);
            }
        }

        public DelegateCommand ChangePasswordCommand
        {
            get { return _changePasswordCommand; }
            set
            {
                if (Equals(_changePasswordCommand, value))
                    return;
                _changePasswordCommand = value;
                OnPropertyChanged(() => ChangePasswordCommand);
            }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
            private set
            {
                if (Equals(_cancelCommand, value))
                    return;
                _cancelCommand = value;
                OnPropertyChanged(() => CancelCommand);
            }
        }

        public DelegateCommand<object> NextStepCommand
        {
            get { return _nextStepCommand; }
            set
            {
                if (Equals(_nextStepCommand, value))
                    return;
                _nextStepCommand = value;
                OnPropertyChanged(() => NextStepCommand);
            }
        }

        public DelegateCommand BackCommand
        {
            get { return _backCommand; }
            set
            {
                if (Equals(_backCommand, value))
                    return;
                _backCommand = value;
                OnPropertyChanged(() => BackCommand);
            }
        }

        /// <summary>
        /// Invoked after a successful login and on cancel; the null-conditional call makes an unset
        /// action a no-op.
        /// </summary>
        public Action CloseAction
        {
            get { return _closeAction; }
            set
            {
                if (Equals(_closeAction, value))
                    return;
                _closeAction = value;
                OnPropertyChanged(() => CloseAction);
            }
        }

        /// <summary>
        /// Set to true only at the end of a successful OkCommandExecute; it is reset to false on
        /// cancel and by InitModel.
        /// </summary>
        public bool DialogResult
        {
            get { return _dialogResult; }
            set
            {
                if (_dialogResult == value)
                    return;
                _dialogResult = value;
                OnPropertyChanged(() => DialogResult);
            }
        }

        public string DatabaseName
        {
            get { return _databaseName; }
            set
            {
                if (string.Equals(_databaseName, value))
                    return;
                _databaseName = value;
                OnPropertyChanged(() => DatabaseName);
            }
        }

        /// <summary>
        /// Each tuple holds the key and value of one pair returned by the web API. Item2 is
        /// compared with DatabaseName and assigned to it, so it acts as the database name.
        /// </summary>
        public ObservableCollection<Tuple<string, string>> Companies
        {
            get { return _companies; }
            set
            {
                if (Equals(_companies, value))
                    return;
                _companies = value;
                OnPropertyChanged(() => Companies);
            }
        }

        public string CopyrightText
        {
            get { return _copyrightText; }
            set
            {
                if (string.Equals(_copyrightText, value))
                    return;
                _copyrightText = value;
                OnPropertyChanged(() => CopyrightText);
            }
        }

        public bool SelectionDatabaseStepVisible
        {
            get { return _selectionDatabaseStepVisible; }
            set
            {
                if (_selectionDatabaseStepVisible == value)
                    return;
                _selectionDatabaseStepVisible = value;
                OnPropertyChanged(() => SelectionDatabaseStepVisible);
            }
        }

        /// <summary>
        /// Passed as the owner window for every alert this class shows.
        /// </summary>
        public RadWindow Parent
        {
            get { return _parent; }
            set
            {
                if (Equals(_parent, value))
                    return;
                _parent = value;
                OnPropertyChanged(() => Parent);
            }
        }

        public bool IsLoginButtonDefault
        {
            get { return _isLoginButtonDefault; }
            set
            {
                if (_isLoginButtonDefault == value)
                    return;
                _isLoginButtonDefault = value;
                OnPropertyChanged(() => IsLoginButtonDefault);
            }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                if (string.Equals(_companyName, value))
                    return;
                _companyName = value;
                OnPropertyChanged(() => CompanyName);
            }
        }

        public string CurrentUserName
        {
            get { return _currentUserName; }
            set
            {
                if (string.Equals(_currentUserName, value))
                    return;
                _currentUserName = value;
                OnPropertyChanged(() => CurrentUserName);
            }
        }

        public ImageSource CompanyLogo
        {
            get { return _companyLogo; }
            set
            {
                if (Equals(_companyLogo, value))
                    return;
                _companyLogo = value;
                OnPropertyChanged(() => CompanyLogo);
            }
        }

        public bool Connected
        {
            get { return _connected; }
            set
            {
                if (_connected == value)
                    return;
                _connected = value;
                OnPropertyChanged(() => Connected);
            }
        }

        public bool ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                if (_progressBarVisibility == value)
                    return;
                _progressBarVisibility = value;
                OnPropertyChanged(() => ProgressBarVisibility);
            }
        }

        public bool IsGridEnable
        {
            get { return _isGridEnable; }
            set
            {
                if (_isGridEnable == value)
                    return;
                _isGridEnable = value;
                OnPropertyChanged(() => IsGridEnable);
            }
        }
        public bool EnableCloseButton
        {
            get { return _enableCloseButton; }
            set
            {
                if (_enableCloseButton == value)
                    return;
                _enableCloseButton = value;
                OnPropertyChanged(() => EnableCloseButton);
            }
        }
        /// <summary>
        /// Returns the dialog to the login screen and reloads the saved user, database and remember
        /// flag. Password is cleared first, so a previous value never survives when nothing is
        /// remembered or the saved value is blank.
        /// </summary>
        public void InitModel()
        {
            DialogResult = false;
            ScreenIndex = -1;
            InitInterface();
            RememberPassword = Properties.Settings.Default.RememberPassword;
            Password = string.Empty;
            DatabaseName = Properties.Settings.Default.Database;
            UserName = Properties.Settings.Default.UserId;
            if (RememberPassword)
            {
                var savedPassword = Properties.Settings.Default.Password;
                if (!string.IsNullOrWhiteSpace(savedPassword))
                {
                    // Unprotect reverses the Protect call that OkCommandExecute uses when it
                    // stores the password.
                    Password = savedPassword.Unprotect();
                }
            }

            SelectionDatabaseStepVisible = false;
            IsLoginButtonDefault = false;
        }

        /// <summary>
        /// Copies the password the user typed from the view box into Password. The "******" mask
        /// written back when RememberPassword is on is excluded by the comparison, so the mask is
        /// never taken as a password. Example: the box holds "abc" and Password is "xyz", so
        /// Password becomes "abc" and the box shows the mask, or is emptied if nothing is
        /// remembered. The box "******" with IsPasswordChanged false leaves Password unchanged.
        /// </summary>
        private void SetPasswordChanged(object parameter)
        {
            var passwordBox = parameter as IconTextBoxControl;
            if (IsPasswordChanged || (!string.IsNullOrWhiteSpace(passwordBox.Password) &&
                                      string.Compare(passwordBox.Password, "******") != 0 &&
                                      string.Compare(passwordBox.Password, Password) != 0))
            {
                Password = passwordBox.Password;
                if (RememberPassword)
                    passwordBox.Password = "******";
                else
                    passwordBox.Password = string.Empty;
                IsPasswordChanged = false;
            }
        }

        /// <summary>
        /// Logs in to the chosen database. It refuses to run without a database, prepares the UI,
        /// then does the saving, connecting and settings loading on a background task. The final UI
        /// updates are marshalled back to the dispatcher.
        /// </summary>
        private void OkCommandExecute(object parameter)
        {
            if (string.IsNullOrWhiteSpace(DatabaseName))
            {
                MessageService.ShowAlertMessage(noDatabaseSelected, Parent);
                return;
            }
            // Invoke runs synchronously. When the caller is already on the UI thread (as from
            // OnNextStepCommand), the body runs inline before the background work starts.
            Application.Current.Dispatcher.Invoke(() =>
            {
                EnableCloseButton = false;
                Mouse.OverrideCursor = Cursors.Wait;
                ProgressBarVisibility = true;
                IsGridEnable = false;
                SetPasswordChanged(parameter);
            });
            
            // Panes from a previous session are removed before the new connection replaces the
            // shared connection state.
            ClosePanes();

            // Settings are saved before Login, so the user name and remember choice persist even
            // when the connection then fails.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Properties.Settings.Default.RememberPassword = RememberPassword;
                Properties.Settings.Default.UserId = UserName;
                // Forcing this false makes BuildConnectionString put the entered password in the
                // connection string instead of using integrated security.
                Properties.Settings.Default.IntegratedLogin = false;
                if (RememberPassword)
                {
                    Properties.Settings.Default.Password = Password.Protect();
                }
                else
                {
                    Properties.Settings.Default.Password = string.Empty;
                }
                Properties.Settings.Default.Save();

                // On failure TryToConnect has already reported the error and restored the UI. The
                // task then ends normally, so the OnlyOnFaulted continuation does not run a second
                // time.
                Connected = Login();
                if (!Connected)
                    return;
                LoadApplicationSettings();
                // HasDocuWare is set by LoadDocuWareSettings inside LoadApplicationSettings, so
                // that call must come first. Both the setting and the permission check must pass.
                ApplicationSettings.HasDocuWareRights = ValteMexSettings.HasDocuWare && DocuwareConnectionHelper.HasPermission();
                if (ApplicationSettings.HasDocuWareRights)
                {
                    var userNamePassword = DocuwareConnectionHelper.GetUserNameAndPasswordForDocuWare();
                    DocuWareConnection.Instance.Initilialize(ValteMexSettings.DocuwareBaseAddress,DatabaseName,userNamePassword?.Item1, userNamePassword?.Item2);
                }
                else
                {
                    DocuWareConnection.Instance.Disconect();
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShellViewModel.InitilializeDocuWareButton();
                    // The cached connection string is cleared before the new one is set, so the
                    // context picks up the string of this login.
                    WellaVoDbContext.ClearConnectionString();
                    WellaVoDbContext.ConnectionString = connectionString;
                    DocuWareSettingsHelper.Initialize();
                    ProgressBarVisibility = false;
                    IsGridEnable = true;
                    EnableCloseButton = true;
                    Mouse.OverrideCursor = null;
                    DialogResult = true;

                    if (!ApplicationSettings.HasDocuWareRights)
                    {
                        DocuWareConnection.Instance.HasDocuWareConnection = false;
                    }
                    // Connected is always true at this point, because a failed login returned
                    // earlier.
                    ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<LoginEvent>().Publish(Connected);
                    CloseAction?.Invoke();
                });
                
            }).ContinueWith(t =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                    ProgressBarVisibility = false;
                    IsGridEnable = true;
                    EnableCloseButton = true;
                    App.HandleException(t.Exception);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);

        }

        /// <summary>
        /// Closes without logging in; DialogResult stays false so the caller can tell a cancel from
        /// a success.
        /// </summary>
        private void CancelCommandExecute()
        {
            DialogResult = false;
            CloseAction?.Invoke();
        }

        /// <summary>
        /// Handles the first step. It checks that the user name is present and that a password
        /// exists: the stored Password when IsPasswordChanged is false, the box text when it is
        /// true. It then fetches the account's company/database pairs from the web API and either
        /// logs in directly or shows the selection step.
        /// </summary>
        private void OnNextStepCommand(object parameter)
        {
            var passwordBox = parameter as IconTextBoxControl;
            if (string.IsNullOrWhiteSpace(UserName) ||
                ((string.IsNullOrWhiteSpace(Password) && !IsPasswordChanged) ||
                (string.IsNullOrWhiteSpace(passwordBox.Password) && IsPasswordChanged)))
            {
                MessageService.ShowAlertMessage(invalidUsernameOrPassword, Parent);
                return;
            }
            // Keeps DatabaseName as it was before the collection is emptied.
            var db = DatabaseName;
            Companies.Clear();
            DatabaseName = db;
            Mouse.OverrideCursor = Cursors.Wait;
            var upn = GetAzureUsername();
            // Synchronous call on the UI thread; the wait cursor is reset on every early exit.
            var connAccessible = WebApiClient.Instance.IsAgentAccessible();

            if (!connAccessible)
            {
                Mouse.OverrideCursor = null;
                MessageService.ShowAlertMessage(webApiUnavailable, Parent);
                return;
            }

            Companies = GetCompanyWithDatabaseListWebApi(upn);

            Mouse.OverrideCursor = null;

            // An empty list is reported with the same message as bad credentials, so the two cases
            // look alike to the user.
            if (Companies == null || !Companies.Any())
            {
                MessageService.ShowAlertMessage(invalidUsernameOrPassword, Parent);
                return;
            }
            // With exactly one pair, the database is chosen automatically and the login proceeds
            // without showing the selection step.
            if (Companies.Count == 1)
            {
                DatabaseName = Companies[0].Item2;
                OkCommandExecute(parameter);
                return;
            }
            // A previously chosen database is kept only if it is still in the list, compared
            // case-insensitively. Example: "DB_A" is kept when the list holds "db_a". Otherwise it
            // becomes null, and OkCommandExecute will refuse until the user picks one.
            if (!string.IsNullOrWhiteSpace(DatabaseName) && 
                !Companies.Any(x => x.Item2.Equals(DatabaseName, StringComparison.OrdinalIgnoreCase)))
            {
                DatabaseName = null;
            }
            LoginStepVisible = false;
            SelectionDatabaseStepVisible = true;
            IsLoginButtonDefault = true;
            Mouse.OverrideCursor = null;
            IsGridEnable = true;
            ProgressBarVisibility = false;
            EnableCloseButton = true;
        }
        /// <summary>
        /// Steps back one screen; leaving the code screen clears the typed code. Example: from 1,
        /// CodeText is cleared and the user-name screen shows. At -1 the index stays -1,
        /// InitInterface re-shows the login step and the database selection step is hidden.
        /// </summary>
        public void OnBackCommand()
        {
            if (ScreenIndex == 1) CodeText = string.Empty;
            if (ScreenIndex > -1) ScreenIndex--;
            InitInterface();
            if (ScreenIndex == -1)
            {
                SelectionDatabaseStepVisible = false;
                IsLoginButtonDefault = false;
            }
        }

        /// <summary>
        /// Turns the web API's key/value pairs into tuples; returns an empty collection, never
        /// null, when nothing comes back.
        /// </summary>
        private ObservableCollection<Tuple<string, string>> GetCompanyWithDatabaseListWebApi(string username)
        {
            var list = new ObservableCollection<Tuple<string, string>>();
            var ret = WebApiClient.Instance.CompanyWithDatabaseList(username);
            if (ret == null || !ret.Any())
            {
                return list;
            }

            foreach (var item in ret)
            {
                list.Add(new Tuple<string, string>(item.Key, item.Value));
            }
            return list;
        }

        /// <summary>
        /// The guest check uses the raw UserName rather than the Azure form. Guests get a message
        /// and stay on the login step; others enter the wizard at screen 0.
        /// </summary>
        public void OnChangePasswordCommand()
        {
            var isGuestUser = WebApiClient.Instance.IsGuestUser(UserName);
            if (isGuestUser)
            {
                MessageService.ShowAlertMessage(forgottenPasswordGuestUsersMessage, Parent);
                return;
            }
            LoginStepVisible = false;
            EnterUserNameVisible = true;
            ScreenIndex = 0;
        }

        /// <summary>
        /// Builds a connection string from the current database, the Azure-form user name and
        /// Password, and reports whether a connection could be made.
        /// </summary>
        private bool Login()
        {
            var upn = GetAzureUsername();
            var conStr = BuildConnectionString(DatabaseName, upn, Password);
            return TryToConnect(conStr);
        }

        /// <summary>
        /// In Azure mode it uses AzureSqlServer and Active Directory password authentication;
        /// otherwise it uses SqlServer. IntegratedLogin switches to Windows credentials and omits
        /// the password. Encryption is always on, and the server certificate is trusted without
        /// validation only outside Azure mode.
        /// </summary>
        private string BuildConnectionString(string databaseName, string username, string password)
        {
            var csB = new SqlConnectionStringBuilder();
            csB.DataSource = Properties.Settings.Default.WorksWithAzure ? Properties.Settings.Default.AzureSqlServer : Properties.Settings.Default.SqlServer;
            csB.InitialCatalog = databaseName;
            csB.UserID = username;
            if (Properties.Settings.Default.WorksWithAzure)
            {
                csB.PersistSecurityInfo = false;
                csB.MultipleActiveResultSets = false;
                csB.Authentication = SqlAuthenticationMethod.ActiveDirectoryPassword;
            }
            if (Properties.Settings.Default.IntegratedLogin)
            {
                csB.IntegratedSecurity = true;
            }
            else
            {
                csB.Password = password;
            }
            csB.Encrypt = true;
            csB.TrustServerCertificate = !Properties.Settings.Default.WorksWithAzure;
            return csB.ConnectionString;
        }

        /// <summary>
        /// Success means the first query, GetUserName, did not throw. The connection string and
        /// shared state are stored only after that point.
        /// </summary>
        private bool TryToConnect(string connectionString)
        {
            var result = false;

            using (var access = new WellaVoDbContext(connectionString))
            {
                try
                {
                    CurrentUserName = access.GetUserName();
                    result = true;
                    this.connectionString = connectionString;
                    WellaVoDbContext.ConnectionString = connectionString;
                    CompanyName = access.GetCurrentCompany().Name;

                    LoadCompanyLogo(access);

                    // The web API client gets the database, the server-reported user name and the
                    // entered password as request headers for later calls.
                    WebApiClient.Instance.SetRequestHeaders(this.DatabaseName,CurrentUserName,this.Password);
                }
                catch (Exception ex)
                {
                    result = false;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = null;
                        ProgressBarVisibility = false;
                        IsGridEnable = true;
                        EnableCloseButton = true;
                        App.HandleException(ex);
                    });
                    
                    
                }
            }
            return result;
        }

        /// <summary>
        /// The bitmap is built on the background task. Freeze makes it readable from the UI thread,
        /// as WPF allows for frozen objects. Any failure leaves CompanyLogo as it was.
        /// </summary>
        private void LoadCompanyLogo(WellaVoDbContext dbContext)
        {
            var bitmap = new BitmapImage();
            try
            {
                bitmap.BeginInit();
                bitmap.StreamSource = dbContext.GetCompanyLogo();
            bitmap.EndInit();
                bitmap.Freeze();
            CompanyLogo = bitmap;
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Clears the docked panes of each open window whose type name is "Shell", compared
        /// case-insensitively.
        /// </summary>
        private static void ClosePanes()
        {
            foreach (Window window in Application.Current.Windows)
            {
                var name = window.GetType().Name;
                if (string.Compare(name, "Shell", true) != 0)
                {
                    continue;
                }
                // The panes are copied into a list first, because RemoveFromParent changes the
                // Panes collection while it is being iterated.
                var panes = new List<RadPane>((window.FindName("MainDock") as RadDocking).Panes);
                foreach (var pane in panes)
                {
                    pane.IsHidden = true;
                    pane.RemoveFromParent();
                }
            }
        }

        /// <summary>
        /// Loads settings in order: the SQL user name, the setup-table resources for the saved UI
        /// language, the server settings (which also decide the DocuWare values), and the report
        /// license key. It then persists the chosen database and loads this user's DocuWare
        /// credentials from the local file.
        /// </summary>
        private void LoadApplicationSettings()
        {
            ApplicationSettings.SqlUsername = WebApiClient.Instance.GetSqlUsername(UserName);
            ResourceLoaderProvider.SetupTableResourceLoader.UILanguage = Properties.Settings.Default.UILanguage;
            ResourceLoaderProvider.SetupTableResourceLoader.LoadResources();

            var settings = new List<ValteMexSetting>();
            settings = WebApiClient.Instance.GetApplicationSettings();
            
            StoreApplicationSettings(settings);

            SetStimulsoftKey();

            // The database is persisted only here, after a successful connection, so a failed
            // attempt does not replace the saved choice.
            Properties.Settings.Default.Database = DatabaseName;
            Properties.Settings.Default.Save();

            var dwUserSettings = DWUsernameFileHelper.GetUsername(UserName);
            if (dwUserSettings != null)
            {
                // Only the user name is unprotected here; the password is stored as read from the
                // file.
                ApplicationSettings.DocuWareUser = dwUserSettings.DWUser.Unprotect();
                ApplicationSettings.DocuWarePassword = dwUserSettings.DWPassword;
            }
            else
            {
                ApplicationSettings.DocuWareUser = null;
                ApplicationSettings.DocuWarePassword = null;
            }

        }

        /// <summary>
        /// With a null or empty list it returns early, leaving ValteMexSettings, including the
        /// DocuWare values, as a previous login set them. Each lookup takes the first name that
        /// matches case-insensitively and yields null when the name is missing.
        /// </summary>
        private void StoreApplicationSettings(List<ValteMexSetting> settings)
        {
            if (settings == null || !settings.Any())
            {
                return;
            }
            ValteMexSettings.GridRefreshTimeInterval = settings.FirstOrDefault(x => x.Name.Equals("GridRefresh.TimeInterval", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.MapRefreshTimeInterval = settings.FirstOrDefault(x => x.Name.Equals("MapRefresh.TimeInterval", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.MapServicesProvider = settings.FirstOrDefault(x => x.Name.Equals("MapServicesProvider", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.HasElectronicSignature = settings.FirstOrDefault(x => x.Name.Equals("HasElectronicSignature", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleRouteApiUrls = settings.FirstOrDefault(x => x.Name.Equals("Google.RouteApi.Urls", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleDirectionsApiKey = settings.FirstOrDefault(x => x.Name.Equals("Google.Directions.Api.Key", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleReverseGeocodingApiUrls = settings.FirstOrDefault(x => x.Name.Equals("Google.ReverseGeocoding.Api.Urls", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleGeocodingReverseApiKey = settings.FirstOrDefault(x => x.Name.Equals("Google.Geocoding.Reverse.Api.Key", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleAutocompleteUrls = settings.FirstOrDefault(x => x.Name.Equals("Google.Autocomplete.Urls", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleAutocompleteApiKey = settings.FirstOrDefault(x => x.Name.Equals("Google.Autocomplete.Api.Key", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleGeocodingApiUrls = settings.FirstOrDefault(x => x.Name.Equals("Google.Geocoding.Api.Urls", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.XServerUserName = settings.FirstOrDefault(x => x.Name.Equals("XServer.UserName", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.XServerPassword = settings.FirstOrDefault(x => x.Name.Equals("XServer.Password", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.XServerXRouteUrl = settings.FirstOrDefault(x => x.Name.Equals("XServer.XRouteUrl", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.XServerToken = settings.FirstOrDefault(x => x.Name.Equals("XServer.Token", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.GoogleDetailApiUrls = settings.FirstOrDefault(x => x.Name.Equals("Google.Detail.Api.Urls", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.XServerXMapUrl = settings.FirstOrDefault(x => x.Name.Equals("XServer.XMapUrl", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.XServerXMapCopyright = settings.FirstOrDefault(x => x.Name.Equals("XServer.XMapCopyright", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            ValteMexSettings.AzureBlobStorageConnectionString = settings.FirstOrDefault(x => x.Name.Equals("Azure.BlobStorageConStr", StringComparison.OrdinalIgnoreCase))?.SettingValue;
            
            LoadDocuWareSettings(settings);
            
        }

        /// <summary>
        /// The local ConnectionType selects the source. A value containing "Rent" (case-sensitive)
        /// takes the values from the server list. A value equal to "Own" (ignoring case) takes them
        /// from the local settings. Anything else, or no local settings, clears them.
        /// </summary>
        private void LoadDocuWareSettings(List<ValteMexSetting> settings)
        {
            var docuwareSettings = DocuwareConnectionHelper.GetLocalDocuwareSettings();
            if (docuwareSettings != null && !string.IsNullOrWhiteSpace(docuwareSettings.ConnectionType))
            {
                if (docuwareSettings.ConnectionType.Contains("Rent"))
                {
                    ValteMexSettings.DocuwarePassphrase = settings.FirstOrDefault(x => x.Name.Equals("DocuWare.Passphrase", StringComparison.OrdinalIgnoreCase))?.SettingValue;
                    ValteMexSettings.DocuwareOrganisationName = settings.FirstOrDefault(x => x.Name.Equals("DocuWare.OrganisationName", StringComparison.OrdinalIgnoreCase))?.SettingValue;
                    ValteMexSettings.DocuwareBaseAddress = settings.FirstOrDefault(x => x.Name.Equals("DocuWare.BaseAddress", StringComparison.OrdinalIgnoreCase))?.SettingValue;
                    ValteMexSettings.HasDocuWare = true;
                    ValteMexSettings.DocuwareGroupPrefix = settings.FirstOrDefault(x => x.Name.Equals("DWGroupPrefix", StringComparison.OrdinalIgnoreCase))?.SettingValue;
                }
                else if (string.Compare(docuwareSettings.ConnectionType, "Own", true) == 0)
                {
                    ValteMexSettings.DocuwarePassphrase = docuwareSettings.Passphrase;
                    ValteMexSettings.DocuwareOrganisationName = docuwareSettings.OrganisationName;
                    ValteMexSettings.DocuwareBaseAddress = docuwareSettings.DocuwareUrl;
                    ValteMexSettings.HasDocuWare = true;
                }
                else
                {
                    ClearDocuWareSettings();
                }
            }
            else
            {
                ClearDocuWareSettings();
            }
        }
        /// <summary>
        /// Setting HasDocuWare to false makes OkCommandExecute compute HasDocuWareRights as false
        /// and disconnect DocuWareConnection.
        /// </summary>
        private void ClearDocuWareSettings()
        {
            ValteMexSettings.DocuwarePassphrase = null;
            ValteMexSettings.DocuwareOrganisationName = null;
            ValteMexSettings.DocuwareBaseAddress = null;
            ValteMexSettings.HasDocuWare = false;
            ValteMexSettings.DocuwareGroupPrefix = null;

        }
        /// <summary>
        /// Fetches a global value from the web API by its setting name and passes it on as the
        /// report license key.
        /// </summary>
        private void SetStimulsoftKey()
        {
            ReportHelper.SetStimulsoftLicenseKey(WebApiClient.Instance.GetBlobValueGlobalSettings("StimulSoft.Key", true));
        }

        public int ScreenIndex
        {
            get { return _screenIndex; }
            set
            {
                if (_screenIndex == value)
                    return;
                _screenIndex = value;
                OnPropertyChanged(() => ScreenIndex);
            }
        }

        public DelegateCommand PasswordNextCommand
        {
            get { return _passwordNextCommand; }
            set
            {
                if (Equals(_passwordNextCommand, value))
                    return;
                _passwordNextCommand = value;
                OnPropertyChanged(() => PasswordNextCommand);
            }
        }

        public IconTextBoxControl Password1
        {
            get { return _password1; }
            set
            {
                if (Equals(_password1, value))
                    return;
                _password1 = value;
                OnPropertyChanged(() => Password1);
            }
        }

        public IconTextBoxControl Password2
        {
            get { return _password2; }
            set
            {
                if (Equals(_password2, value))
                    return;
                _password2 = value;
                OnPropertyChanged(() => Password2);
            }
        }

        public bool HaveCode
        {
            get { return _haveCode; }
            set
            {
                if (_haveCode == value)
                    return;
                _haveCode = value;
                OnPropertyChanged(() => HaveCode);
            }
        }

        public bool EnterUserNameVisible
        {
            get { return _enterUserNameVisible; }
            set
            {
                if (_enterUserNameVisible == value)
                    return;
                _enterUserNameVisible = value;
                OnPropertyChanged(() => EnterUserNameVisible);
            }
        }

        public bool EnterCodeVisible
        {
            get { return _enterCodeVisible; }
            set
            {
                if (_enterCodeVisible == value)
                    return;
                _enterCodeVisible = value;
                OnPropertyChanged(() => EnterCodeVisible);
            }
        }

        public bool ShowMessageVisible
        {
            get { return _showMessageVisible; }
            set
            {
                if (_showMessageVisible == value)
                    return;
                _showMessageVisible = value;
                OnPropertyChanged(() => ShowMessageVisible);
            }
        }

        public bool EnterPasswordVisible
        {
            get { return _enterPasswordVisible; }
            set
            {
                if (_enterPasswordVisible == value)
                    return;
                _enterPasswordVisible = value;
                OnPropertyChanged(() => EnterPasswordVisible);
            }
        }

        public string CodeText
        {
            get { return _codeText; }
            set
            {
                if (string.Equals(_codeText, value))
                    return;
                _codeText = value;
                OnPropertyChanged(() => CodeText);
            }
        }

        /// <summary>
        /// Checks the input of the current wizard screen. It shows the first matching alert and
        /// returns true, which makes the caller stop. Screen 2 checks, in order, for empty boxes, a
        /// mismatch and weak strength. Example: two equal but weak passwords pass the first two
        /// checks and fail the third.
        /// </summary>
        private bool ShowErrorMessage()
        {
            switch (ScreenIndex)
            {
                case 0:
                    if (string.IsNullOrWhiteSpace(UserName) && !HaveCode)
                    {
                        MessageService.ShowAlertMessage(invalidUserName, Parent);
                        return true;
                    }
                    break;
                case 1:
                    if (string.IsNullOrWhiteSpace(CodeText))
                    {
                        MessageService.ShowAlertMessage(invalidCode, Parent);
                        return true;
                    }
                    break;
                case 2:
                    if (string.IsNullOrWhiteSpace(Password1.Password) || string.IsNullOrWhiteSpace(Password2.Password))
                    {
                        MessageService.ShowAlertMessage(passwordCanNotBeEmpty, Parent);
                        return true;
                    }
                    if (string.Compare(Password2.Password, Password1.Password) != 0)
                    {
                        MessageService.ShowAlertMessage(passwordsDoesNotMatch, Parent);
                        return true;
                    }
                    // Only a Strong score is accepted; any lower score is rejected.
                    if (PasswordHelper.CheckStrength(Password1.Password) != PasswordScore.Strong)
                    {
                        MessageService.ShowAlertMessage(passwordIsWeak, Parent);
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Maps ScreenIndex to the visibility flags, with exactly one wizard panel visible on
        /// screens 0 to 3. LoginStepVisible is turned on only for -1; OnChangePasswordCommand turns
        /// it off when the wizard starts. The explicit notifications refresh the bindings even when
        /// a setter skipped an unchanged value.
        /// </summary>
        public void InitInterface()
        {
            switch (ScreenIndex)
            {
                case -1:
                    EnterCodeVisible = EnterPasswordVisible = EnterUserNameVisible = ShowMessageVisible = false;
                    LoginStepVisible = true;
                    break;
                case 0:
                    EnterCodeVisible = EnterPasswordVisible = ShowMessageVisible = false;
                    EnterUserNameVisible = true;
                    break;
                case 1:
                    EnterCodeVisible = true;
                    EnterPasswordVisible = EnterUserNameVisible = ShowMessageVisible = false;
                    break;
                case 2:
                    EnterPasswordVisible = true;
                    EnterCodeVisible = EnterUserNameVisible = ShowMessageVisible = false;
                    break;
                case 3:
                    ShowMessageVisible = true;
                    EnterPasswordVisible = EnterCodeVisible = EnterUserNameVisible = false;
                    break;
            }
            OnPropertyChanged(() => EnterCodeVisible);
            OnPropertyChanged(() => EnterUserNameVisible);
            OnPropertyChanged(() => EnterPasswordVisible);
            OnPropertyChanged(() => ShowMessageVisible);
        }

        /// <summary>
        /// Sends the server call for the current screen and returns its success. Any other screen,
        /// or screen 0 with HaveCode set, succeeds without a call.
        /// </summary>
        private bool SendRequest()
        {
            var ok = true;
            switch (ScreenIndex)
            {
                case 0:
                    if (!HaveCode) ok = SendResetPasswordCode();
                    break;
                case 1:
                    ok = VerifyResetPasswordCode();
                    break;
                case 2:
                    ok = ChangePassword();
                    break;
            }
            return ok;
        }

        /// <summary>
        /// Asks the server to check the typed code; it alerts only on failure.
        /// </summary>
        private bool VerifyResetPasswordCode()
        {
            var result = WebApiClient.Instance.ChangePasswordVerifyCode(GetPasswordRestoreObject());
            if (!result)
            {
                MessageService.ShowAlertMessage(invalidRrExpiredCode, Parent);
            }
            return result;
        }

        /// <summary>
        /// Requests a reset code for the Azure-form user name and reports the outcome either way.
        /// </summary>
        private bool SendResetPasswordCode()
        {
            var result = WebApiClient.Instance.ChangePasswordSendCode(GetPasswordRestoreObject());
            if (result)
            {
                MessageService.ShowAlertMessage(codeHasBeenSent, Parent);
                return result;
            }
            MessageService.ShowAlertMessage(failedToSendTheCode, Parent);
            return result;
        }

        /// <summary>
        /// Only NewPassword is encrypted with Crypto before sending; the user name and code go as
        /// built.
        /// </summary>
        private bool ChangePassword()
        {
            var crypto = new Crypto();
            var passwordRestore = GetPasswordRestoreObject();
            passwordRestore.NewPassword = crypto.Encrypt(passwordRestore.NewPassword);
            var result = WebApiClient.Instance.ChangePassword(passwordRestore);
            if (result)
            {
                MessageService.ShowAlertMessage(passwordHasBeenChanged, Parent);
                return result;
            }
            MessageService.ShowAlertMessage(failedToChangeYourPassword, Parent);
            return result;
        }

        /// <summary>
        /// Advances the wizard only when the current input is valid and the server call succeeds.
        /// Trace: 0 sends a code and moves to 1, 1 verifies it and moves to 2, and 2 changes the
        /// password and returns to -1. The code and both password boxes are cleared so nothing
        /// carries into a later reset.
        /// </summary>
        private void OnPasswordNextCommand()
        {
            if (ShowErrorMessage())
                return;
            if (!SendRequest())
                return;
            if (ScreenIndex == 2)
            {
                ScreenIndex = -1;
                CodeText = string.Empty;
                Password1.Password = string.Empty;
                Password2.Password = string.Empty;
            }
            else
            {
                ScreenIndex++;
            }
            InitInterface();
        }

        /// <summary>
        /// Builds the request used by all three server steps. It reads Password1 even on screens 0
        /// and 1, so that box must already be assigned there.
        /// </summary>
        private PasswordRestoreObject GetPasswordRestoreObject()
        {
            return new PasswordRestoreObject
            {
                Username = GetAzureUsername(),
                Code = CodeText,
                NewPassword = Password1.Password
            };
        }
    }

}
