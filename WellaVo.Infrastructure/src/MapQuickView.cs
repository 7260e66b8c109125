/*
 * Bindable model holding a title and two observable collections, one of QuickViewItem and one of
 * ServiceProviderItemsList groups. Each setter returns early when the new value matches the
 * current one; otherwise it stores the value and raises PropertyChanged through OnPropertyChanged,
 * with the property name filled in by CallerMemberName.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WellaVo.Data;

namespace WellaVo.Infrastructure
{
    public class MapQuickView : INotifyPropertyChanged
    {
        private string title;

        public string Title
        {
            get { return title; }
            set
            {
                // Ordinal comparison, so a title that differs only in letter case still counts as
                // a change and notifies.
                if (string.Equals(title, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                title = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<QuickViewItem> quickViewItemsList = new ObservableCollection<QuickViewItem>();

        public ObservableCollection<QuickViewItem> QuickViewItemsList
        {
            get { return quickViewItemsList; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check.
                // Assigning the same instance raises nothing, and items added to it are reported
                // only by the collection's own CollectionChanged.
                if (Equals(quickViewItemsList, value))
                {
                    return;
                }
                quickViewItemsList = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<ServiceProviderItemsList> serviceProviderItems = new ObservableCollection<ServiceProviderItemsList>();
        public ObservableCollection<ServiceProviderItemsList> ServiceProviderItems
        {
            get { return serviceProviderItems; }
            set
            {
                if (Equals(serviceProviderItems, value))
                {
                    return;
                }
                serviceProviderItems = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the check and the call cannot cause a null invoke.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
