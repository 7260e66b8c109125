/*
 * Event data carrying a selection-mode flag and the selected service provider item.
 */
using System;

namespace WellaVo.Infrastructure.Actions
{
    public class SelectServiceEventArgs : EventArgs
    {
        public bool SelectServiceMode { get; set; }

        public ServiceProviderItem SelectedService { get; set; }
    }
}
