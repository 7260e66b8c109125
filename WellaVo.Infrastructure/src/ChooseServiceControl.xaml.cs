using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WellaVo.Infrastructure.Actions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Lists the services the selected map asset can still show; a double click chooses one and
    /// Cancel closes the list. Both hand the choice to the map through SelectServiceEventHandler
    /// and end the choosing mode.
    /// </summary>
    public partial class ChooseServiceControl : UserControl
    {
        public static event EventHandler<SelectServiceEventArgs> SelectServiceEventHandler;

        public ChooseServiceControl()
        {
            this.InitializeComponent();
        }

        private void ServicesListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var service = this.ServicesListBox.SelectedItem as ServiceProviderItem;
            if (service != null)
            {
                SelectServiceEventHandler?.Invoke(this, new SelectServiceEventArgs { SelectServiceMode = false, SelectedService = service });
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            SelectServiceEventHandler?.Invoke(this, new SelectServiceEventArgs { SelectServiceMode = false });
        }
    }
}
