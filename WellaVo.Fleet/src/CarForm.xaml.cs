/*
 * Hosts the car form window, created fresh for each import since the MEF part is non-shared; MEF
 * sets its view model through the ViewModel property, which keeps it as DataContext. Loading
 * removes the margin of a border named OuterBorder, and activation and deactivation are passed on
 * to the view model's popup methods.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls.Navigation;
using System.Windows.Threading;

namespace WellaVo.Fleet
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CarForm : BaseWindow
    {
        public CarForm()
        {
            InitializeComponent();
            RadWindowInteropHelper.SetAllowTransparency(this, false);
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        [Import]
        public CarFormViewModel ViewModel
        {
            get { return DataContext as CarFormViewModel; }
            set { DataContext = value; }
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The border is looked up by name; if none is found the window is left unchanged.
            var outerBorder = TrailerForm.FindChild<Border>(this, "OuterBorder");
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
            ViewModel.ShowPopupOnDeactivate();
        }
    }
}
