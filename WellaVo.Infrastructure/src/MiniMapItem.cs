/*
 * A bindable map marker that holds a vehicle's identifiers, provider, caption, location, heading,
 * zoom settings, and lists of truck and trailer detail fields. Each setter returns early when the
 * value is unchanged and otherwise raises change notification. TruckInfo and TrailerInfo also
 * announce IsTruck and IsTrailer, which are computed from those lists' counts. The full
 * constructor assigns through the setters and then picks an icon geometry from the application
 * resources based on Truck. The parameterless constructor leaves every field at its default, so
 * the lists must be assigned before IsTruck or IsTrailer is read.
 */
using Microsoft.Practices.Prism.Mvvm;
using System.Collections.Generic;
using System.Windows.Media;
using Telerik.Windows.Controls.Map;

using DomainEntity = WellaVo.Data.Models.TelematicsProvider;

namespace WellaVo.Infrastructure
{
	public class MiniMapItem : BindableBase
    {
        private bool toggleButton;
        private double baseZoomLevel;
        private bool? truck;
        private string source;
        private string assetId;
        private string chassis;
        private string plateNo;
        private string caption;
        private Location location;
        private string info;
        private string simCard;
        private long heading;
        private List<FieldItem> truckInfo;
        private List<FieldItem> trailerInfo;
        private StreamGeometry icon;
        private ZoomRange zoomRange;
        private DomainEntity provider;

        public MiniMapItem()
        {
        }

        /// <summary>
        /// Values are assigned through the property setters, so each one raises change
        /// notification. Truck must be set before the icon is chosen below.
        /// </summary>
        public MiniMapItem(string chassis, string assetId, string simCard, DomainEntity provider, 
            string plateNo, string caption, Location location, string info, List<FieldItem> truckInfo, 
            List<FieldItem> trailerInfo, double baseZoomLevel, ZoomRange zoomRange, bool? truck, long heading)
        {
            this.Provider = provider;
            this.PlateNo = plateNo;
            this.SimCard = simCard;
            this.AssetId = assetId;
            this.Chassis = chassis;
            this.Caption = caption;
            this.Location = location;
            this.BaseZoomLevel = baseZoomLevel;
            this.ZoomRange = zoomRange;
            this.TruckInfo = truckInfo;
            this.TrailerInfo = trailerInfo;
            this.Truck = truck;
            this.Info = info;
            this.Heading = heading;

            // Null counts as a truck: only an explicit false selects the trailer geometry. The
            // lookup needs a running Application and yields null if the key is missing or holds
            // another type.
            if (this.Truck != false)
            {
                this.Icon = System.Windows.Application.Current.Resources["MapTruck"] as StreamGeometry;
            }
            else
            {
                this.Icon = System.Windows.Application.Current.Resources["MapTrailer"] as StreamGeometry;
            }
        }

        public bool IsTruck
        {
            // This is derived from the list, so TruckInfo must be non-null before it is read. An
            // empty list gives false.
            get { return this.TruckInfo.Count > 0; }
        }

        public bool IsTrailer
        {
            // This is derived from the list, so TrailerInfo must be non-null before it is read. An
            // empty list gives false.
            get { return this.TrailerInfo.Count > 0; }
        }

        public bool? Truck
        {
            get { return this.truck; }
            set
            {
                if (this.truck == value)
                {
                    return;
                }

                this.truck = value;
                this.OnPropertyChanged("Truck");
            }
        }

        public string TruckLabel
        {
            // The label is looked up again on every read and is never announced through change
            // notification, so a culture change shows only when a binding reads it again.
            get { return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Truck", null); }
        }

        public string TrailerLabel
        {
            get { return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Trailer", null); }
        }

        public string Source
        {
            get { return this.source; }
            set
            {
                // String equality compares contents, so assigning an equal string raises no
                // notification.
                if (this.source == value)
                {
                    return;
                }

                this.source = value;
                this.OnPropertyChanged("Source");
            }
        }

        public string AssetId
        {
            get { return this.assetId; }
            set
            {
                if (this.assetId == value)
                {
                    return;
                }

                this.assetId = value;
                this.OnPropertyChanged("AssetId");
            }
        }

        public string Chassis
        {
            get { return this.chassis; }
            set
            {
                if (this.chassis == value)
                {
                    return;
                }

                this.chassis = value;
                this.OnPropertyChanged("Chassis");
            }
        }

        public string PlateNo
        {
            get { return this.plateNo; }
            set
            {
                if (this.plateNo == value)
                {
                    return;
                }

                this.plateNo = value;
                this.OnPropertyChanged("PlateNo");
            }
        }

        public string Caption
        {
            get { return this.caption; }
            set
            {
                if (this.caption == value)
                {
                    return;
                }

                this.caption = value;
                this.OnPropertyChanged("Caption");
            }
        }

        public Location Location
        {
            get { return this.location; }
            set
            {
                // The default comparer for Location decides equality, so an equal location raises
                // nothing.
                if (EqualityComparer<Location>.Default.Equals(this.location, value))
                {
                    return;
                }

                this.location = value;
                this.OnPropertyChanged("Location");
            }
        }

        public string Info
        {
            get { return this.info; }
            set
            {
                if (this.info == value)
                {
                    return;
                }

                this.info = value;
                this.OnPropertyChanged("Info");
            }
        }

        public string SimCard
        {
            get { return this.simCard; }
            set
            {
                if (this.simCard == value)
                {
                    return;
                }

                this.simCard = value;
                this.OnPropertyChanged("SimCard");
            }
        }

        public long Heading
        {
            get { return this.heading; }
            set
            {
                if (this.heading == value)
                {
                    return;
                }

                this.heading = value;
                this.OnPropertyChanged("Heading");
            }
        }

        public List<FieldItem> TruckInfo
        {
            get { return this.truckInfo; }
            set
            {
                // Equals on a List compares references. Assigning a new list with the same entries
                // still notifies, while editing the current list in place notifies nothing,
                // IsTruck included.
                if (Equals(this.truckInfo,value))
                {
                    return;
                }

                this.truckInfo = value;
                // IsTruck is raised along with TruckInfo because it is computed from this list and
                // has no setter of its own.
                OnPropertyChanged("IsTruck");
                this.OnPropertyChanged("TruckInfo");
            }
        }

        public List<FieldItem> TrailerInfo
        {
            get { return this.trailerInfo; }
            set
            {
                if (Equals(this.trailerInfo, value))
                {
                    return;
                }

                this.trailerInfo = value;
                // IsTrailer has no setter, so it is announced here whenever its source list is
                // replaced.
                OnPropertyChanged("IsTrailer");
                this.OnPropertyChanged("TrailerInfo");
            }
        }

        public StreamGeometry Icon
        {
            get { return this.icon; }
            set
            {
                if (Equals(this.icon, value))
                {
                    return;
                }

                this.icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        public double BaseZoomLevel
        {
            get { return this.baseZoomLevel; }
            set
            {
                // The early return skips SetProperty for an equal value. Otherwise SetProperty
                // stores the value and raises notification named after this property.
                if (this.baseZoomLevel == value)
                {
                    return;
                }

                this.SetProperty(ref this.baseZoomLevel, value);
            }
        }

        public ZoomRange ZoomRange
        {
            get { return this.zoomRange; }
            set
            {
                if (EqualityComparer<ZoomRange>.Default.Equals(this.zoomRange, value))
                {
                    return;
                }

                this.zoomRange = value;
                this.OnPropertyChanged("ZoomRange");
            }
        }

        public DomainEntity Provider
        {
            get { return this.provider; }
            set
            {
                if (this.provider == value)
                {
                    return;
                }

                this.provider = value;
                this.OnPropertyChanged("Provider");
            }
        }


        /// <summary>
        /// Like BaseZoomLevel, this uses SetProperty, while the other setters raise notification by
        /// a literal name. The constructor never sets it, so it starts false.
        /// </summary>
        public bool ToggleButton
        {
            get { return this.toggleButton; }
            set
            {
                if (this.toggleButton == value)
                {
                    return;
                }

                this.SetProperty(ref this.toggleButton, value);
            }
        }
    }
}
