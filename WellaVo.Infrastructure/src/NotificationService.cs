/*
 * Shows, finds and closes Telerik desktop alerts through one alert manager that all of its static
 * members share. The static constructor positions that manager once, from the work area height
 * read when the type is initialised. Each alert carries a string identifier in its Tag. CloseAlert
 * and IsManagerContainsAlerts compare that identifier case-insensitively, so several alerts can
 * share one identifier, and they are then closed together.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public class NotificationService
    {
        private static RadDesktopAlertManager alertManager;
        private static double screenHeight;
        private static double notificationCoordinateX;
        private static double notificationCoordinateY;
        private static double alertHeight;

        static NotificationService()
        {
            screenHeight = System.Windows.SystemParameters.WorkArea.Height;
            alertHeight = 150;
            notificationCoordinateX = 0;
            // Centres the 150-high alert vertically; for example, with a work area 1040 high, Y is
            // (1040 - 150) / 2 = 445.
            notificationCoordinateY = (screenHeight - alertHeight) / 2;
            alertManager = new RadDesktopAlertManager(AlertScreenPosition.TopCenter, new Point(notificationCoordinateX, notificationCoordinateY));
        }
        /// <summary>
        /// locExtensionHeader is a key under WellaVo.Resources:Strings, not literal heading text.
        /// notificationIdentifier becomes the alert's Tag, which CloseAlert and
        /// IsManagerContainsAlerts use for matching.
        /// </summary>
        public static void ShowNotification(string notificationMessage, string locExtensionHeader = "NotificationInvalidData", string notificationIdentifier = "InvalidData")
        {
            alertManager.ShowAlert(CreateAlert(notificationMessage, locExtensionHeader, notificationIdentifier), true);
        }
        public static void ShowNotification(ICollection<string> notificationMessages, string locExtensionHeader = "NotificationInvalidData", string notificationIdentifier = "InvalidData")
        {
            // Joins all the messages into a single alert instead of showing one alert per message.
            alertManager.ShowAlert(CreateAlert(GetNotificationMessage(notificationMessages), locExtensionHeader, notificationIdentifier), true);
        }
        public static void CloseAllNotifications()
        {
            alertManager?.CloseAllAlerts(false);
        }

        private static RadDesktopAlert CreateAlert(string notificationMessage, string header, string notificationIdentifier)
        {
            // The text wraps and only vertical scrolling is allowed, so a long message stays
            // within the 325-wide viewer and scrolls inside the fixed alert height.
            return new RadDesktopAlert()
            {
                Header = LocExtension.GetLocalizedValue<string>(string.Format("WellaVo.Resources:Strings:{0}", header)),
                Content = new ScrollViewer
                {
                    Content = new TextBlock() { TextWrapping = TextWrapping.Wrap, Text = notificationMessage, FontWeight = FontWeights.Bold },
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    Padding = new Thickness(0, 0, 20, 0),
                    Width = 325
                },
                Width = 350,
                ShowDuration = 5000,
                Height = alertHeight,
                Tag = notificationIdentifier
            };
        }
        private static string GetNotificationMessage(ICollection<string> notificationMessages)
        {
            // Ends every message, the last one included, with a newline. An empty collection gives
            // an empty string, and a null collection throws in the loop.
            StringBuilder result = new StringBuilder();
            foreach (string message in notificationMessages)
            {
                result.Append(message + System.Environment.NewLine);
            }

            return result.ToString();
        }
        public static void CloseAlert(string identifier = "InvalidData")
        {
            // Copies the alerts into a list first, so closing them inside the loop does not change
            // the sequence being iterated.
            var alerts = new List<RadDesktopAlert>(alertManager.GetAllAlerts());
            if (alerts.Count == 0)
            {
                return;
            }

            foreach (RadDesktopAlert item in alerts)
            {
                // The cast expects each tagged alert to hold a string, as CreateAlert sets. Alerts
                // without a Tag are skipped, and every matching alert is closed, not only the
                // first.
                if (item.Tag != null && string.Compare(identifier, (string)item.Tag, true) == 0)
                {
                    alertManager.CloseAlert(item, false);
                }
            }
        }
        public static bool IsManagerContainsAlerts(string identifier = "InvalidData")
        {
            var alerts = new List<RadDesktopAlert>(alertManager.GetAllAlerts());
            if (alerts.Count == 0)
            {
                return false;
            }

            foreach (RadDesktopAlert item in alerts)
            {
                // Uses the same matching as CloseAlert, but stops at the first match.
                if (item.Tag != null && string.Compare(identifier, (string)item.Tag, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
