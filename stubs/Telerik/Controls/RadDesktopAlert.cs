// Stand-in for Telerik UI for WPF: RadDesktopAlert and RadDesktopAlertManager, small borderless windows
// stacked at a screen position that close by themselves after ShowDuration milliseconds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Telerik.Windows.Controls
{
    public enum AlertScreenPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }

    public class RadDesktopAlert : HeaderedContentControl
    {
        public int ShowDuration { get; set; } = 5000;

        internal Window Host { get; set; }
    }

    public class RadDesktopAlertManager
    {
        private readonly AlertScreenPosition position;
        private readonly Point offset;
        private readonly List<RadDesktopAlert> alerts = new List<RadDesktopAlert>();

        public RadDesktopAlertManager(AlertScreenPosition position, Point offset)
        {
            this.position = position;
            this.offset = offset;
        }

        /// <summary>
        /// useAnimation is ignored in this stub, and the alert is shown as a plain tool window
        /// holding its header text and content, not as the alert control itself, so its template,
        /// style and icon go unused; Telerik animates the alert when the argument is true.
        /// </summary>
        public void ShowAlert(RadDesktopAlert alert, bool useAnimation)
        {
            var panel = new DockPanel { Margin = new Thickness(8) };
            var header = new TextBlock { Text = alert.Header?.ToString(), FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6) };
            DockPanel.SetDock(header, Dock.Top);
            panel.Children.Add(header);
            var content = alert.Content;
            alert.Content = null;
            panel.Children.Add(new ContentPresenter { Content = content });
            var host = new Window
            {
                WindowStyle = WindowStyle.ToolWindow,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Topmost = true,
                ShowActivated = false,
                Width = double.IsNaN(alert.Width) ? 350 : alert.Width,
                Height = double.IsNaN(alert.Height) ? 120 : alert.Height,
                Title = alert.Header?.ToString(),
                Content = panel,
            };
            alert.Host = host;
            var area = SystemParameters.WorkArea;
            var stacked = this.alerts.Sum(a => a.Host.Height);
            var left = this.position.ToString().EndsWith("Left") ? area.Left : this.position.ToString().EndsWith("Right") ? area.Right - host.Width : area.Left + (area.Width - host.Width) / 2;
            var top = this.position.ToString().StartsWith("Top") ? area.Top + stacked : area.Bottom - host.Height - stacked;
            host.Left = left + this.offset.X;
            host.Top = top + this.offset.Y;
            host.Closed += (s, e) => this.alerts.Remove(alert);
            this.alerts.Add(alert);
            host.Show();
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(alert.ShowDuration) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                this.CloseAlert(alert, useAnimation);
            };
            timer.Start();
        }

        public IEnumerable<RadDesktopAlert> GetAllAlerts()
        {
            return this.alerts.ToList();
        }

        public void CloseAlert(RadDesktopAlert alert, bool useAnimation)
        {
            alert.Host?.Close();
        }

        public void CloseAllAlerts(bool useAnimation)
        {
            foreach (var alert in this.alerts.ToList())
            {
                this.CloseAlert(alert, useAnimation);
            }
        }
    }
}
