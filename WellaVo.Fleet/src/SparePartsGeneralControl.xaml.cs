using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using System.Linq;
using System.Windows.Controls.Primitives;
using WellaVo.Data.Models;

namespace WellaVo.Fleet
{
    public partial class SparePartsGeneralControl : UserControl
    {
        public SparePartsGeneralControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A click on a media image makes it the one selected item.
        /// </summary>
        private void VehicleMediaImageControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //only handle double click events fired by the image element
            if (e.OriginalSource is System.Windows.Controls.Image == false) return;

            var clickedControl = sender as VehicleMediaImageControl;
            var selectionviewmodel = this.DataContext as IClearSelectionVehicleMedia;
            var selectedMedia = clickedControl?.DataContext as VehicleMedia;
            // A click that is not on media, or a view model without IClearSelectionVehicleMedia,
            // is ignored.
            if (clickedControl == null || selectionviewmodel == null || selectedMedia == null) return;

            // Other selections are cleared before the toggle, so the toggle decides the clicked
            // item's final state.
            selectionviewmodel.ClearSelection(selectedMedia);
            selectedMedia.IsSelected = !selectedMedia.IsSelected;
        }

        /// <summary>
        /// On scroll, the popup of a selected image is reset and brought to the top. Only the first
        /// popup found is handled.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollviewer = sender as ScrollViewer;
            var dropContent = scrollviewer.Content;
            var popup = ImageControlGeneral.ChildrenOfType<Popup>().FirstOrDefault();
            VehicleMedia selectedMedia = popup?.DataContext as VehicleMedia; // get the Data context to determine the selected mesia.

            // if popup is not null and selected media is also not null , then inside the if the popup is reset and loaded
            //with the updated node.
            if (popup != null && selectedMedia != null && selectedMedia.IsSelected)
            {
                PopupHelper.ResetPopup(popup);
                PopupHelper.SetIsOnTop(popup);
            }

        }
    }
}
