/*
 * Represents one marker on a Telerik map together with the pop-up details bound to it. It is built
 * either from a device location record for a care giver, or from a company and a caller-supplied
 * location for a care recipient or business partner. Both paths run through a shared constructor
 * that sets the size, the zoom defaults, visibility, and the contact and address text. Each setter
 * skips unchanged values before raising a change notification. IsBusy and LocationDataOutOfDate
 * also refresh the derived brush First and, for care givers, the Status text built by UpdateInfo.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using WPFLocalizeExtension.Extensions;
using Filecabinet = WellaVo.Data.Models.Filecabinet;

namespace WellaVo.ServicesDone
{
    public class MapItem : BindableBase
    {
        /// <summary>
        /// Starting zoom level of the marker, taken from the static default of 2.
        /// </summary>
        private double baseZoomLevel;
        private bool locationDataOutOfDate;
        private bool isBusy;
        /// <summary>
        /// Backing field of IsVisible.
        /// </summary>
        private bool isVisble;
        private bool isPopupShown;

        private Filecabinet logo;
        private int id;
        private int width;
        private int height;
        private int companyId;
        private Location location;
        private string address;
        private string name;
        private string phone;
        private string homePage;
        private string email;
        private string careRecipientName;
        private int? careRecipientId;
        private System.DateTime? entryTime;
        private bool isCareGiver;
        private bool isCareRecipient;
        private bool isBusinessPartner;
        private string status;
        private System.Guid? resourceGuid;
        private bool hasRecipient;
        /// <summary>
        /// Range of zoom levels handed to the map for this item; it defaults to 5 to 20.
        /// </summary>
        private ZoomRange currentZoomRange;
        private string info;

        /// <summary>
        /// Shared setup for both other constructors; a null contact or address leaves the matching
        /// text properties null.
        /// </summary>
        public MapItem(CompanyContact contact, CompanyAddress address)
        {
            // Chained assignment that gives both Width and Height the value 20.
            Width = Height = 20;

            // The defaults come from the static fields near the end of the class, so every item
            // starts with zoom 2 and range 5 to 20.
            BaseZoomLevel = baseZoomLevelConst;
            ZoomRange = zoomRange;
            IsVisible = true;

            if (contact != null)
            {
                Phone = contact.Phone;
                Email = contact.Email;
                HomePage = contact.Website;
            }

            if (address != null)
            {
                Address = address.Address;
            }
        }

        /// <summary>
        /// device must not be null, because its fields are read directly; isCareGiver defaults to
        /// true, which is what enables Status.
        /// </summary>
        public MapItem(DeviceLocationDetail device, CompanyAddress address, CompanyContact contact, bool isCareGiver = true)
            : this(contact, address)
        {
            Id = device.Id;
            CompanyId = device.CompanyId;
            Name = device.CompanyName;
            EntryTime = device.EntryTime;
            Location = new Location(device.Latitude, device.Longitude);
            // IsCareGiver is still false at this point, so UpdateInfo returns without touching
            // Status; the call at the end builds it.
            UpdateInfo();

            // Going through the setter also raises First; its UpdateInfo call returns early here
            // for the same reason.
            IsBusy = device.IsBusy;

            IsCareGiver = isCareGiver;

            CareRecipientName = device.CareRecipientName;
            CareRecipientId = device.CareRecipientId;
            // True exactly when the device record carries a recipient id.
            HasRecipient = device.CareRecipientId.HasValue;

            // IsCareGiver now holds the passed flag, so Status is built when that flag is true.
            UpdateInfo();
        }

        /// <summary>
        /// company must not be null; the location comes from the caller rather than from a record.
        /// </summary>
        public MapItem(Company company, CompanyContact contact, CompanyAddress address, Location location)
            : this(contact, address)
        {
            // Id stays 0 on this path, so the item is told apart by CompanyId and ResourceGuid.
            Id = 0;
            CompanyId = company.Id;
            ResourceGuid = company.ResourceGuid;
            Location = location;
            Name = company.Name;

            // IsCareGiver is false on this path, so UpdateInfo returns early and Status stays
            // null.
            UpdateInfo();

            IsCareRecipient = company.IsCareRecipient;
            // The two flags are set as opposites, so exactly one of them is true for a company
            // item.
            IsBusinessPartner = !company.IsCareRecipient;
        }

        /// <summary>
        /// Raw logo bytes for binding; null when no logo is set.
        /// </summary>
        public byte[] Image
        {
            get
            {
                if (Logo == null)
                {
                    return null;
                }

                return Logo.FileContent;
            }
        }

        public Filecabinet Logo
        {
            get
            {
                return logo;
            }

            set
            {
                if (object.Equals(logo, value))
                {
                    return;
                }

                logo = value;
                // Image is derived from Logo, so it is announced along with it.
                OnPropertyChanged("Image");
                OnPropertyChanged("Logo");
            }
        }

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                if (id == value)
                {
                    return;
                }

                id = value;

                OnPropertyChanged("Id");
            }
        }

        public int Width
        {
            get
            {
                return width;
            }

            set
            {
                if (width == value)
                {
                    return;
                }

                width = value;

                OnPropertyChanged("Width");
            }
        }

        public int Height
        {
            get
            {
                return height;
            }

            set
            {
                if (height == value)
                {
                    return;
                }

                height = value;

                OnPropertyChanged("Height");
            }
        }

        public int CompanyId
        {
            get
            {
                return companyId;
            }

            set
            {
                if (companyId == value)
                {
                    return;
                }

                companyId = value;

                OnPropertyChanged("CompanyId");
            }
        }

        public Location Location
        {
            get
            {
                return location;
            }

            set
            {
                // Uses the Location type's own equality, so assigning an equal coordinate raises
                // no notification.
                if (EqualityComparer<Location>.Default.Equals(location, value))
                {
                    return;
                }

                location = value;

                OnPropertyChanged("Location");
            }
        }

        public string Address
        {
            get
            {
                return address;
            }

            set
            {
                if (string.Equals(address, value))
                {
                    return;
                }

                address = value;

                OnPropertyChanged("Address");
            }
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (string.Equals(name, value))
                {
                    return;
                }

                name = value;

                OnPropertyChanged("Name");
            }
        }

        public string Phone
        {
            get
            {
                return phone;
            }

            set
            {
                if (string.Equals(phone, value))
                {
                    return;
                }

                phone = value;

                OnPropertyChanged("Phone");
            }
        }

        public string HomePage
        {
            get
            {
                return homePage;
            }

            set
            {
                if (string.Equals(homePage, value))
                {
                    return;
                }

                homePage = value;

                OnPropertyChanged("HomePage");
            }
        }

        public string Email
        {
            get
            {
                return email;
            }

            set
            {
                if (string.Equals(email, value))
                {
                    return;
                }

                email = value;

                OnPropertyChanged("Email");
            }
        }

        public string CareRecipientName
        {
            get
            {
                return careRecipientName;
            }

            set
            {
                if (string.Equals(careRecipientName, value))
                {
                    return;
                }

                careRecipientName = value;

                OnPropertyChanged("CareRecipientName");
            }
        }

        public int? CareRecipientId
        {
            get
            {
                return careRecipientId;
            }

            set
            {
                // Lifted comparison: two nulls count as equal, while null and a value do not.
                if (careRecipientId == value)
                {
                    return;
                }

                careRecipientId = value;

                OnPropertyChanged("CareRecipientId");
            }
        }

        public System.DateTime? EntryTime
        {
            get
            {
                return entryTime;
            }

            set
            {
                if (entryTime == value)
                {
                    return;
                }

                entryTime = value;

                OnPropertyChanged("EntryTime");
            }
        }

        public bool IsCareGiver
        {
            get
            {
                return isCareGiver;
            }

            set
            {
                if (isCareGiver == value)
                {
                    return;
                }

                isCareGiver = value;

                OnPropertyChanged("IsCareGiver");
            }
        }

        public bool IsCareRecipient
        {
            get
            {
                return isCareRecipient;
            }

            set
            {
                if (isCareRecipient == value)
                {
                    return;
                }

                isCareRecipient = value;

                OnPropertyChanged("IsCareRecipient");
            }
        }

        public bool IsBusinessPartner
        {
            get
            {
                return isBusinessPartner;
            }

            set
            {
                if (isBusinessPartner == value)
                {
                    return;
                }

                isBusinessPartner = value;

                OnPropertyChanged("IsBusinessPartner");
            }
        }

        public string Status
        {
            get
            {
                return status;
            }

            set
            {
                if (string.Equals(status, value))
                {
                    return;
                }

                status = value;

                OnPropertyChanged("Status");
            }
        }

        public System.Guid? ResourceGuid
        {
            get
            {
                return resourceGuid;
            }

            set
            {
                if (resourceGuid == value)
                {
                    return;
                }

                resourceGuid = value;

                OnPropertyChanged("ResourceGuid");
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisble;
            }

            set
            {
                if (isVisble == value)
                {
                    return;
                }

                SetProperty(ref isVisble, value);

                OnPropertyChanged(() => IsVisible);
            }
        }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                if (isBusy == value)
                {
                    return;
                }

                // SetProperty stores the value and raises IsBusy.
                SetProperty(ref isBusy, value);

                // First and Status both depend on IsBusy, so they are refreshed after the new
                // value is stored.
                OnPropertyChanged(() => First);
                UpdateInfo();
                OnPropertyChanged("First");
            }
        }

        public bool LocationDataOutOfDate
        {
            get
            {
                return locationDataOutOfDate;
            }

            set
            {
                if (locationDataOutOfDate == value)
                {
                    return;
                }

                // Same refresh as IsBusy; out-of-date data takes precedence over the busy colour
                // in First.
                SetProperty(ref locationDataOutOfDate, value);

                OnPropertyChanged(() => First);
                UpdateInfo();
                OnPropertyChanged("First");
            }
        }

        public double BaseZoomLevel
        {
            get
            {
                return baseZoomLevel;
            }

            set
            {
                if (baseZoomLevel == value)
                {
                    return;
                }

                SetProperty(ref baseZoomLevel, value);
            }
        }

        public bool HasRecipient
        {
            get
            {
                return hasRecipient;
            }

            set
            {
                if (hasRecipient == value)
                {
                    return;
                }

                hasRecipient = value;

                OnPropertyChanged("HasRecipient");
            }
        }

        /// <summary>
        /// Marker colour with a fixed precedence: black for out-of-date location data, else red
        /// when busy, else green; e.g. busy with out-of-date data gives black.
        /// </summary>
        public System.Windows.Media.Brush First
        {
            get
            {
                if (LocationDataOutOfDate)
                {
                    return System.Windows.Media.Brushes.Black;
                }

                if (IsBusy)
                {
                    return System.Windows.Media.Brushes.Red;
                }

                return System.Windows.Media.Brushes.Green;
            }
        }

        public bool IsPopupShown
        {
            get
            {
                return isPopupShown;
            }

            set
            {
                if (isPopupShown == value)
                {
                    return;
                }

                SetProperty(ref isPopupShown, value);
            }
        }

        public ZoomRange ZoomRange
        {
            get
            {
                return currentZoomRange;
            }

            set
            {
                if (EqualityComparer<ZoomRange>.Default.Equals(currentZoomRange, value))
                {
                    return;
                }

                currentZoomRange = value;

                OnPropertyChanged("ZoomRange");
            }
        }

        public string Info
        {
            get
            {
                return info;
            }

            set
            {
                if (string.Equals(info, value))
                {
                    return;
                }

                info = value;

                OnPropertyChanged("Info");
            }
        }

        /// <summary>
        /// The labels are looked up on every read, not cached.
        /// </summary>
        public string LabelName => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Name");

        public string LabelAddress => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Address");

        public string LabelPhone => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Phone");

        public string LabelEmail => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Email");

        public string LabelHomePage => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Homepage");

        public string LabelLocationDate => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LocationDate");

        public string LabelStatus => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Status");

        public string LabelLocation => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Location");

        public string InCare => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InCare");

        public string Available => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Available");

        public string LabelLocationDataOutOfDate => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OldData");

        /// <summary>
        /// Shared by all instances and read only by the base constructor.
        /// </summary>
        private static double baseZoomLevelConst = 2d;
        private static ZoomRange zoomRange = new ZoomRange(5d, 20d);

        /// <summary>
        /// Builds Status for care givers only, as the busy or available text followed by the
        /// old-data text when the location is out of date. E.g. busy with old data gives InCare
        /// text, a comma, then OldData text; available with fresh data gives just the Available
        /// text.
        /// </summary>
        private void UpdateInfo()
        {
            if (!IsCareGiver)
            {
                return;
            }

            var status = new StringBuilder(string.Empty);
            // Status always starts with one of the two localized states.
            status.Append(IsBusy ? InCare : Available);

            // Adds the separator in advance; it is removed again below when nothing follows it.
            if (status.Length > 0)
            {
                status.Append(',');
            }

            if (LocationDataOutOfDate)
            {
                status.Append(LabelLocationDataOutOfDate);
            }

            // Drops a trailing separator, so fresh data leaves only the state text.
            if (status[status.Length - 1] == ',')
            {
                status = status.Remove(status.Length - 1, 1);
            }

            // The setter raises Status only when the text actually changed.
            Status = status.ToString();
        }
    }
}
