/*
 * Bindable group of services for one telematics provider, filled from an XML node. LoadFromXmlNode
 * sets Expanded and ServiceProvider from the node's attributes. It then builds one
 * ServiceProviderItem per child node, using settings looked up through
 * TelematicsSeriviceExtension, and finally calls UpdateVisibility. Setters notify only on change
 * and also raise the names of properties derived from them, so the arrow Geometry follows Expanded
 * and ServiceProviderName follows ServiceProvider.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using WellaVo.Data;

namespace WellaVo.Infrastructure
{
    public class ServiceProviderItemsList : INotifyPropertyChanged
    {
        private TelematicsEnumServiceEnum serviceProvider;

        public TelematicsEnumServiceEnum ServiceProvider
        {
            get { return serviceProvider; }
            set
            {
                if (serviceProvider == value)
                {
                    return;
                }
                serviceProvider = value;
                // ServiceProviderName is computed from ServiceProvider, so bindings to it are told
                // to re-read as well.
                OnPropertyChanged("ServiceProviderName");
                OnPropertyChanged();
            }
        }

        private ObservableCollection<ServiceProviderItem> servicesList = new ObservableCollection<ServiceProviderItem>();
        public ObservableCollection<ServiceProviderItem> ServicesList
        {
            get => servicesList;
            set
            {
                if (Equals(servicesList, value))
                {
                    return;
                }
                servicesList = value;
                OnPropertyChanged();
            }
        }

        private bool isExpanded;
        public bool Expanded
        {
            get => isExpanded;
            set
            {
                if(isExpanded==value)
                {
                    return;
                }
                isExpanded = value;
                // Geometry has no backing field and is rebuilt on every read, so this notification
                // is what makes a bound arrow flip when Expanded changes.
                OnPropertyChanged("Geometry");
                OnPropertyChanged();
            }
        }

        public string ServiceProviderName => ServiceProvider.ToString();

        public Geometry Geometry
        {
            get { return GetGeometry(); }
        }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            // The setter is private, so only UpdateVisibility changes this flag, and code that
            // edits ServicesList directly must call it to keep the flag in step.
            private set
            {
                if (isVisible == value)
                {
                    return;
                }
                isVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isVisibleProvider = true;

        public bool IsVisibleProvider
        {
            get { return isVisibleProvider; }
            set
            {
                if (isVisibleProvider == value)
                {
                    return;
                }
                isVisibleProvider = value;
                OnPropertyChanged();
            }
        }

        public Geometry GetGeometry()
        {
            // Both resources are looked up on every call, which needs a running Application. The
            // as cast yields null when a resource is not a PathGeometry.
            Geometry arrorwUpdatedGeometry = Application.Current.Resources["ArrowUp"] as PathGeometry;
            Geometry arrorwDownGeometry = Application.Current.Resources["ArrowDown"] as PathGeometry;

            if (Expanded)
                return arrorwUpdatedGeometry;
            else
                return arrorwDownGeometry;
        }

        public void LoadFromXmlNode(XmlNode node)
        {
            if (node == null)
                return;

            // The Expanded and ServiceProvider attributes, and Name on every child node, are
            // dereferenced without checks, so the node must carry them.
            string expandedAttrValue = node.Attributes["Expanded"].Value;

            bool expandedBool;
            // On text it cannot parse, TryParse leaves expandedBool false, so for example "yes"
            // collapses the group.
            bool.TryParse(expandedAttrValue, out expandedBool);

            Expanded = expandedBool;

            string serviceProviderAttrValue = node.Attributes["ServiceProvider"].Value;
            var serviceExt=new TelematicsSeriviceExtension();
            // Initialize runs before any FindServiceSetting lookup below.
            serviceExt.Initialize();

            TelematicsEnumServiceEnum serviceEnum = TelematicsEnumServiceEnum.None;
            // If parsing fails, ServiceProvider keeps its previous value, though the raw attribute
            // string is still used for the setting lookups.
            if (Enum.TryParse(serviceProviderAttrValue, out serviceEnum))
            {
                ServiceProvider = serviceEnum;
            }

            foreach (XmlNode childNode in node.ChildNodes)
            {
                string serviceName = childNode.Attributes["Name"].Value;
                // A null setting is allowed; the null-conditional access then leaves
                // IconResourceName null.
                var setting = serviceExt.FindServiceSetting(serviceProviderAttrValue, serviceName);
                var newItem=new ServiceProviderItem
                {
                    ServiceName = serviceName,
                    QuickViewItem=new QuickViewItem{ServiceName =serviceName,IconResourceName = setting?.IconName},
                    Setting=setting
                };
                // Items are appended without clearing, so loading twice into the same instance
                // adds the services again.
                ServicesList.Add(newItem);
            }
            UpdateVisibility();
        }

        public void UpdateVisibility()
        {
            // True when at least one service exists, so a node with no child elements leaves the
            // group hidden.
            IsVisible = ServicesList.Any();
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
