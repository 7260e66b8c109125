/*
 * Provides a base dialog window that restores its own properties through PropertyStore when it
 * loads and saves them when it closes, keyed by the assembly name of the concrete window class.
 * Cancelling works in two steps: CancelClick uses the view model's HasChanges and an optional
 * confirmation to decide whether the close must be stopped and stores that in cancelClose, which
 * the PreviewClosed handler reads once and resets. On activation, the view model found through
 * reflection on DataContext is asked to check its notifications.
 */
using System;
using System.Windows;
using WellaVo.Infrastructure.Persistence;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    // ==================================================================
    public class BaseWindow : RadWindow
    // ==================================================================
    {
        /// <summary>
        /// Shared by all windows: when false, unsaved changes never stop a cancel and no
        /// confirmation is shown.
        /// </summary>
        public static bool WarnOnCancel = false;

        private bool cancelClose;
        // ===============
        public BaseWindow()
        // ===============
        {
            Loaded += BaseWindow_Loaded;
            PreviewClosed += BaseWindow_PreviewClosed;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            NotificationService.CloseAllNotifications();
            // Only the direct base type of the view model is checked here, so a view model that
            // derives from FormViewModelBase<T> or GridModel<,,> through an intermediate class
            // does not get CheckForNotifications called.
            Type dataViewModelType = DataContext?.GetType().BaseType;
            if (dataViewModelType != null && dataViewModelType.IsGenericType)
            {
                if (dataViewModelType.GetGenericTypeDefinition() == typeof(FormViewModelBase<>) ||
                    dataViewModelType.GetGenericTypeDefinition() == typeof(GridModel<,,>))
                {
                    dataViewModelType.GetMethod("CheckForNotifications").Invoke(DataContext, null);
                }
            }

        }
 

        /// <summary>
        /// Requires an element named ContentArea in the window; without it, FindName returns null
        /// and setting the property throws.
        /// </summary>
        public virtual void DisableControls()
        {
            ((UIElement)FindName("ContentArea")).IsEnabled = false;
        }

        // =============================================================
        protected void CancelClick(object sender, RoutedEventArgs e)
        // =============================================================
        {
            NotificationService.CloseAlert("InvalidData");
            if (HasInheritedFormViewModelBase(DataContext?.GetType()))
            {
                cancelClose = (bool)DataContext?.GetType().BaseType.GetMethod("HasChanges").Invoke(DataContext, null);

            }
            // Example: with HasChanges true, WarnOnCancel true and the user answering No,
            // cancelClose becomes true and the next close is stopped; answering Yes, a null result
            // or WarnOnCancel false all give false, and the window closes.
            if (!cancelClose) return;
            cancelClose = WarnOnCancel && AskExitUnsaved() == false;
            return;
        }

        // ====================================================================================
        private bool HasInheritedFormViewModelBase(Type type)
        // ====================================================================================
        {
            if (type == null || type.BaseType == null)  // Basisfall: Keine weitere Basisklasse
            {
                return false;
            }
            // Example: for a class deriving from FormViewModelBase<Customer>, the first call sees
            // a non-generic type and recurses into its base, which matches the generic definition
            // and returns true.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(FormViewModelBase<>))
            {
                return true;
            }
            return type.BaseType != null && HasInheritedFormViewModelBase(type.BaseType);
        }

        // ==================================================================================
        private void BaseWindow_PreviewClosed(object sender, WindowPreviewClosedEventArgs e)
        // ==================================================================================
        {
            // The flag is cleared after one use, so a later close is not blocked by an earlier
            // answer.
            if (cancelClose)
            {
                e.Cancel = true;
                cancelClose = false;
                return;
            }

            PropertyStore propertyStore = new PropertyStore(GetType().Assembly.GetName().Name);
            propertyStore.SaveObject(this);
        }

        // ==================================================
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        // ==================================================
        {
            var propertyStore = new PropertyStore(GetType().Assembly.GetName().Name);
            propertyStore.LoadObject(this);

            this.HideMinMaxButtons();
            this.SetMinWidthHeight();
        }

        // ==============================================
        public static bool? AskExitUnsaved()
        // ==============================================
        {
            bool? dialogResult = null;

            Confirm(new DialogParameters
            {
                Content = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ExitWithoutSave"),
                OkButtonContent = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Yes"),
                CancelButtonContent = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:No"),
                Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DataModified"),
                Owner = Application.Current.Windows[0],
                Closed = (confirmDialog, eventArgs) => { dialogResult = eventArgs.DialogResult; }
            });

            return dialogResult;
        }
    }
}
