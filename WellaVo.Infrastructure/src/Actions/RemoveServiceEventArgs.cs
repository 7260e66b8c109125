/*
 * Event data naming a service provider and the service to remove from it.
 */
using System;

namespace WellaVo.Infrastructure.Actions
{
    public class RemoveServiceEventArgs : EventArgs
    {
        public string ServiceProviderName { get; set; }

        public string ServiceToRemove { get; set; }
    }
}
