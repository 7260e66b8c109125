using WellaVo.Business;
using WellaVo.Common;
using WellaVo.Sales;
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
            WellaVoBootstrapper bootstrapper = new WellaVoBootstrapper();
            // Runs the full Prism startup sequence, ending with the shell shown.
            bootstrapper.Run();
        }
    }
}
