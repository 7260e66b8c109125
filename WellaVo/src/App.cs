/*
 * Configures the WPF application at startup. It turns off Entity Framework database
 * initialization, sends unhandled exceptions from the app domain, the dispatcher and unobserved
 * tasks to one handler that builds an ErrorBox, and may swap the IconBrush resource for a brush
 * named in settings before the bootstrapper runs.
 */
namespace WellaVo
{
    using WellaVo.Properties;
    using System;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Infrastructure;
    using Data.Models;
    using System.Data.Entity;

    public partial class App : Application
    {
        static App()
        {
            // A null initializer stops Entity Framework from creating or changing the database for
            // this context.
            Database.SetInitializer<WellaVoDbContext>(null);
        }

        public static void HandleException(Exception e)
        {
            new ErrorBox(e, null);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // The compare ignores case, so "default" or "DEFAULT" also keeps the existing brush.
            if(!String.IsNullOrWhiteSpace(Settings.Default.IconBruhsName) 
                && String.Compare(Settings.Default.IconBruhsName, "Default", true)!=0)
            {
                // Looks the name up among the static Brushes properties, so "Red" gives
                // Brushes.Red; an unknown name returns null and changes nothing.
                var property = typeof(Brushes).GetProperty(Settings.Default.IconBruhsName);
                if (property != null)
                {
                    var brush = (Brush)property.GetValue(null);
                    Current.Resources["IconBrush"] = brush;
                }

            }
            var bootstrapper = new WellaVoBootstrapper();
            bootstrapper.Run();
        }

        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            // ExceptionObject can be a non-Exception object, and then null is passed on.
            HandleException(args.ExceptionObject as Exception);
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleException(e.Exception);
            // Marking the exception handled keeps the application running after the error is
            // shown.
            e.Handled = true;
        }
        
        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
        }

    }

}
