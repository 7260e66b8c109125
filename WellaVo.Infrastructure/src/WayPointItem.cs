/*
 * Bindable map marker holding a caption, a Telerik map Location, a drop type and an optional
 * begin/end flag, plus an icon geometry and brush resolved from the application's resources. The
 * constructor sets everything through the properties and derives IconColor and Icon from the type
 * and flag. Later changes to Type or IsBegin do not recompute them. Each setter raises
 * PropertyChanged only when the new value differs.
 */
using System.Windows;
using Microsoft.Practices.Prism.Mvvm;
using Telerik.Windows.Controls.Map;
using System.Windows.Media;

namespace WellaVo.Infrastructure
{
    public class WayPointItem : BindableBase
    {
        public WayPointItem(string caption, Location location, DropType type, bool? isBegin = null, Brush iconBrush = null)
        {
            Caption = caption;
            Location = location;
            Type = type;
            IsBegin = isBegin;

            // None and Parcel share ParcelColor, and Manual uses ManualColor. Any other DropType
            // leaves IconColor unset here. The as casts yield null when a resource is missing or
            // is not a SolidColorBrush.
            switch (type)
            {
                case DropType.None:
                case DropType.Parcel:
                    IconColor = Application.Current.Resources["ParcelColor"] as SolidColorBrush;
                    break;
                case DropType.Manual:
                    IconColor = Application.Current.Resources["ManualColor"] as SolidColorBrush;
                    break;
            }

            // A caller-supplied brush always wins over the type colour. LightGrayBrush is used
            // only when neither source gave a brush.
            if (iconBrush != null)
                IconColor = iconBrush;
            else if (IconColor == null)
                IconColor = Application.Current.Resources["LightGrayBrush"] as SolidColorBrush;

            // true picks RouteBegin and false picks RouteEnd. With no flag, the marker also gets
            // RouteBegin.
            if (IsBegin != null)
            {
                Icon = IsBegin.Value ? Application.Current.Resources["RouteBegin"] as PathGeometry : Application.Current.Resources["RouteEnd"] as PathGeometry;
            }
            else
                Icon = Application.Current.Resources["RouteBegin"] as PathGeometry;


        }
        private string caption;

        public string Caption
        {
            get { return caption; }
            set
            {
                if (string.Equals(caption, value, System.StringComparison.Ordinal))
                    return;

                caption = value;

                OnPropertyChanged(nameof(Caption));
            }
        }

        private Location location;

        public Location Location
        {
            get { return location; }
            set
            {
                if (location.Equals(value))
                    return;

                location = value;

                OnPropertyChanged(nameof(Location));
            }
        }

        private DropType type;

        public DropType Type
        {
            get { return type; }
            set
            {
                if (type == value)
                    return;

                type = value;

                OnPropertyChanged(nameof(Type));
            }
        }

        private PathGeometry icon;

        public PathGeometry Icon
        {
            get { return icon; }
            set
            {
                if (Equals(icon, value))
                    return;

                icon = value;

                OnPropertyChanged(nameof(Icon));
            }
        }

        private Brush iconColor;

        public Brush IconColor
        {
            get { return iconColor; }
            set
            {
                if (Equals(iconColor, value))
                    return;

                iconColor = value;

                OnPropertyChanged(nameof(IconColor));
            }
        }

        private bool? isBegin;

        public bool? IsBegin
        {
            get { return isBegin; }
            set
            {
                if (isBegin == value)
                    return;

                isBegin = value;

                OnPropertyChanged(nameof(IsBegin));
            }
        }
    }
}
