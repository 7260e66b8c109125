/*
 * Code-behind for a trailer window that MEF creates anew for each import and gives its view model
 * as DataContext. After loading, it sets the margin of the visual-tree border named OuterBorder to
 * zero. It also passes window activation and deactivation on to the view model's popup methods.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Telerik.Windows.Controls.Navigation;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TrailerForm : BaseWindow
    {
        /// <summary>
        /// MEF sets this on composition, and the value is kept only as DataContext, so the getter
        /// returns null whenever DataContext is not a TrailerFormViewModel.
        /// </summary>
        [Import]
        public TrailerFormViewModel ViewModel
        {
            get { return DataContext as TrailerFormViewModel; }
            set { DataContext = value; }
        }

        public TrailerForm()
        {
            this.InitializeComponent();

            // Disable Transparency
            RadWindowInteropHelper.SetAllowTransparency(this, false);

            // add tool tip to disabled controls
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        //remove the margin of the outer border after loading
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Searches the whole visual tree under the window; if no Border named OuterBorder
            // exists, the handler does nothing.
            Border border = FindChild<Border>(this, "OuterBorder");
            if (border != null)
            {
                border.BeginInit();
                border.Margin = new Thickness(0);
                border.EndInit();
            }
        }

        //helper method to get the child
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Depth-first search. Children that are not T are searched recursively, and the first
            // hit ends the loop. With a non-empty name, a T child must also carry that Name; with
            // a null or empty name, the first T child wins. A null parent yields null. Example:
            // FindChild<Border>(window, "OuterBorder") descends through a Grid and returns the
            // Border inside it named OuterBorder.
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (!(child is T))
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild == null)
                    {
                        continue;
                    }
                    break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        foundChild = FindChild<T>(child, childName);
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }

        private void BaseWindow_Deactivated(object sender, EventArgs e)
        {
            // Losing activation asks the view model to hide its popup; the Activated handler below
            // calls the matching show method, so the two work as a pair.
            ViewModel.HidePopupOnDeactivate();
        }

        private void BaseWindow_Activated(object sender, EventArgs e)
        {
            ViewModel.ShowPopupOnDeactivate();
        }

    }
}
