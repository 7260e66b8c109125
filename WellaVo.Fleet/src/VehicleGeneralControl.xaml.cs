using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using WellaVo.Data.Models;
using Telerik.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleGeneralControl.xaml
    /// </summary>
    public partial class VehicleGeneralControl : UserControl
    {
        public VehicleGeneralControl()
        {
            this.InitializeComponent();
        }

        private void VehicleMediaImageControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //only images should be clickable

            if(!(e.OriginalSource is Image))
            {
                return;
            }

            // If the sender, this DataContext or the image's data is not of the expected type, the
            // click does nothing.
            var imageControl = sender as VehicleMediaImageControl;
            var clearItem = this.DataContext as IClearSelectionVehicleMedia;
            var vehicleMedia = imageControl?.DataContext as VehicleMedia;

            if(imageControl == null || clearItem == null || vehicleMedia == null)
            {
                return;
            }

            // The flag is flipped after ClearSelection runs, so a second click on the same image
            // undoes the first.
            clearItem.ClearSelection(vehicleMedia);            
            vehicleMedia.IsSelected = !vehicleMedia.IsSelected;
        }        

        //This is a hack to fix all issues with popup positioning in the scrollviewer. The still remaining issue with this is when the FlyOut opens above the medialibrary and the user clicks on the image.
        //Then the FlyOut needs to open beneath, that does not happen with this fix.
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the first popup under the image control is moved, and only while its media item
            // is selected.
            System.Windows.Controls.Primitives.Popup popup = ImageControlGeneral.ChildrenOfType<System.Windows.Controls.Primitives.Popup>().FirstOrDefault();
            VehicleMedia media = popup?.DataContext as VehicleMedia;

            if (popup != null && media != null && media.IsSelected)
            {               
                PopupHelper.ResetPopup(popup);
                PopupHelper.SetIsOnTop(popup);
            }
        }


    }
}
