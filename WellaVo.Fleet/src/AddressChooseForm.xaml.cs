/*
 * A dialog that lets the user pick one address from a list handed in as the first parameter.
 * InitModel copies that list and clears the selection. IsModelValid blocks saving until a row is
 * chosen. SaveChanges then returns the chosen address and closes the dialog with a true result.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace WellaVo.Fleet
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class AddressChooseForm : BaseWindow
	{
		public AddressChooseForm()
		{
			InitializeComponent();
		}

		[Import]
		public AddressChooseViewModel ViewModel
		{
			// Reads the view model back out of DataContext, so the window and the bindings always
			// share the same instance.
			get { return DataContext as AddressChooseViewModel; }
			set { DataContext = value; }
		}
	}

	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class AddressChooseViewModel : FormViewModelBase<ApiAddress>
	{
		private ObservableCollection<ApiAddress> _addresses;
		public ObservableCollection<ApiAddress> Addresses
		{
			get { return _addresses; }
			set
			{
				if(_addresses == value)
					return;

				_addresses = value;
				OnPropertyChanged("Addresses");
			}
		}

		private int _selectedIndex;
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex == value)
					return;

				_selectedIndex = value;
				OnPropertyChanged("SelectedIndex");
			}
		}

        /// <summary>
        /// The current culture's name is read fresh on each get and never raises a change
        /// notification.
        /// </summary>
        public string Culture
        {
            get
            {
                return CultureInfo.CurrentCulture.Name;
            }
        }

		public override void InitModel()
		{
			// Starting at -1 means no row is selected, so IsModelValid stays false until the user
			// picks one.
			SelectedIndex = -1;
			// The addresses arrive as the first parameter, a list of the geocoding results.
			Addresses = new ObservableCollection<ApiAddress>((IEnumerable<ApiAddress>)Parameters[0]);
		}

		public override void SaveChanges()
		{
			// This indexes the list directly, so it relies on IsModelValid having held.
			// SelectedIndex must be zero or more here.
			ReturnValue = Addresses[SelectedIndex];
			DialogResult = true;
		}

		protected override bool IsModelValid()
		{
			return SelectedIndex >= 0;
		}
	}
}
