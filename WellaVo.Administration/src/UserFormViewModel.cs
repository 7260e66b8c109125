namespace WellaVo.Administration
{
    using WellaVo.Data.Agent;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Infrastructure.MessageService;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.DirectoryServices;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Telerik.Windows.Controls;
    using WPFLocalizeExtension.Extensions;
    using System.Collections.ObjectModel;
    using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

    /// <summary>
    /// This class for working with users
    /// </summary>
    [Export(typeof(UserFormViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UserFormViewModel : FormViewModelBase<AppUser>
    {
        /// <summary>
        /// notification message employees required
        /// </summary>
        #region NotificationMessages

        private string employeesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>(
                    "WellaVo.Resources:Strings:EmployeesRequiredNotificationMessage");

        /// <summary>
        /// PasswordIsRequired
        /// </summary>
        private string passwordFieldIsRequired = LocExtension.GetLocalizedValue<string>(
                    "WellaVo.Resources:Strings:PasswordFieldIsRequired");

        /// <summary>
        /// Confirm password is required message
        /// </summary>
        private string confirmPasswordFieldIsRequired = LocExtension.GetLocalizedValue<string>(
                   "WellaVo.Resources:Strings:ConfirmPasswordFieldIsRequired");
        /// <summary>
        /// Passwords did not match message
        /// </summary>
        private string passwordsDidNotMatch = LocExtension.GetLocalizedValue<string>(
                    "WellaVo.Resources:Strings:PasswordsDidNotMatch");
        /// <summary>
        /// Docuware common name
        /// </summary>
        private string docuwareString = LocExtension.GetLocalizedValue<string>(
                   "WellaVo.Resources:Strings:DocuWareText");
        #endregion

        #region Create db sql commands
        /// <summary>
        /// create Db LoginSq l
        /// </summary>
        private const string CreateHCAppUserSql = @"CREATE USER [{0}] FOR LOGIN [{0}];";

        /// <summary>
        /// setting user as a member of hc db user
        /// </summary>
        private const string AddUserToHCDbUserGroup = @"ALTER ROLE [HCDbUser] ADD MEMBER [{0}];";

        /// <summary>
        /// setting user as member of mobile user
        /// </summary>
        private const string AddUserToMobileUserGroup = @"ALTER ROLE [HCMobileUser] ADD MEMBER [{0}];";

        /// <summary>
        /// setting user as member of admin role
        /// </summary>
        private const string AddUserToAdminGroup = @"ALTER ROLE [HCAdmin] ADD MEMBER [{0}];";

        /// <summary>
        /// drop db user sql command
        /// </summary>
        private const string DropUserSql = @"DROP USER [{0}];";

        /// <summary>
        /// remove user from HC db user role
        /// </summary>
        private const string RemoveUserFromHCDbUserRole = @"ALTER ROLE [HCDbUser] DROP MEMBER [{0}];";

        /// <summary>
        /// remove user from HC mobile user role
        /// </summary>
        private const string RemoveUserFromHCMobileUserRole = @"ALTER ROLE [HCMobileUser] DROP MEMBER [{0}];";


        /// <summary>
        /// remove user from hc admin
        /// </summary>
        private const string RemoveUserFromHCAdminRole = @"ALTER ROLE [HCAdmin] DROP MEMBER [{0}];";
        /// <summary>
        /// Sql insert statement for the db link table.
        /// </summary>
        private const string InsertDbUserLink = @"declare @companyId int 
                                                  select top 1 @companyId = Cast(value as int) from Setup where Name = 'CompanyId'
                                                  if ( @companyId is not null and (select count(*) from DbUserLink where Username = '{0}') = 0 )
                                                  BEGIN
	                                                INSERT INTO [dbo].[DbUserLink]([Username],[CompanyId],[IsMobileUser],[IsWellaVoAppUser],[CanCreateUsers])
                                                    VALUES ('{0}', @companyId , {1}, {2}, {3}) END";
        /// <summary>
        ///  Sql delete status string for the db link table.
        /// </summary>
        private const string DropDbUserLink = @"DELETE FROM [dbo].[DbUserLink] WHERE Username = '{0}';";
        #endregion

        #region Fields
        /// <summary>
        /// ObservableCollection of permission
        /// </summary>
        private ObservableCollection<UserPermission> userPermissions;

        private bool isHcAppUser;
        private bool isMobileUser;
        private bool isExternalUser;
        private bool canCreateUsers;

        private Company currentCompany;
        private List<AppUserMapping> initialUserMap;
        private List<AppUserMapping> currentUserMapping;
        private string currentUserName;
        private bool hasError;
        private bool initialValueHasDocuwareAccount;
        private bool userHasPermissionInDW;
        #endregion

        #region Properties

        /// <summary>
        /// Model properties
        /// </summary>
        private DbUserLink dbUserLink;

        /// <summary>
        /// Gets or sets the DbUserLink property.
        /// </summary>
        public DbUserLink DbUserLink
        {
            get => dbUserLink;
            set
            {
                if (Equals(dbUserLink, value))
                {
                    return;
                }

                dbUserLink = value;
                OnPropertyChanged(nameof(this.Employee));
                OnPropertyChanged(nameof(this.IsEmployeeValid));
                OnPropertyChanged(nameof(this.CanCreateUsersProperty));
                OnPropertyChanged(nameof(this.HasDocuWareAccount));
                OnPropertyChanged(nameof(this.DocuWareUserName));
                OnPropertyChanged(nameof(this.DbUserLink));
            }
        }

        /// <summary>
        /// Gets or sets the model, which is bounded to UI.
        /// User db model holds reference to 
        /// currently editing user db model, which is mapped how WellaVoUser db model
        /// </summary>
        private AppUser user;

        /// <summary>
        /// Gets or sets the User user.
        /// </summary>
        /// <value>The User.</value>
        public AppUser User
        {
            get => user;
            set
            {
                if (Equals(user, value))
                {
                    return;
                }

                user = value;
                OnPropertyChanged(nameof(this.User));
            }
        }
        /// <summary>
        /// Gets or sets the password property..
        /// </summary>
        /// <value>The password.</value>
        private string password;

        public string Password
        {
            get => password;
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal))
                {
                    return;
                }

                password = value;
                OnPropertyChanged(nameof(this.Password));
            }
        }
        /// <summary>
        /// Old password property
        /// </summary>
        private string oldPassword;

        public string OldPassword
        {
            get => oldPassword;
            set
            {
                if (string.Equals(oldPassword, value, StringComparison.Ordinal))
                {
                    return;
                }

                oldPassword = value;
                OnPropertyChanged(nameof(this.OldPassword));
            }
        }
        /// <summary>
        /// Gets or sets the password confirm property.
        /// </summary>
        /// <value>The password confirm.</value>
        private string passwordConfirm;

        public string PasswordConfirm
        {
            get => passwordConfirm;
            set
            {
                if (string.Equals(passwordConfirm, value, StringComparison.Ordinal))
                {
                    return;
                }

                passwordConfirm = value;
                OnPropertyChanged(nameof(this.PasswordConfirm));
            }
        }
        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value>The message text.</value>
        private string messageText;

        public string MessageText
        {
            get => messageText;
            set
            {
                if (string.Equals(messageText, value, StringComparison.Ordinal))
                {
                    return;
                }

                messageText = value;
                OnPropertyChanged(nameof(this.IsMessageTextEmpty));
                OnPropertyChanged(nameof(this.MessageText));
            }
        }

        /// <summary>
        /// detemrines can create user is enable.
        /// </summary>
        /// <value>The if the can create user enable.</value>
        private bool canCreateUserEnable;

        public bool CanCreateUserEnable
        {
            get => canCreateUserEnable;
            set
            {
                if (canCreateUserEnable == value)
                {
                    return;
                }

                canCreateUserEnable = value;
                OnPropertyChanged(nameof(this.CanCreateUserEnable));
            }
        }
        /// <summary>
        /// Gets a value indicating whether is message text empty.
        /// </summary>
        /// <value><c>true</c> if is message text empty; otherwise, <c>false</c>.</value>
        public bool IsMessageTextEmpty => !string.IsNullOrEmpty(this.MessageText);

        /// <summary>
        /// if form is opened for editing new user,
        /// than IsNewUser = true
        /// </summary>
        private bool isNewUser;

        public bool IsNewUser
        {
            get => isNewUser;
            set
            {
                if (isNewUser == value)
                {
                    return;
                }

                isNewUser = value;
                OnPropertyChanged(nameof(this.IsNewUser));
            }
        }

        /// <summary>
        /// while IsEnabled = false 
        /// on the form all controls are diasbled.
        /// </summary>
        private bool isEnabled;

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                OnPropertyChanged(nameof(this.IsEnabled));
            }
        }
        /// <summary>
        /// determines is user edit him self
        /// </summary>
        private bool isCurrentUser;
        /// <summary>
        /// Gets or sets the IsCurrentUser
        /// </summary>
        public bool IsCurrentUser
        {
            get => isCurrentUser;
            set
            {
                if (isCurrentUser == value)
                {
                    return;
                }

                isCurrentUser = value;
                OnPropertyChanged(nameof(this.IsCurrentUser));
            }
        }

        /// <summary>
        /// Gets the IsEnabled
        /// </summary>
        private bool isEnabledInit;

        public bool IsEnabledInit
        {
            get => isEnabledInit;
            set
            {
                if (isEnabledInit == value)
                {
                    return;
                }

                isEnabledInit = value;
                OnPropertyChanged(nameof(this.IsEnabledInit));
            }
        }
        /// <summary>
        /// determines if it is allowed to map user to db(s)
        /// </summary>
        private bool userMappingsDisabled;

        public bool UserMappingsDisabled
        {
            get => userMappingsDisabled;
            set
            {
                if (userMappingsDisabled == value)
                {
                    return;
                }

                userMappingsDisabled = value;
                OnPropertyChanged(nameof(this.UserMappingsDisabled));
            }
        }

        /// <summary>
        /// Gets or sets the current database represents
        /// </summary>
        private string currentDatabase;

        public string CurrentDatabase
        {
            get => currentDatabase;
            set
            {
                if (string.Equals(currentDatabase, value, StringComparison.Ordinal))
                {
                    return;
                }

                currentDatabase = value;
                OnPropertyChanged(nameof(this.CurrentDatabase));
            }
        }

        /// <summary>
        /// View permission command
        /// </summary>
        private ICommand viewPermissionCommand;

        public ICommand ViewPermissionCommand
        {
            get => viewPermissionCommand;
            set
            {
                if (Equals(viewPermissionCommand, value))
                {
                    return;
                }

                viewPermissionCommand = value;
                OnPropertyChanged(nameof(this.ViewPermissionCommand));
            }
        }

        /// <summary>
        /// Gets or sets Employee for the external users.
        /// </summary>
        public Employee Employee
        {
            get => DbUserLink?.Employee;
            set
            {
                if (Equals(Employee, value))
                {
                    return;
                }
                // SetProperty on a local only copies value and raises the change event; the real
                // store is DbUserLink.Employee, and a null DbUserLink throws here.
                var old = default(Employee);
                SetProperty(ref old, value);

                DbUserLink.Employee = old;
                OnPropertyChanged(() => this.Employee);
                OnPropertyChanged(() => this.IsEmployeeValid);
            }
        }

        public bool IsEmployeeValid => DbUserLink?.Employee != null;

        /// <summary>
        /// Gets or sets the IsExternalUser 
        /// Fales if user has DbUserLink.EmployeeId
        /// </summary>

        public bool IsExternalUser
        {
            get => isExternalUser;

            set
            {
                if (isExternalUser == value)
                {
                    return;
                }
                /* 
                * if Employee is external user than Employee = null
                * external user must not have role for HCAllowUsersCreation.
                */
                if (value)
                {
                    // Turning external on clears the employee and the app-user role, so the role
                    // and employee checks in IsModelValid must then be met by the company and
                    // mobile role.
                    this.CanCreateUsersProperty = false;
                    DbUserLink.IsWellaVoAppUser = false;
                    DbUserLink.EmployeeId = null;
                    DbUserLink.Employee = null;
                }
                // External users can never be given create-users rights; the switch only stays on
                // for employees whose rights were already present at load.
                CanCreateUserEnable = canCreateUsers && value == false;

                SetProperty(ref isExternalUser, value);
                OnPropertyChanged(() => this.IsEmployeeValid);
            }
        }

        public bool CanCreateUsersProperty
        {
            get => DbUserLink != null && DbUserLink.CanCreateUsers;
            set
            {
                if (CanCreateUsersProperty == value)
                {
                    return;
                }

                DbUserLink.CanCreateUsers = value;
                // Create-users rights need the app role, so granting them turns it on; removing
                // them leaves it as it is.
                if (!DbUserLink.IsWellaVoAppUser && value)
                {
                    DbUserLink.IsWellaVoAppUser = true;
                }

                this.OnPropertyChanged(nameof(this.CanCreateUsersProperty));
            }
        }

        public bool IsUserAdmin
        {
            get
            {
                string userName = this.DbContext.GetUserName();
                return this.IsUserInAdminRole(userName);
            }
        }

        /// <summary>
        /// Lists every company except the current one, for linking external users.
        /// </summary>
        public ObservableCollection<Company> Companies =>
            new ObservableCollection<Company>(
                from x in DbContext.Company
                where x.Id != currentCompany.Id
                select x);

        public ObservableCollection<Employee> Employees
        {
            get
            {
                // Loads all employees into the context and returns its live local collection, so
                // items added or removed in the context show in the list.
                DbContext.Employee.Load();
                return DbContext.Employee.Local;
            }
        }
        /// <summary>
        /// Indicates if user has access to docuware
        /// </summary>
        public bool HasDocuWareAccount
        {
            get => DbUserLink.HasDocuWareAccount;
            set
            {
                if (HasDocuWareAccount == value)
                {
                    return;
                }
                DbUserLink.HasDocuWareAccount = value;
                /* DocuWare fields are editable only when
                 * the account is newly requested.
                 */
                if (!initialValueHasDocuwareAccount && DbUserLink.HasDocuWareAccount)
                {
                    this.IsDocuWareFieldsEnable = true;
                }
                else
                {
                    this.IsDocuWareFieldsEnable = false;
                }

                OnPropertyChanged(() => this.HasDocuWareAccount);
                OnPropertyChanged(nameof(this.HasDocuWareAccount));
            }
        }

        /// <summary>
        /// indicates if the user can be added to docuware.
        /// </summary>
        private bool isDocuWareEnable;

        public bool IsDocuWareEnable
        {
            get => isDocuWareEnable;
            set
            {
                if (isDocuWareEnable == value)
                {
                    return;
                }

                isDocuWareEnable = value;
                this.OnPropertyChanged(nameof(this.IsDocuWareEnable));
            }
        }
        /// <summary>
        /// indicates if docuware fields password, confirm password and user name are enbled for typing data for user
        /// </summary>
        private bool isDocuWareFieldsEnable;

        public bool IsDocuWareFieldsEnable
        {
            get => isDocuWareFieldsEnable;
            set
            {
                if (isDocuWareFieldsEnable == value)
                {
                    return;
                }

                isDocuWareFieldsEnable = value;
                this.OnPropertyChanged(nameof(this.IsDocuWareFieldsEnable));
            }
        }

        private DelegateCommand<RadPasswordBox> docuWarePasswordChangedCommand;

        public DelegateCommand<RadPasswordBox> DocuWarePasswordChangedCommand
        {
            get => docuWarePasswordChangedCommand;
            set
            {
                if (Equals(docuWarePasswordChangedCommand, value))
                {
                    return;
                }

                docuWarePasswordChangedCommand = value;
                this.OnPropertyChanged(nameof(this.DocuWarePasswordChangedCommand));
            }
        }

        /// <summary>
        /// Password property from the main form
        /// </summary>
        private string docuPassword;

        public string DocuPassword
        {
            get => docuPassword;
            set
            {
                if (string.Equals(docuPassword, value, StringComparison.Ordinal))
                {
                    return;
                }

                docuPassword = value;
                OnPropertyChanged(nameof(this.DocuPassword));
            }
        }
        /// <summary>
        /// Confirm docuware password property from the main form
        /// </summary>
        private string docuPasswordConfirm;

        public string DocuPasswordConfirm
        {
            get => docuPasswordConfirm;
            set
            {
                if (string.Equals(docuPasswordConfirm, value, StringComparison.Ordinal))
                {
                    return;
                }

                docuPasswordConfirm = value;
                OnPropertyChanged(nameof(this.DocuPasswordConfirm));
            }
        }

        public string DocuWareUserName
        {
            get => DbUserLink.DocuWareUserName;
            set
            {
                if (string.Equals(DocuWareUserName, value, StringComparison.Ordinal))
                {
                    return;
                }

                DbUserLink.DocuWareUserName = value;
                this.OnPropertyChanged(() => DocuWareUserName);
                this.OnPropertyChanged(nameof(this.DocuWareUserName));
            }
        }
        /// <summary>
        /// determines wnter to edit current user name or no.
        /// </summary>
        public bool IsEditCurrentUser
        {
            // Compared exactly, including case, unlike the case-insensitive link lookup in
            // InitModel.
            get => string.Compare(this.currentUserName, this.EditObject.Name) == 0;
        }

        /// <summary>
        /// Gets or sets the UserMapping
        /// </summary>
        private List<AppUserMapping> userMap;
        public List<AppUserMapping> UserMapping
        {
            get => userMap;
            set
            {
                if (Equals(userMap, value))
                {
                    return;
                }

                userMap = value;
                OnPropertyChanged(nameof(this.UserMapping));
            }
        }

        /// <summary>
        /// Gets or sets the UserPermissions
        /// </summary>
        public ObservableCollection<UserPermission> UserPermissions
        {
            get => userPermissions;
            set
            {
                if (Equals(userPermissions, value))
                {
                    return;
                }

                SetProperty(ref userPermissions, value);
            }
        }

        #endregion Properties

        /// <summary>
        /// ctor
        /// </summary>
        [ImportingConstructor]
        public UserFormViewModel()
        {
            ViewPermissionCommand = new DelegateCommand(this.OnViewPermissionCommand);
            SaveCommand = new DelegateCommand(this.OnSaveCommand);
            DocuWarePasswordChangedCommand = new DelegateCommand<RadPasswordBox>(this.OnDocuWarePasswordChangedCommand);
        }

        /// <summary>
        /// checks windows user exists in HcServer's domain by user name
        /// user name format "domain/user-name"
        /// </summary>
        public bool ExistWindowsUsername(string userName)
        {
            var name = "WinNT://" + userName.Replace('\\', '/') + ",user";
            return DirectoryEntry.Exists(name);
        }

        /// <summary>
        /// Updates model from db.
        /// </summary>
        public override void InitModel()
        {
            IsNewUser = DataAction == DataAction.New;
            currentCompany = DbContext.GetCurrentCompany();
            currentUserName = DbContext.GetUserName();

            if (IsNewUser)
            {
                // Type "U" is set on every new AppUser.
                this.EditObject = new AppUser { Type = "U" };
                this.DbUserLink = new DbUserLink() { IsWellaVoAppUser = true, EmployeeId = null };
                this.IsExternalUser = false;
                IsEnabledInit = IsEnabled = true;
            }
            else
            {
                this.EditObject = DbContext.AppUser.Single(x => x.Id == EditObjectId);
                IsEnabledInit = this.IsEnabled = this.IsEnabledLogin(this.EditObject.Name);

                // User names are matched ignoring case; when no link row exists, one is created
                // and tracked so the save writes it.
                DbContext.DbUserLink.Where(x => string.Compare(x.Username, this.EditObject.Name, true) == 0).Load();
                DbUserLink = DbContext.DbUserLink.Local.SingleOrDefault(
                    x => string.Compare(x.Username, this.EditObject.Name, true) == 0);
                if (DbUserLink == null)
                {
                    DbUserLink = new DbUserLink()
                                     {
                                         IsWellaVoAppUser = true,
                                         Username = this.EditObject.Name
                                     };
                    DbContext.DbUserLink.Add(DbUserLink);
                }

                isHcAppUser = DbUserLink.IsWellaVoAppUser;
                isMobileUser = DbUserLink.IsMobileUser;
                canCreateUsers = DbUserLink.CanCreateUsers;

                // A user without a linked employee is treated as external.
                IsExternalUser = DbUserLink.EmployeeId == null;
            }
            this.User = this.EditObject;

            // Is set depending on the user name that user does not change his addmin permission
            // and data action
            this.UserMappingsDisabled = (string.Compare(currentUserName, this.EditObject.Name) == 0) || DataAction == DataAction.Delete;
            this.CurrentDatabase = DbContext.GetDatabaseName();

            UserPermissions = new ObservableCollection<UserPermission>(
               DbContext.UserPermission
                            .Where(x => x.UserId == this.User.Id)
                            .ToList());
            IsCurrentUser = DbContext.GetUserName() == this.EditObject.Name;
            this.OldPassword = string.Empty;
            // setting mappings field userMap 
            // and IsUserAdmin flag
            LoadAdminData();
            // Turns on the can-create-users switch when the agent reports "ok" for CanAlterLogin
            // for the acting user.
            CanCreateUserEnable = this.CanCreateUserEnable || string.Compare("ok", new HCAgentClient().ExecuteCommand("CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}",
                                                   null, "CanAlterLogin", DbContext.GetDatabaseName(), currentUserName, "null", "null", "null", "null"), true) == 0;
            OnPropertyChanged(() => IsEmployeeValid);
            OnPropertyChanged(() => DbUserLink);
            // Kept as the value at load time, so later checks can tell an existing account from a
            // newly requested one.
            initialValueHasDocuwareAccount = DbUserLink.HasDocuWareAccount;
            InitDocuWare();
        }

        /// <summary>
        /// Checks if any employees exist.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!Employees.Any())
            {
                NotificationMessages.Add(employeesRequiredNotificationMessage);
            }
        }

        /// <summary>
        /// Saves changes
        /// </summary>
        public override void SaveChanges()
        {
            // The database name from the live connection is where the login and link for the
            // current database are created.
            string currentDb = DbContext.Database.Connection.Database;

            // Linking to the current company is only done for employees; external users keep the
            // company picked on the form, which IsModelValid requires.
            if (!this.IsExternalUser)
            {
                DbUserLink.Company = currentCompany;
                DbUserLink.CompanyId = currentCompany.Id;
            }

            switch (DataAction)
            {
                case DataAction.New:
                    // For a new user the link row and the login are only created when the current
                    // database itself is among the checked mappings; other checked databases are
                    // handled later by UpdateUserMap.
                    if (this.UserMapping.Find(
                                x => string.Compare(x.DatabaseName, this.CurrentDatabase, true) == 0
                                    && x.Mapped == 1) != null)
                    {
                        DbContext.DbUserLink.Add(DbUserLink);
                        CreateDbUser(this.User.Name, this.Password, currentDb);
                    }
                    // The DocuWare account is only created when nothing failed before and a
                    // database password was entered; otherwise the request is cleared so the flag
                    // is not saved without an account.
                    if (!hasError && !initialValueHasDocuwareAccount && DbUserLink.HasDocuWareAccount && !string.IsNullOrWhiteSpace(Password))
                    {
                        CreateDocuWareUser();
                    }
                    else
                    if (!initialValueHasDocuwareAccount)
                    {
                        DbUserLink.HasDocuWareAccount = false;
                        DocuWareUserName = null;
                    }
                    break;
                case DataAction.Update:
                    UpdateDbUser(this.User.Name, this.Password, this.OldPassword, currentDb);
                    // On update, creation also requires IsDocuWareEnable, which InitDocuWare only
                    // sets when the user had no DocuWare account at load time.
                    if (!hasError && IsDocuWareEnable && !initialValueHasDocuwareAccount && DbUserLink.HasDocuWareAccount)
                    {
                        CreateDocuWareUser();
                    }
                    else
                     if (!initialValueHasDocuwareAccount)
                    {
                        DbUserLink.HasDocuWareAccount = false;
                        DocuWareUserName = null;
                    }
                    break;
                case DataAction.Delete:
                    // The link is loaded by the AppUser id rather than by user name, and
                    // FirstOrDefault takes the first row in the local set, which may hold links
                    // loaded earlier by name.
                    DbContext.DbUserLink.Where(x => x.Id == this.User.Id).Load();
                    var dbLink = DbContext.DbUserLink.Local.FirstOrDefault();
                    DbContext.DbUserLink.Remove(dbLink);
                    break;
                default:
                    break;
            }

            // Mappings are only touched when the acting user is an admin, but a delete always
            // clears them, so every mapped database drops the user before the link row is saved as
            // removed.
            if (IsUserInAdminRole(DbContext.GetUserName()) || DataAction == DataAction.Delete)
            {
                if (DataAction == DataAction.Delete)
                {
                    // Setting every flag to 0 makes UpdateUserMap see each originally mapped
                    // database as changed and drop the user there.
                    foreach (var mapping in this.UserMapping)
                    {
                        mapping.Mapped = 0;
                    }
                }
                UpdateUserMap(this.User.Name);
            }

            // Any failure in login creation, password change, DocuWare creation or mapping stops
            // the save here, so enable or disable and the context changes are not written;
            // server-side changes already made stay in place.
            if (this.hasError)
            {
                return;
            }

            // The login's enabled state is only sent to the agent when the checkbox differs from
            // the value read at load time, avoiding a needless call on every save.
            if (this.IsEnabledInit != this.IsEnabled)
            {
                if (this.IsEnabled)
                {
                    this.EnableLogin(this.User.Name);
                }
                else
                {
                    this.DisableLogin(this.User.Name);
                }
            }

            // Only now are the tracked entity changes written; the SQL in ExecSql and the agent
            // calls were already run directly and are not undone if this throws.
            DbContext.SaveChanges();
        }
        /// <summary>
        /// adding user to docuware with the docuware user name and password,
        /// the e-mail of the linked employee is passed along
        /// </summary>
        private void CreateDocuWareUser()
        {
            bool isCreated = true;

            bool? userExists = DocuwareConnectionHelper.IsUserExists(DocuWareUserName,
                CurrentDatabase,
                   ValteMexSettings.DocuwareOrganisationName);
            bool userHasPermission = false;
            string mail = null;
            if (DbUserLink.EmployeeId != null)
            {
                mail = DbContext.EmployeeDetail.FirstOrDefault(x => x.Id == this.DbUserLink.EmployeeId)?.Email;
            }
            if (userExists.HasValue && userExists.Value)
            {
                userHasPermission = DocuwareConnectionHelper.HasPermission(DocuWareUserName, DocuPassword);
            }

            if ((userExists.HasValue && userExists.Value == false) || (userExists.HasValue && userExists.Value && userHasPermission))
            {
                isCreated = DocuwareConnectionHelper.CreateUser(DbContext.GetDatabaseName(), DocuWareUserName,
                     DocuPassword, mail, ValteMexSettings.DocuwareOrganisationName);
            }

            if (!isCreated)
            {
                hasError = true;
            }
        }

        #region Data managment
        /// <summary>
        /// deletes user in db
        /// </summary>
        /// <param name="userName">Name of the user name.</param>
        public void DeleteDbUser(string userName, string database)
        {
            // Refuses to drop the last HCAdmin of a database so the database always keeps at least
            // one admin; the count is read from that database's DbRoleMapping.
            if (IsLastUserInAdminRole(userName, database))
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>(
                                        "WellaVo.Resources:Strings:LastAdminUser"));
            }

            // The current database's link row is removed through the context in SaveChanges, so
            // the SQL delete is only run for other databases.
            if (string.Compare(database, CurrentDatabase) != 0)
            {
                DeleteDbUserLink(database, userName);
            }
            DeleteUserMap(userName, database);
        }
        /// <summary>
        ///  creates user in db
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="pass"></param>
        public void CreateDbUser(string userName, string pass, string database)
        {
            // A null answer means the agent could not check, and creation is stopped instead of
            // guessing.
            var res = IsLoginExisting(userName);
            string result = null;
            if (!res.HasValue)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(
                                        "WellaVo.Resources:Strings:CantCheckUserExists"));
                this.hasError = true;
                return;
            }

            if (res == false)
            {
                result = new HCAgentClient().ExecuteCommand("CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}",
                                                   null, "CreateLogin", database, currentUserName, userName, pass, "null", "null");
            }

            // A login that already exists on the server is reused: only the database user, roles
            // and link row are added.
            if ((string.Compare(result, "ok", true) == 0) || res == true)
            {
                CreateUserMap(userName, database);
                // For the current database the link row goes through the context; other databases
                // get it via raw SQL, which skips the insert if the row exists or Setup has no
                // CompanyId.
                if (string.Compare(database, CurrentDatabase, true) != 0)
                {
                    InsertDbUserLinkInDatabase(database, userName);
                }
            }
            else
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(
                                        "WellaVo.Resources:Strings:FailCreateLogin"));
                this.hasError = true;
            }
        }
        /// <summary>
        /// updates dn user attributes
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="pass"></param>
        /// <param name="oldPass"></param>
        /// <param name="database"></param>
        public void UpdateDbUser(string userName, string pass, string oldPass, string database)
        {
            if (!string.IsNullOrWhiteSpace(pass))
            {
                var hcAgent = new HCAgentClient();
                oldPass = !string.IsNullOrWhiteSpace(oldPass) ? oldPass : "null";
                var result = hcAgent.ExecuteCommand("CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}",
                                                   null, "ChangeLoginPassword", database, currentUserName, userName, pass, oldPass, "null");
                // Only an exact "fail" answer (case-insensitive) counts as failure; any other
                // text, including null, is treated as success.
                if (string.Compare(result, "fail", true) == 0)
                {
                    MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(
                                           "WellaVo.Resources:Strings:FailToUpdatePassword"));
                    this.hasError = true;
                    return;
                }
                else
                {
                    if (!string.IsNullOrEmpty(oldPass))
                    {
                        // The in-memory connection string is patched so later contexts can still
                        // log in after the password change; this replaces every occurrence of the
                        // old password text in the string. When no old password was given, oldPass
                        // is the text "null" at this point, so the test is always true.
                        WellaVoDbContext.ConnectionString = WellaVoDbContext.ConnectionString.Replace(oldPass, pass);
                    }
                    // A user changing their own password needs the new credentials on the form's
                    // context, which keeps the tracked user and link edits for the save.
                    if (string.Compare(currentUserName, userName) == 0)
                    {
                        this.DbContext.Database.Connection.ConnectionString = WellaVoDbContext.ConnectionString;
                    }
                }
            }

            //if isMobile was false and now is true -means we need add mobileRole
            if (!isMobileUser && DbUserLink.IsMobileUser)
            {
                ExecSql(string.Format(AddUserToMobileUserGroup, EscapeIdentifier(userName)), database);
            }

            //if isMobile was true and now is false - means we need delete MobileRole
            else if (isMobileUser && (!DbUserLink.IsMobileUser))
            {
                ExecSql(string.Format(RemoveUserFromHCMobileUserRole, EscapeIdentifier(userName)), database);
            }

            //if isHcApp was false and now is true - means we need add hcDbRole
            if (!isHcAppUser && DbUserLink.IsWellaVoAppUser)
            {
                ExecSql(string.Format(AddUserToHCDbUserGroup, EscapeIdentifier(userName)), database);
            }

            //if isHcApp was true and now is false - means we need delete hcDbRole
            else if (isHcAppUser && (!DbUserLink.IsWellaVoAppUser))
            {
                ExecSql(string.Format(RemoveUserFromHCDbUserRole, EscapeIdentifier(userName)), database);
            }
            //if  value was false and now is true - means we need add  to admin
            if (!canCreateUsers && DbUserLink.CanCreateUsers)
            {
                ExecSql(string.Format(AddUserToAdminGroup, EscapeIdentifier(userName)), database);
            }

            //if value was true and now is false - means we need delete user from admin
            else if (canCreateUsers && (!DbUserLink.CanCreateUsers))
            {
                ExecSql(string.Format(RemoveUserFromHCAdminRole, EscapeIdentifier(userName)), database);
            }
        }

        public void EnableLogin(string userName)
        {
            var result = new HCAgentClient().ExecuteCommand("CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}",
                                                   null, "EnableDbLogin", DbContext.GetDatabaseName(), currentUserName, userName, "null", "null", "enable");
            if (string.Compare(result, "fail", true) == 0)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(
                                           "WellaVo.Resources:Strings:FailToEnableLogin"));
                this.hasError = true;
            }
        }
        public void DisableLogin(string userName)
        {
            var result = new HCAgentClient().ExecuteCommand("CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}",
                                                   null, "EnableDbLogin", DbContext.GetDatabaseName(), currentUserName, userName, "null", "null", "disable");
            if (string.Compare(result, "fail", true) == 0)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(
                                           "WellaVo.Resources:Strings:FailToDisableLogin"));
                this.hasError = true;
            }
        }

        /// <summary>
        /// Checks if bound model is valid for saving.
        /// </summary>
        /// <returns>Validation result.</returns>
        protected override bool IsModelValid()
        {
            // Delete skips all checks here; the last-admin rule is enforced later in DeleteDbUser.
            if (DataAction == DataAction.Delete)
            {
                return true;
            }

            if (this.UserMapping == null)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>(
                                        "WellaVo.Resources:Strings:UserIsNotMap"));
            }

            var mappedCount = UserMapping.Count(x => x.Mapped == 1);

            if (this.DataAction == DataAction.New)
            {
                if (mappedCount == 0)
                {
                    throw new Exception(LocExtension.GetLocalizedValue<string>(
                                        "WellaVo.Resources:Strings:UserIsNotMap"));
                }
                if (this.Password != this.PasswordConfirm)
                {
                    throw new Exception(LocExtension.GetLocalizedValue<string>(
                                    "WellaVo.Resources:Strings:PasswordfConfirmErrorMsg"));
                }

                if (this.DbContext.AppUser.Any(x => x.Name.ToLower().Replace("\\", "/") == this.User.Name.ToLower().Replace("\\", "/")))
                {
                    throw new Exception(LocExtension.GetLocalizedValue<string>(
                                   "WellaVo.Resources:Strings:UserExistErrorMsg"));
                }
            }
            else if (this.DataAction == DataAction.Update)
            {
                if (this.Password != this.PasswordConfirm)
                {
                    throw new Exception(LocExtension.GetLocalizedValue<string>(
                                    "WellaVo.Resources:Strings:PasswordfConfirmErrorMsg"));
                }
            }

            // At least one of the two roles is required; admin rights alone do not count.
            if (!this.DbUserLink.IsWellaVoAppUser && !this.DbUserLink.IsMobileUser)
            {
                MessageService.ShowAlertMessage(
                  LocExtension.GetLocalizedValue<string>(
                                          "WellaVo.Resources:Strings:UserRoleNotSelected"));
                return false;
            }

            // These two checks return false without a message.
            if (this.DbUserLink.Company == null && this.IsExternalUser == true)
            {
                return false;
            }

            if (this.DbUserLink.Employee == null && this.IsExternalUser == false)
            {
                return false;
            }
            /**Docuware related 
             * we need validate fields to inform user	to correct wrong entries.
             Only admins can add user	to Docuware.
             */
            if (!initialValueHasDocuwareAccount && HasDocuWareAccount && string.IsNullOrWhiteSpace(DocuWareUserName))
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocuWareUserIsEmpty"));
                return false;
            }

            if (!initialValueHasDocuwareAccount && HasDocuWareAccount && string.IsNullOrWhiteSpace(DocuPassword))
            {
                MessageService.ShowAlertMessage(passwordFieldIsRequired, docuwareString);
                return false;
            }
            if (!initialValueHasDocuwareAccount && HasDocuWareAccount && string.IsNullOrWhiteSpace(DocuPasswordConfirm))
            {
                MessageService.ShowAlertMessage(confirmPasswordFieldIsRequired, docuwareString);
                return false;
            }

            if (!initialValueHasDocuwareAccount && HasDocuWareAccount && string.IsNullOrWhiteSpace(DocuWareUserName))
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocuWareUserIsEmpty"));
                return false;
            }
            /*if user has not docuware account, check if it is possible to create 
            * new account by user credentials.If creation has success, its is not allowed
            * to create it second time => docuware user exists.
            */
            if (ApplicationSettings.HasDocuWareRights && HasDocuWareAccount)
            {
                var createUser = CanAddUserToDocuWare();
                if (createUser.HasValue && createUser.Value == false && DataAction != DataAction.Delete)
                {
                    return false;
                }
            }
            return this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid;
        }
        #endregion
        /// <summary>
        /// Opens permission form
        /// </summary>
        private void OnViewPermissionCommand()
        {
            var controller = new FormController<AppUser, UserPermissionPane>(User.Id,
                DataAction.Update, DbContext);
            controller.ShowDialog();
        }
        /// <summary>
        /// Checks if the login exists on the database server
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        private bool? IsLoginExisting(string loginName)
        {
            /*
                     *call web api method with passed parameters, which returns answer
                     *"Yes" if user exists;
                     * "No"- if user does not exists; "Fail" if error occurs
                     */
            var isUserAlreadyExists = new HCAgentClient().ExecuteCommand("CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}"
                                          , null, "DoLoginExists", DbContext.GetDatabaseName(), currentUserName, loginName, "null", "null", "null");
            // The agent answers "Yes", "No" or "fail"; "fail" becomes null so callers can tell an
            // unknown state from "does not exist". Any answer other than "Yes" or "fail" counts as
            // false.
            if (string.Compare(isUserAlreadyExists, "fail", true) == 0)
            {
                return null;
            }
            else
            {
                return string.Compare(isUserAlreadyExists, "Yes", true) == 0 ? true : false;
            }
        }
        /// <summary>
        /// Checks if user exists in the concrete database.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="database"></param>
        /// <returns></returns>
        private bool UserExists(string userName, string database)
        {
            // The database name is put into the text in brackets while the user name is passed as
            // a parameter.
            string query = String.Format(@"use [{0}];SELECT count(*) FROM sys.database_principals WHERE name = @p0"
                                        , EscapeIdentifier(database));

            var userRows = DbContext.Database.SqlQuery<int>(query, userName).FirstOrDefault();

            return userRows > 0;
        }
        /// <summary>
        /// Checks if current user with <parameter name="userName">  is enabled
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        private bool IsEnabledLogin(string userName)
        {
            var isUserEnabled = new HCAgentClient().ExecuteCommand("CmdExecuteLoginCommand {0} {1} {2} {3} {4} {5} {6}",
                                                  null, "IsEnabledLogin", DbContext.GetDatabaseName(), currentUserName, userName, "null", "null", "null");
            // Any answer other than "ok" is taken as disabled.
            return string.Compare(isUserEnabled, "ok", true) == 0 ? true : false;
        }
        /// <summary>
        /// Executes SQL script to create new user in the Database
        /// </summary>
        /// <param name="user"></param>

        private void CreateUserMap(string user, string database)
        {
            // CREATE USER fails if the user already exists in that database, so it is only run
            // when sys.database_principals has no such name.
            if (!UserExists(user, database))
            {
                ExecSql(string.Format(CreateHCAppUserSql, EscapeIdentifier(user)), database);
            }

            if (DbUserLink.IsMobileUser)
            {
                ExecSql(string.Format(AddUserToMobileUserGroup, EscapeIdentifier(user)), database);
            }

            if (DbUserLink.IsWellaVoAppUser)
            {
                ExecSql(string.Format(AddUserToHCDbUserGroup, EscapeIdentifier(user)), database);
            }

            if (DbUserLink.CanCreateUsers)
            {
                // Same HCAdmin membership as AddUserToAdminGroup, built inline.
                ExecSql(string.Format(@"ALTER ROLE [{0}] ADD MEMBER [{1}]", "HCAdmin", EscapeIdentifier(user)), database);
            }

            // Only the current database's link entity gets the user name; link rows in other
            // databases are written by InsertDbUserLinkInDatabase.
            if (string.Compare(database, this.DbContext.GetDatabaseName(), true) == 0)
            {
                DbUserLink.Username = User.Name;
            }
        }
        /// <summary>
        /// Executes SQL to delete user from the Database
        /// </summary>
        /// <param name="user"></param>
        private void DeleteUserMap(string user, string database)
        {
            var sqlDel = string.Format(DropUserSql, EscapeIdentifier(user));
            ExecSql(sqlDel, database);
        }
        /// <summary>
        /// Executes SQL script on the database which should be passed if not concrete database the current database is used in the method body
        /// (Executes global db scripts to make user's management adjustments)
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="db"></param>
        private void ExecSql(string sql, string db)
        {
            // Prefixing "use [db];" runs the statement against the given database on the same
            // connection; with a null or empty name it runs against the connection's database.
            if (!string.IsNullOrEmpty(db))
            {
                sql = "use [" + EscapeIdentifier(db) + "];" + sql;
            }
            DbContext.Database.ExecuteSqlCommand(sql);
        }
        /// <summary>
        /// Escapes a name used inside square brackets in SQL.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string EscapeIdentifier(string name) => name?.Replace("]", "]]");
        /// <summary>
        /// Escapes a value used inside single quotes in SQL.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLiteral(string value) => value?.Replace("'", "''");
        /// <summary>
        /// Checks if desired user is last admin in selected database wich is passed
        /// also needed if no database is selected
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="database"></param>
        /// <returns></returns>
        private bool IsLastUserInAdminRole(string userName, string database)
        {
            // Counts HCAdmin rows for any other user; zero means this user is the only admin left,
            // or that no admin exists at all. LIKE is used, so '%' or '_' in the user name act as
            // wildcards.
            var query = string.Format("select Count(*) from [{0}].dbo.DbRoleMapping as d where d.RoleName like N'HCAdmin' and d.UserName not like @p0", EscapeIdentifier(database));
            var count = this.DbContext.Database.SqlQuery<int>(query, userName).FirstOrDefault();
            return count == 0;
        }
        /// <summary>
        /// Checks if desired user is admin.
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        private bool IsUserInAdminRole(string userName)
        {
            DbContext.DbRoleMapping.Where(r => r.RoleName == "HCAdmin"
                                               && string.Compare(r.UserName, userName, true) == 0).Load();
            var dbRoleMapping = DbContext.DbRoleMapping.Local.SingleOrDefault(r => r.RoleName == "HCAdmin"
                                                                                   && string.Compare(r.UserName, userName, true) == 0);
            return dbRoleMapping != null;
        }

        /// <summary>
        /// Loading data that is appropriate only for admin role member
        /// </summary>
        private void LoadAdminData()
        {
            var currentUserName = DbContext.GetUserName();
            // The acting user's own mappings limit which databases this form can show or change.
            currentUserMapping = DbContext.Database.SqlQuery<AppUserMapping>("exec GetAppUserMap @p0", currentUserName).ToList();

            if (DataAction == DataAction.New)
            {
                // Non-admins get no UserMapping for a new user, and IsModelValid then throws the
                // not-mapped error.
                if (!IsUserInAdminRole(currentUserName))
                {
                    return;
                }
                UserMapping = new List<AppUserMapping>();
                foreach (AppUserMapping currentUserDb in currentUserMapping)
                {
                    // Only databases the acting user is mapped to are offered, all starting
                    // unchecked.
                    if (currentUserDb.Mapped == 0)
                    {
                        continue;
                    }
                    var userMap = new AppUserMapping()
                    {
                        DatabaseName = currentUserDb.DatabaseName,
                        Mapped = 0,
                        UserName = User.Name
                    };
                    UserMapping.Add(userMap);
                    OnPropertyChanged(() => UserMapping);
                }
            }
            else
            {
                UserMapping = DbContext.Database.SqlQuery<AppUserMapping>("exec GetAppUserMap @p0", User.Name).ToList();
                // Existing users only show databases the acting user is mapped to, so the initial
                // copy below lines up by index with what is saved later.
                UserMapping = UserMapping
                    .Where(a => currentUserMapping.Any(x => x.DatabaseName == a.DatabaseName && x.Mapped == 1))
                    .ToList();
            }
            // A detached copy of the starting flags, so edits to UserMapping can be compared
            // later.
            initialUserMap = new List<AppUserMapping>();
            foreach (AppUserMapping userUserMap in UserMapping)
            {
                var iniUserMap = new AppUserMapping()
                {
                    DatabaseName = userUserMap.DatabaseName,
                    Mapped = userUserMap.Mapped,
                    UserName = User.Name
                };
                initialUserMap.Add(iniUserMap);
            }

        }
        /// <summary>
        /// Updates user map
        /// </summary>
        /// <param name="user"></param>
        private void UpdateUserMap(string user)
        {
            // Walks initialUserMap and UserMapping by index, so both lists must keep the same
            // order and length; LoadAdminData builds initialUserMap as a copy of UserMapping for
            // this reason. A database the acting user is not mapped to is skipped, even when its
            // flag was changed.
            for (int i = 0; i < initialUserMap.Count; i++)
            {
                // Stops at the first failing database, so databases later in the list keep their
                // old mapping while earlier ones have already been changed on the server.
                if (this.hasError)
                {
                    break;
                }
                var initialUserMapping = initialUserMap[i];
                var currentUserMapping = UserMapping[i];
                if (this.HasUserAccessToDatabase(currentUserMapping.DatabaseName))
                {
                    if (currentUserMapping.Mapped == initialUserMapping.Mapped)
                    {
                        continue;
                    }

                    // Mapped is compared with 1 and 0 rather than as a boolean, matching the
                    // integer that GetAppUserMap returns.
                    if (currentUserMapping.Mapped == 1)
                    {
                        // The password from the form is passed on for every newly mapped database;
                        // on an update with an empty password field, a login that does not exist
                        // yet would be created with an empty password.
                        this.CreateDbUser(user, this.Password, currentUserMapping.DatabaseName);
                    }
                    else
                    {
                        // DeleteDbUser throws when the user is the last HCAdmin in that database,
                        // and the exception leaves this loop and SaveChanges before the context is
                        // saved.
                        this.DeleteDbUser(user, currentUserMapping.DatabaseName);
                    }
                }
            }
        }
        /// <summary>
        /// Tries to find user in all databases and returns boolean value
        /// </summary>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        private bool HasUserAccessToDatabase(string databaseName)
        {
            // Database names are compared case-insensitively, and only mapped entries count.
            foreach (AppUserMapping user in this.currentUserMapping)
            {
                if (string.Compare(databaseName, user.DatabaseName, true) == 0 && user.Mapped == 1)
                {
                    return true;
                }
            }
            return false;
        }
        private void OnSaveCommand()
        {
            if (!IsModelValid())
            {
                return;
            }

            SaveChanges();

            if (!this.hasError)
            {
                // The form only closes after a save with no error; the flag is then cleared so the
                // next save starts fresh.
                ServiceLocator.Current.GetInstance<IEventAggregator>()
                    .GetEvent<FormCloseRequestEvent<AppUser>>()
                    .Publish(this);
            }
            hasError = false;
        }

        /// <summary>
        /// Inserts in the db link table what is definded in the Sql query  <see cref="InsertDbUserLink"/>
        /// </summary>
        /// <param name="database"></param>
        /// <param name="userName"></param>
        private void InsertDbUserLinkInDatabase(string database, string userName)
        {
            var isMobile = this.DbUserLink.IsMobileUser ? 1 : 0;
            var isHcApp = this.DbUserLink.IsWellaVoAppUser ? 1 : 0;
            var canCreateUsers = this.DbUserLink.CanCreateUsers ? 1 : 0;
            var sql = string.Format(InsertDbUserLink, EscapeLiteral(userName), isMobile, isHcApp, canCreateUsers);
            this.ExecSql(sql, database);
        }
        /// <summary>
        /// deletes db user link with dependence on model method <see cref="DropDbUserLink"/>
        /// </summary>
        /// <param name="database"></param>
        /// <param name="userName"></param>
        private void DeleteDbUserLink(string database, string userName)
        {
            this.ExecSql(string.Format(DropDbUserLink, EscapeLiteral(userName)), database);
        }
        /// <summary>
        /// Replaces connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        private string ReplaceDbString(string connection, string dbName)
        {
            // Swaps the value after "Initial Catalog=" up to the next ';'; throws when the key or
            // a following ';' is missing.
            var initCatPos = connection.IndexOf("Initial Catalog=");
            return connection.Substring(0, initCatPos) + "Initial Catalog=" + dbName + connection.Substring(connection.IndexOf(";", initCatPos));
        }

        /// <summary>
        /// Enables adding the user to DocuWare when the DocuWare settings are valid,
        /// the rental settings apply and the current user can create DocuWare users.
        /// </summary>
        private void InitDocuWare()
        {
            this.IsDocuWareEnable = false;
            var configErrors = DocuwareConnectionHelper.CheckDocuWareSettings();
            // Wrong DocuWare settings are shown to the user and leave DocuWare disabled.
            if (configErrors != null && configErrors.Count > 0)
            {
                MessageService.ShowAlertMessage(configErrors);
                return;
            }
            if (!DocuwareConnectionHelper.IsRentalDocuWareSettings(DbContext))
            {
                return;
            }

            if (!DocuwareConnectionHelper.CanCurrentUserCreateUsers(CurrentDatabase, ValteMexSettings.DocuwareOrganisationName))
            {
                return;
            }

            // DocuWare creation is only offered for new users or for users with no account yet.
            if (this.IsNewUser || (this.DataAction == DataAction.Update && this.DbUserLink.HasDocuWareAccount == false && this.DataAction != DataAction.Delete))
            {
                this.IsDocuWareEnable = true;
            }
        }
        /// <summary>
        /// Checks is it currently possible to create user for docuware.
        /// </summary>
        public bool? CanAddUserToDocuWare()
        {
            // Uses the database login name and password, not the DocuWare fields, to test the
            // account.
            if (String.IsNullOrWhiteSpace(Password) || initialValueHasDocuwareAccount)
            {
                return null;
            }
            string docuUser = User.Name;
            userHasPermissionInDW = DocuwareConnectionHelper.HasPermission(docuUser, Password);

            if (userHasPermissionInDW)
            {
                return true;
            }

            bool? userExists = null;
            /*
             * if user does not have permissions to display mailboxes, we check if user can be created.
             * If user was created by the application before, the docuware won't permit it to create second time,
             * because he has login ok, but permissions not ok. in this case function returns false.
             */
            if (initialValueHasDocuwareAccount == false && userHasPermissionInDW == false)
            {
                userExists = DocuwareConnectionHelper.IsUserExists(docuUser,
                    CurrentDatabase,
                    ValteMexSettings.DocuwareOrganisationName);
            }

            // Null means the lookup could not run, for example because the organisation was not
            // found, and saving is blocked.
            if (userExists == null)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(
                                        "WellaVo.Resources:Strings:OrganisationNotFound"), docuwareString);
                return false;
            }

            if (userExists.Value)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(
                                        "WellaVo.Resources:Strings:DocuWareUserExist"), docuwareString);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates docu ware password.
        /// </summary>
        /// <returns></returns>
        private bool ValidateDocuWarePassword()
        {
            if (string.IsNullOrWhiteSpace(DocuPassword))
            {
                MessageService.ShowAlertMessage(passwordFieldIsRequired, docuwareString);
                return false;
            }
            if (string.IsNullOrWhiteSpace(DocuPasswordConfirm))
            {
                MessageService.ShowAlertMessage(confirmPasswordFieldIsRequired, docuwareString);
                return false;
            }

            // Calls itself again when a new account is requested and both fields are filled, so in
            // that case it does not return.
            return initialValueHasDocuwareAccount || !HasDocuWareAccount || this.ValidateDocuWarePassword();
        }
        /// <summary>
        /// Called when [docu password changed command].
        /// </summary>
        /// <param name="passwordBox">The password box.</param>
        private void OnDocuWarePasswordChangedCommand(RadPasswordBox passwordBox)
        {
            string passwordResult = null;
            var crypto = new Crypto();
            // An empty or whitespace password is stored as null rather than encrypted.
            if (!string.IsNullOrWhiteSpace(passwordBox.Password))
            {
                passwordResult = crypto.Encrypt(passwordBox.Password);
            }

            // The box name decides which field gets the value; a box with any other name is
            // ignored.
            switch (passwordBox.Name)
            {
                case "DocuConfirmPassword":
                    DocuPasswordConfirm = passwordResult;
                    break;
                case "DocuPassword":
                    DocuPassword = passwordResult;
                    break;
            }
        }

    }
}
