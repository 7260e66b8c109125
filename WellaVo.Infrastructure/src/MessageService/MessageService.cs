/*
 * Shows every kind of user message from one static class: alerts, yes/no prompts, lists of import
 * errors, DocuWare notices, error boxes and the category picker. Alerts, prompts and import errors
 * are Telerik RadWindow dialogs. Their header texts are string resources looked up under
 * ResourcePrefix, and their owner is usually the window found by GetOwner. The overloads that take
 * resource names turn them into text first and then hand over to ShowAlertMessage.
 */
namespace WellaVo.Infrastructure.MessageService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using WellaVo.Data.Models;
    using Telerik.Windows.Controls;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// The one place that shows messages to the user: alerts, confirmations, errors and the
    /// category choice.
    /// </summary>
    public static class MessageService
    {
        /// <summary>
        /// A resource key is appended to this prefix, so "Message" is looked up as
        /// "WellaVo.Resources:Strings:Message".
        /// </summary>
        private const string ResourcePrefix = "WellaVo.Resources:Strings:";

        public static void ShowAlertMessage(string message)
        {
            ShowAlertMessage(message, LocExtension.GetLocalizedValue<string>(ResourcePrefix + "Message"));
        }

        public static void ShowAlertMessage(string message, string header)
        {
            RadWindow.Alert(new DialogParameters { Content = message, Header = header, Owner = GetOwner() });
        }

        /// <summary>
        /// A null owner falls back to the active or main window, like the other overloads.
        /// </summary>
        public static void ShowAlertMessage(string message, ContentControl owner)
        {
            RadWindow.Alert(new DialogParameters { Content = message, Header = LocExtension.GetLocalizedValue<string>(ResourcePrefix + "Message"), Owner = owner ?? GetOwner() });
        }

        /// <summary>Shows the texts of the given resource names, one a line.</summary>
        public static void ShowAlertMessage(List<string> constantNames)
        {
            ShowAlertMessage(GetLocalizedTextMessageByConstantsName(constantNames));
        }

        public static void ShowAlertMessageByConstantName(string constantName)
        {
            ShowAlertMessage(LocExtension.GetLocalizedValue<string>(ResourcePrefix + constantName));
        }

        public static string GetLocalizedTextMessageByConstantsName(List<string> constantNames)
        {
            // Each name is resolved on its own and the texts are joined with line breaks: two
            // names give a two-line message, and an empty list gives an empty text.
            return string.Join(Environment.NewLine, constantNames.Select(x => LocExtension.GetLocalizedValue<string>(ResourcePrefix + x)));
        }

        public static void ShowErrorBox(Exception exception)
        {
            new ErrorBox(exception, null);
        }

        /// <summary>Asks a yes/no question; the answer arrives in closed as DialogResult.</summary>
        public static void ShowPromptDialog(string message, EventHandler<WindowClosedEventArgs> closed)
        {
            // The answer only reaches the caller through the closed handler, where the
            // DialogResult tells yes from no.
            RadWindow.Confirm(new DialogParameters
            {
                Content = message,
                Header = LocExtension.GetLocalizedValue<string>(ResourcePrefix + "Warning"),
                Owner = GetOwner(),
                Closed = closed,
            });
        }

        public static void ShowImportErrors(string messages)
        {
            // The read-only text box is capped at 400 pixels high and scrolls, so a long error
            // list does not stretch the dialog off screen.
            var box = new TextBox
            {
                Text = messages,
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                MaxHeight = 400,
                Width = 500,
            };
            RadWindow.Alert(new DialogParameters { Content = box, Header = LocExtension.GetLocalizedValue<string>(ResourcePrefix + "Warning"), Owner = GetOwner() });
        }

        public static void ShowDocuWareDialog(string message)
        {
            ShowAlertMessage(message, LocExtension.GetLocalizedValue<string>(ResourcePrefix + "DocuWareText"));
        }

        /// <summary>An exception goes to the error box; otherwise the message is shown.</summary>
        public static void ShowDocuWareMessages(Exception exception, string message)
        {
            // An exception takes precedence over the message. With no exception and a blank or
            // null message, nothing is shown.
            if (exception != null)
            {
                ShowErrorBox(exception);
            }
            else if (!string.IsNullOrWhiteSpace(message))
            {
                ShowDocuWareDialog(message);
            }
        }

        /// <summary>
        /// Lets the user choose a category of the type; null when cancelled. Categories whose No is
        /// in excludedNos are not offered.
        /// </summary>
        public static WellaVo.Data.Models.Category ShowCategoryForm(CategoryTypeEnum categoryType, string headerResourceName, List<int> excludedNos = null)
        {
            // Opens CategoryChooseForm through FormController in create mode, passing the category
            // type, the header resource name and the numbers to exclude.
            var controller = new FormController<WellaVo.Data.Models.Category, CategoryChooseForm>(null, DataAction.Create, null, categoryType, headerResourceName, excludedNos);
            // A cancelled dialog gives null, and so does a return value that is not a Category.
            return controller.ShowDialog() ? controller.FormReturnValue as WellaVo.Data.Models.Category : null;
        }

        private static ContentControl GetOwner()
        {
            // The active window is preferred and the main window is the fallback. Without a
            // running WPF Application the owner is null.
            return Application.Current?.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current?.MainWindow;
        }
    }
}
