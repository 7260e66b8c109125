/*
 * Backs the shell window. Four commands open modal dialogs owned by the main window, and
 * change-checked bindable properties hold the ribbon's minimized state and the user, database and
 * server shown after a login. Only the login command changes this model's own state. It copies
 * user and database from the login form's view model and the server from settings, and it shuts
 * the application down when the form is cancelled before any login has succeeded. The DocuWare
 * button's text and colour are written onto the shared DocuWare connection instance when the model
 * is constructed and whenever InitilializeDocuWareButton is called again.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Properties;

namespace WellaVo
{
    /// <summary>
    /// The shell's view model: the login that runs when the shell is loaded, the options,
    /// notifications and DocuWare login dialogs, the ribbon's minimized state and the status bar.
    /// </summary>
    [Export]
    public class ShellViewModel : BindableBase
    {
        private bool minimizeRibbon;
        /// <summary>
        /// Becomes true on the first accepted login and is never reset. It decides whether
        /// cancelling the login form ends the application or just keeps the current session.
        /// </summary>
        private bool isLoggedIn;
        private string userName;
        private string database;
        private string server;

        public ShellViewModel()
        {
            this.LoginCommand = new DelegateCommand(this.OnLoginCommand);
            this.OptionsCommand = new DelegateCommand(this.OnOptionsCommand);
            this.NotificationsCommand = new DelegateCommand(this.OnNotificationsCommand);
            this.DocuWareLoginCommand = new DelegateCommand(this.OnDocuWareLoginCommand);
            // Reflects the connection state only as it is at construction. A later change to the
            // DocuWare connection shows on the button only after another call.
            InitilializeDocuWareButton();
        }

        public ICommand LoginCommand { get; }

        public ICommand OptionsCommand { get; }

        public ICommand NotificationsCommand { get; }

        public ICommand DocuWareLoginCommand { get; }

        public bool MinimizeRibbon
        {
            get { return this.minimizeRibbon; }
            set
            {
                // Returning early keeps an unchanged value from raising PropertyChanged again.
                if (this.minimizeRibbon == value)
                {
                    return;
                }
                this.minimizeRibbon = value;
                this.OnPropertyChanged(() => this.MinimizeRibbon);
            }
        }

        public string UserName
        {
            get { return this.userName; }
            set
            {
                // string.Equals on two strings is ordinal and case-sensitive and treats two nulls
                // as equal. So null to null raises nothing, but "admin" to "Admin" raises
                // PropertyChanged.
                if (string.Equals(this.userName, value))
                {
                    return;
                }
                this.userName = value;
                this.OnPropertyChanged(() => this.UserName);
            }
        }

        public string Database
        {
            get { return this.database; }
            set
            {
                if (string.Equals(this.database, value))
                {
                    return;
                }
                this.database = value;
                this.OnPropertyChanged(() => this.Database);
            }
        }

        public string Server
        {
            get { return this.server; }
            set
            {
                if (string.Equals(this.server, value))
                {
                    return;
                }
                this.server = value;
                this.OnPropertyChanged(() => this.Server);
            }
        }

        /// <summary>
        /// Shows on the shell's DocuWare button whether a DocuWare connection is open, and for whom.
        /// </summary>
        public static void InitilializeDocuWareButton()
        {
            var connection = DocuWareConnection.Instance;
            // For example, a connection for a user named u1 gives a green button reading
            // "DocuWare: u1". With no connection the button reads "DocuWare" and is red.
            connection.DocuWareButtonText = connection.HasDocuWareConnection ? "DocuWare: " + connection.User : "DocuWare";
            connection.ButtonColor = connection.HasDocuWareConnection ? Brushes.Green : Brushes.Red;
        }

        /// <summary>
        /// Shows the login form. Cancelling the first login ends the program; cancelling a later one
        /// keeps the current session.
        /// </summary>
        private void OnLoginCommand()
        {
            var form = ServiceLocator.Current.GetInstance<LoginForm>();
            // InitModel runs before the dialog is shown, so the form's view model is prepared on
            // each opening, whether the locator hands out a new form or the same one.
            form.ViewModel.InitModel();
            form.Owner = Application.Current.MainWindow;
            form.ShowDialog();
            // The outcome is read from the view model's DialogResult, not from the value
            // ShowDialog returns.
            if (!form.ViewModel.DialogResult)
            {
                if (!this.isLoggedIn)
                {
                    // The return below still runs after Shutdown is requested, so no login details
                    // are stored.
                    Application.Current.Shutdown();
                }
                return;
            }
            this.isLoggedIn = true;
            this.UserName = form.ViewModel.CurrentUserName;
            this.Database = form.ViewModel.DatabaseName;
            // The server is taken from settings, not from the form: AzureSqlServer when
            // WorksWithAzure is set, otherwise SqlServer.
            this.Server = Settings.Default.WorksWithAzure ? Settings.Default.AzureSqlServer : Settings.Default.SqlServer;
        }

        private void OnOptionsCommand()
        {
            var form = ServiceLocator.Current.GetInstance<OptionsForm>();
            form.Owner = Application.Current.MainWindow;
            form.ShowDialog();
        }

        private void OnNotificationsCommand()
        {
            new FormController<Notification, NotificationsForm>(null, DataAction.Read, null).ShowDialog();
        }

        private void OnDocuWareLoginCommand()
        {
            var form = ServiceLocator.Current.GetInstance<DocuWareLoginForm>();
            // The user name is preset from the UserId setting before InitModel runs. The
            // PasswordBox is handed over as a control because its Password property is not a
            // dependency property and cannot be data-bound in WPF.
            form.ViewModel.CurrentUserName = Settings.Default.UserId;
            form.ViewModel.InitModel();
            form.ViewModel.SetPassword(form.PasswordBox);
            form.Owner = Application.Current.MainWindow;
            form.ShowDialog();
        }
    }
}
