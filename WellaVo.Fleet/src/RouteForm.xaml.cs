/*
 * A window that MEF creates fresh for each import, with its view model injected through the
 * ViewModel property. The window forwards autocomplete and grid-edit events to that view model.
 * Setting the view model also attaches a new grid controller bound to this window's GridView.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;
using System;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RouteForm : BaseWindow
    {
        public RouteForm()
        {
            InitializeComponent();
        }

        [Import]
        public RouteFormViewModel ViewModel
        {
            get { return DataContext as RouteFormViewModel; }
            set
            {
                DataContext = value;
                // The controller is rebuilt on every set. A null value throws here, after
                // DataContext has already been cleared.
                value.RouteGridControler = new RouteGridControler(GridView, value);
            }
        }

        private void BaseWindow_Closed(object sender, WindowClosedEventArgs e)
        {
            // The cursor is reset only if it is still the crosshair, so any other application-wide
            // override stays in place.
            if (Mouse.OverrideCursor == System.Windows.Input.Cursors.Cross)
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        private void RadAutoCompleteBox_SearchTextChanged(object sender, EventArgs e)
        {
            // The view model picks pickup or destination by the box's name; empty text requests
            // no suggestions.
            ViewModel.SearchTextChangedCommand.Execute(sender as RadAutoCompleteBox);
        }

        private void RadAutoCompleteBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ViewModel.LocationSelectionChangedCommand.Execute(sender as RadAutoCompleteBox);
        }

        private void GridView_RowEditEnded(object sender, Telerik.Windows.Controls.GridViewRowEditEndedEventArgs e)
        {
            // After each row edit, the quantity is refreshed first and the total price is
            // recalculated second.
            ViewModel.SetQuantity();
            ViewModel.CalculateTotalPrice();
        }
    }
}
