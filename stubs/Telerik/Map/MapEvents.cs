// Stand-in for Telerik UI for WPF: the map's mouse event, carrying the clicked location.
namespace Telerik.Windows.Controls.Map
{
    public delegate void MouseRoutedEventHandler(object sender, MapMouseRoutedEventArgs eventArgs);

    public class MapMouseRoutedEventArgs : RadRoutedEventArgs
    {
        public MapMouseRoutedEventArgs(Location location)
        {
            this.Location = location;
        }

        public Location Location { get; }
    }
}
