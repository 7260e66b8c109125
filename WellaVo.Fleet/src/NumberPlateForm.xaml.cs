/*
 * Code-behind for the number plate edit window; MEF creates a new instance per request. It gives
 * the injected view model the window's NumbetPlate control, which the view model checks for
 * binding errors during validation.
 */
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;
using WellaVo.Data.Models;

namespace WellaVo.Fleet
{
	[Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NumberPlateForm : BaseWindow
	{
		public NumberPlateForm()
		{
			this.InitializeComponent();
            FormToolTipController.AddToolTipOnDisabledControls(this);
		}

        [Import]
        public NumberPlateFormViewModel ViewModel
        {
            get { return this.DataContext as NumberPlateFormViewModel; }
            set 
            { 
                this.DataContext = value;
                // ViewModel reads DataContext back, so this line must come after the assignment
                // above.
                ViewModel.NumberPlate = NumbetPlate;
            }
        }

        /// <summary>
        /// Only closes the btnEditVehicle drop-down; the history command itself runs through the
        /// view model binding.
        /// </summary>
        private void OnShowHistoryClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            btnEditVehicle.IsOpen = false;
        }
    }
}
