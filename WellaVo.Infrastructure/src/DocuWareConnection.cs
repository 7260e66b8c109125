using System;
using System.Net.Http.Headers;
using DocuWare.Platform.ServerClient;
using Microsoft.Practices.Prism.Mvvm;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Holds the currently active DocuWare connection
    /// </summary>
    public class DocuWareConnection : BindableBase
    {
        /// <summary>
        /// Gets the single instance.
        /// </summary>
        public static DocuWareConnection Instance { get; } = new DocuWareConnection();

        private bool hasDocuWareConnection;
        private ServiceConnection connection;
        private string database;
        private string user;
        private string docuWareButtonText;
        private object buttonColor;
        private Func<string, ServiceConnection> getDocuwareConnectionWebApi;

        /// <summary>
        /// Gets or sets a value indicating whether [is web API].
        /// </summary>
        /// <value><c>true</c> if [is web API]; otherwise, <c>false</c>.</value>
        public static bool IsWebApi { get; set; } = false;

        static DocuWareConnection()
        {
            IsWebApi = false;
        }

        /// <summary>
        /// Private, so Instance is the only object and all callers share one connection.
        /// </summary>
        private DocuWareConnection()
        {
        }

        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <value>The database.</value>
        public string Database
        {
            get
            {
                return database;
            }
            private set
            {
                // Ordinal comparison, so a value differing only in case still counts as a change
                // and raises a notification.
                if (string.Equals(database, value, StringComparison.Ordinal))
                {
                    return;
                }
                database = value;
                OnPropertyChanged( "Database" );
            }
        }

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <value>The user.</value>
        public string User
        {
            get
            {
                return user;
            }
            private set
            {
                if (string.Equals(user, value, StringComparison.Ordinal))
                {
                    return;
                }
                user = value;
                OnPropertyChanged( "User" );
            }
        }

        public bool HasDocuWareConnection
        {
            get
            {
                return hasDocuWareConnection;
            }
            set
            {
                if (hasDocuWareConnection == value)
                {
                    return;
                }
                SetProperty( ref hasDocuWareConnection, value );
            }
        }

        /// <summary>
        /// Gets or sets the DocuWare button text.
        /// </summary>
        /// <value>The text of the document ware button.</value>
        public string DocuWareButtonText
        {
            get
            {
                return docuWareButtonText;
            }
            set
            {
                if (string.Equals(docuWareButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }
                docuWareButtonText = value;
                OnPropertyChanged( "DocuWareButtonText" );
            }
        }

        /// <summary>
        /// Gets or sets the color of the button.
        /// </summary>
        /// <value>The color of the button.</value>
        public object ButtonColor
        {
            get
            {
                return buttonColor;
            }
            set
            {
                if (Equals(buttonColor, value))
                {
                    return;
                }
                buttonColor = value;
                OnPropertyChanged( "ButtonColor" );
            }
        }

        /// <summary>
        /// Initilializes the specified URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="database">The database.</param>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        public void Initilialize(string url, string database, string user, string password)
        {
            // If any value is null or empty, the connection is dropped and HasDocuWareConnection is
            // cleared, but User and Database keep their previous values.
            if (string.IsNullOrEmpty( url ) || string.IsNullOrEmpty( database ) || string.IsNullOrEmpty( user ) ||
                string.IsNullOrEmpty( password ))
            {
                connection = null;
                HasDocuWareConnection = false;
                return;
            }
            // Database and User are set before the connection is created, so if Create throws they
            // already hold the new values while connection keeps the old one.
            Database = database;
            User = user;
            ServiceConnection serviceConnection =
                ServiceConnection.Create( new Uri( DocuwareConnectionHelper.PrepareDocuWareUrl( url ) ), user,
                    password );
            connection = serviceConnection;
            // Set after the connection is stored, so handlers reacting to the flag see the new
            // connection through GetDocuwareConnection.
            HasDocuWareConnection = serviceConnection != null;
        }

        /// <summary>
        /// Disconects this instance.
        /// </summary>
        public void Disconect()
        {
            // The connection is cleared before the flag changes, so handlers of the flag's change
            // see no connection.
            connection = null;
            HasDocuWareConnection = false;
            User = null;
            Database = null;
        }

        /// <summary>
        /// Gets the docuware connection.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>ServiceConnection.</returns>
        public ServiceConnection GetDocuwareConnection(string database = null, string urlString = null)
        {
            // Server mode takes precedence: when IsWebApi is set, urlString is ignored and the
            // result comes only from the provider, or is null if none has been assigned.
            if (IsWebApi)
            {
                // The database argument is used only here; in desktop mode it has no effect on
                // which connection is returned.
                return GetDocuwareConnectionWebApi?.Invoke( database );
            }
            if (urlString != null)
            {
                // Each call opens a new connection with stored credentials, which is returned but
                // never kept in the shared field or reflected in HasDocuWareConnection.
                return GetApplcationDWConnenction( urlString );
            }
            return connection;
        }


        /// <summary>
        /// Determines whether the specified database has connection.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns><c>true</c> if the specified database has connection; otherwise, <c>false</c>.</returns>
        public bool HasConnection(string database)
        {
            // No URL is passed, so this reports either the server-mode provider's result or the
            // shared connection, never a stored-credential connection.
            if (GetDocuwareConnection(database) == null)
            {
                return false;
            }
            return true;
        }

        public Func<string, ServiceConnection> GetDocuwareConnectionWebApi
        {
            get
            {
                return getDocuwareConnectionWebApi;
            }
            set
            {
                // Delegate equality compares target and method, so assigning an equivalent
                // delegate raises no change notification.
                if (Equals( getDocuwareConnectionWebApi, value ))
                {
                    return;
                }
                getDocuwareConnectionWebApi = value;
                OnPropertyChanged( "GetDocuwareConnectionWebApi" );
            }
        }

        private static ServiceConnection GetApplcationDWConnenction(string url)
        {
            string documentUrl = DocuwareConnectionHelper.PrepareDocuWareUrl( url );

            // An empty prepared address returns null before stored credentials are read.
            if (string.IsNullOrWhiteSpace( documentUrl ))
            {
                return null;
            }

            // Item1 is the user name and Item2 the password.
            Tuple<string, string> userPassword = DocuwareConnectionHelper.GetUserNameAndPasswordForDocuWare();

            ServiceConnection serviceConnection =
                ServiceConnection.Create( new Uri( documentUrl ), userPassword.Item1,
                    userPassword.Item2 );
            return serviceConnection;
        }
    }
}
