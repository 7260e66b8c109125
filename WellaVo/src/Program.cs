using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.SqlServer.Server;
using System;
using System.ComponentModel.Composition.Hosting;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Threading;

namespace WellaVo
{
    public class Program : Application
    {
        /// <summary>
        /// WPF requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // App.OnStartup sets the error handlers and IconBrush, then runs the bootstrapper once,
            // ending with the shell shown.
            var app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
