using System;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure.Actions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// One telematics provider of the selected map asset (its DataContext is a
    /// ServiceProviderItemsList) with the services shown for it; taking a service off is handed to
    /// the map through RemoveServiceEventHandler.
    /// </summary>
    public partial class ServiceProviderItemControl : UserControl
    {
        public static event EventHandler<RemoveServiceEventArgs> RemoveServiceEventHandler;

        public ServiceProviderItemControl()
        {
            this.InitializeComponent();
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            var service = (sender as FrameworkElement)?.DataContext as ServiceProviderItem;
            var provider = this.DataContext as ServiceProviderItemsList;
            if (service == null || provider == null)
            {
                return;
            }

            RemoveServiceEventHandler?.Invoke(this, new RemoveServiceEventArgs { ServiceProviderName = provider.ServiceProviderName, ServiceToRemove = service.ServiceName });
        }
    }
}
