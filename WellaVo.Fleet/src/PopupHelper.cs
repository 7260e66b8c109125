/*
 * Decides whether a vehicle media image's popup may be shown on top, by checking that the image
 * lies fully inside the visible area of its container, and writes the answer to
 * VehicleMedia.IsOnTop. SetIsOnTop handles the main photo against its scroll viewer grid or list
 * box. It passes every other photo to UpdateListBoxItemPopupIsOnTopOnResize, which chains bounds
 * through the list item, list box and expander up to the scroll viewer. ResetPopup forces a popup
 * to recompute its placement.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using WellaVo.Data.Models;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Class helper to set the popup on top over controls
    /// </summary>
    public static class PopupHelper
    {
        public static bool IsUserVisible(FrameworkElement child, FrameworkElement parent)
        {
            if (!child.IsVisible)
                return false;

            // The child's own rectangle is mapped into parent coordinates, and it counts as
            // visible only if both corners lie inside the parent. Example: in a 200x100 parent, a
            // child at (150,20) sized 80x30 ends at (230,50), so the result is false.
            var childBounds = child.TransformToAncestor(parent).TransformBounds(new Rect(0.0d, 0.0d, child.ActualWidth, child.ActualHeight));
            var containerBounds = new Rect(0.0d, 0.0d, parent.ActualWidth, parent.ActualHeight);
            return containerBounds.Contains(childBounds.TopLeft) && containerBounds.Contains(childBounds.BottomRight);
        }

        public static void ResetPopup(Popup popup)
        {
            // Changing the offset and restoring it makes WPF place the popup again, for instance
            // after its target moved, while leaving the final offset unchanged.
            var offset = popup.HorizontalOffset;
            popup.HorizontalOffset += 0.1;
            popup.HorizontalOffset = offset;
        }

        public static void SetIsOnTop(Popup popup)
        {
            var vehicleMedia = popup.DataContext as VehicleMedia;
            // Photos other than the main one sit in list box items inside an expander and need the
            // chained calculation.
            if (!vehicleMedia.IsMain)
            {
                UpdateListBoxItemPopupIsOnTopOnResize(popup);
                return;
            }
            var image = popup.PlacementTarget as Image;
            
            // The first Grid inside the enclosing ScrollViewer is preferred as the reference area,
            // and the enclosing RadListBox is the fallback; with neither, IsOnTop is left as it
            // was.
            FrameworkElement parent = image.ParentOfType<ScrollViewer>();
            if (parent != null)
            {
                parent = parent.ChildrenOfType<Grid>().FirstOrDefault();
            }
            if (parent == null)
                parent = image.ParentOfType<RadListBox>();
            if (parent == null)
                return;
            if (image != null && !IsUserVisible(image, parent))
            {
                vehicleMedia.IsOnTop = false;
                return;
            }

            if (image != null)
                vehicleMedia.IsOnTop = true;
        }

       
        /// <summary>
        /// Update listbox items if user scroll the list 
        /// </summary>
        /// <param name="popup"></param>
        public static void UpdateListBoxItemPopupIsOnTopOnResize(Popup popup)
        {
            var vehicleMedia = popup.DataContext as VehicleMedia;
            var image = popup.ParentOfType<VehicleMediaImageControl>();
            var listBoxItem = image.ParentOfType<RadListBoxItem>();
            var listBox = listBoxItem.ParentOfType<RadListBox>();
            var changeExpander = listBox.ParentOfType<RadExpander>();
            var parentScroll = changeExpander.ParentOfType<ScrollViewer>();

            // Each rectangle is relative to the next ancestor up, so adding the X and Y offsets
            // gives the image's position in the scroll viewer. Example: Y offsets 5, 10, 0 and -40
            // give top -25, which is above the viewport.
            var imageBounds = image.TransformToAncestor(listBoxItem).TransformBounds(new Rect(0.0d, 0.0d, image.ActualWidth, image.ActualHeight));
            var itemBounds = listBoxItem.TransformToAncestor(listBox).TransformBounds(new Rect(0.0d, 0.0d, listBoxItem.ActualWidth, listBoxItem.ActualHeight));
            var boxBounds = listBox.TransformToAncestor(changeExpander).TransformBounds(new Rect(0.0d, 0.0d, listBox.ActualWidth, listBox.ActualHeight));
            var expanderBounds = changeExpander.TransformToAncestor(parentScroll).TransformBounds(new Rect(0.0d, 0.0d, changeExpander.ActualWidth, changeExpander.ActualHeight));

            var left = imageBounds.X + itemBounds.X + boxBounds.X + expanderBounds.X;
            var top = imageBounds.Y + itemBounds.Y + boxBounds.Y + expanderBounds.Y;
            Rect imageControlBounds = new Rect(left, top, image.ActualWidth, image.ActualHeight);
            // The viewport is only the visible part of the scroll viewer, so an image that is
            // partly scrolled out sets IsOnTop to false.
            var containerBounds = new Rect(0.0d, 0.0d, parentScroll.ViewportWidth, parentScroll.ViewportHeight);
            if (containerBounds.Contains(imageControlBounds.TopLeft) && containerBounds.Contains(imageControlBounds.BottomRight))
            {
                vehicleMedia.IsOnTop = true;
                return;
            }
            vehicleMedia.IsOnTop = false;
        }
    }
}
