/*
 * Runs an action on a BackgroundWorker while a modal Telerik window shows a label and an
 * indeterminate bar. Execute builds the dialog, starts the worker once the window has loaded, and
 * blocks in ShowDialog. When the worker completes, it records the outcome and closes the window.
 * Closing is refused while the worker is still busy.
 */
namespace WellaVo.Infrastructure
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Runs an operation on a background worker while a modal window with the label and a moving
    /// bar is shown; returns when the operation has finished.
    /// </summary>
    public class ProgressDialog : RadWindow
    {
        private readonly BackgroundWorker worker = new BackgroundWorker();

        private ProgressDialogResult result;

        private ProgressDialog(Window owner, string label, string windowTitle)
        {
            this.Header = windowTitle;
            this.Width = 360;
            this.SizeToContent = SizeToContent.Height;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (owner != null && owner.IsVisible)
            {
                this.Owner = owner;
            }

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = label, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 16, Margin = new Thickness(0, 10, 0, 0) });
            this.Content = panel;
            // The user cannot close the window while the operation is running.
            this.Closing += (s, e) => e.Cancel = this.worker.IsBusy;
            this.worker.RunWorkerCompleted += (s, e) =>
            {
                // The completion arguments are wrapped, so an exception thrown by the operation is
                // kept in the result rather than thrown from Execute.
                this.result = new ProgressDialogResult(e);
                this.Close();
            };
        }

        public static ProgressDialogResult Execute(Window owner, string label, Action operation, string windowTitle = null)
        {
            var dialog = new ProgressDialog(owner, label, windowTitle);
            dialog.worker.DoWork += (s, e) => operation();
            // The worker starts only after the window has loaded, so its completion always finds
            // an open window to close.
            dialog.Loaded += (s, e) => dialog.worker.RunWorkerAsync();
            dialog.ShowDialog();
            return dialog.result;
        }
    }
}
