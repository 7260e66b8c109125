using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WellaVo.Infrastructure.Actions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// The panel over the telematics map: a search box for an asset's plate number, VIN or code,
    /// and the selected asset's quick view, services and commands (its DataContext is the map
    /// pane's view model). A search is handed to the map through SelectMapItemEventHandler.
    /// </summary>
    public partial class MapPanelControl : UserControl
    {
        public static event EventHandler<SelectMapItemEventArgs> SelectMapItemEventHandler;

        public MapPanelControl()
        {
            this.InitializeComponent();
        }

        private void RaiseSelectMapItem(string searchText)
        {
            SelectMapItemEventHandler?.Invoke(this, new SelectMapItemEventArgs { SearchText = searchText });
        }

        private void SearchBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.RaiseSelectMapItem(this.SearchBox.Text);
            }
        }

        private void SearchBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.RaiseSelectMapItem(this.SearchBox.SelectedItem as string);
        }

        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseSelectMapItem(this.SearchBox.Text);
        }
    }
}
