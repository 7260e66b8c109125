/*
 * Lets the user pick one address from the list passed in Parameters[0] and hands the chosen item
 * back through ReturnValue, with the form valid only while a row is selected.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Globalization;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CompanyAddressChooseViewModel : FormViewModelBase<ApiAddress>
    {
        private ObservableCollection<ApiAddress> addresses;
        private int selectedIndex;

        public ObservableCollection<ApiAddress> Addresses
        {
            get => addresses;
            set
            {
                if (Equals(addresses, value))
                    return;
                addresses = value;
                OnPropertyChanged("Addresses");
            }
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Name of the current culture, such as "de-DE", exposed to the view.
        /// </summary>
        public string Culture => CultureInfo.CurrentCulture.Name;

        public override void InitModel()
        {
            // -1 means no row is selected, which keeps IsModelValid false until the user picks
            // one.
            SelectedIndex = -1;
            Addresses = new ObservableCollection<ApiAddress>(Parameters[0] as List<ApiAddress>);
        }

        public override void SaveChanges()
        {
            // Reads the row at SelectedIndex, so the index must point at an existing row here.
            ReturnValue = Addresses[SelectedIndex];
            DialogResult = true;
        }

        protected override bool IsModelValid()
        {
            return SelectedIndex >= 0;
        }
    }
}
