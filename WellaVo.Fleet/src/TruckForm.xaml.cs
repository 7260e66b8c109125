/*
 * A window that MEF creates fresh for each import binds an injected view model as its data
 * context, zeroes the margin of its "OuterBorder" element once loaded, and forwards window
 * activation and deactivation to the view model's popup methods.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for TruckForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TruckForm : BaseWindow
    {
        public TruckForm()
        {
            InitializeComponent();
            Telerik.Windows.Controls.Navigation.RadWindowInteropHelper.SetAllowTransparency(this, false);
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        [Import]
        public TruckFormViewModel ViewModel
        {
            get
            {
                // Returns null when the data context is not a TruckFormViewModel, so the
                // activation handlers below would then throw.
                return DataContext as TruckFormViewModel;
            }

            set
            {
                DataContext = value;
            }
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The element is looked up by name in this window; when it is absent, the margin stays
            // as it is.
            Border outerBorder = TrailerForm.FindChild<Border>(this, "OuterBorder");

            if (outerBorder != null)
            {
                outerBorder.BeginInit();
                outerBorder.Margin = new Thickness(0);
                outerBorder.EndInit();
            }
        }

        private void BaseWindow_Deactivated(object sender, EventArgs e)
        {
            ViewModel.HidePopupOnDeactivate();
        }

        private void BaseWindow_Activated(object sender, EventArgs e)
        {
            // Activation calls ShowPopupOnDeactivate, pairing with HidePopupOnDeactivate above.
            ViewModel.ShowPopupOnDeactivate();
        }
    }
}
