/*
 * A window supplied through MEF composition, with a fresh instance for each import. The imported
 * view model becomes its DataContext. The constructor turns off transparency and sets up tooltips
 * on disabled controls. Loading strips the margin from the template's outer border. Activation and
 * deactivation are passed to the view model to show or hide its popup.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Data.Models;
using Stimulsoft.Report;
using Telerik.Windows.Controls.Docking;

namespace WellaVo.Fleet
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SparePartsForm : BaseWindow
    {
        [Import]
        public SparePartsFormViewModel ViewModel
        {
            // The getter yields null whenever DataContext holds anything else, so the Activated
            // and Deactivated handlers need the import done before the window is shown.
            get { return this.DataContext as SparePartsFormViewModel; }
            set { this.DataContext = value; }
        }
        public SparePartsForm()
        {
            InitializeComponent();
            Telerik.Windows.Controls.Navigation.RadWindowInteropHelper.SetAllowTransparency(this, false);
            FormToolTipController.AddToolTipOnDisabledControls(this);
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var border = TrailerForm.FindChild<Border>(this, "OuterBorder");
            // When no element named OuterBorder exists, the window keeps its default margin.
            if (border != null)
            {
                ((System.ComponentModel.ISupportInitialize)(border)).BeginInit();
                border.Margin = new Thickness(0);
                ((System.ComponentModel.ISupportInitialize)(border)).EndInit();
            }
        }

        /// <summary>
        /// Runs when focus leaves the window, so the popup does not stay over other windows.
        /// </summary>
        private void BaseWindow_Deactivated(object sender, EventArgs e)
        {
            ((SparePartsFormViewModel)ViewModel).HidePopupOnDeactivate();
        }

        private void BaseWindow_Activated(object sender, EventArgs e)
        {
            ((SparePartsFormViewModel)ViewModel).ShowPopupOnDeactivate();
        }
    }
}
