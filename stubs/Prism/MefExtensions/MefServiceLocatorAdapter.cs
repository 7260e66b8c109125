// Stand-in for Prism 5's Microsoft.Practices.Prism.MefExtensions.MefServiceLocatorAdapter: the service
// locator that resolves from a MEF CompositionContainer.
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    public class MefServiceLocatorAdapter : IServiceLocator
    {
        private readonly CompositionContainer compositionContainer;

        public MefServiceLocatorAdapter(CompositionContainer compositionContainer)
        {
            this.compositionContainer = compositionContainer;
        }

        public object GetInstance(Type serviceType)
        {
            return this.GetInstance(serviceType, null);
        }

        /// <summary>
        /// Returns the container's export of the type, under the key as contract name when one is
        /// given; a missing export or a failure to create it gives an ActivationException.
        /// </summary>
        public object GetInstance(Type serviceType, string key)
        {
            try
            {
                var export = this.compositionContainer.GetExports(serviceType, null, key).FirstOrDefault();
                if (export != null)
                {
                    return export.Value;
                }
            }
            catch (Exception ex)
            {
                throw new ActivationException(FormatMessage(serviceType, key), ex);
            }
            throw new ActivationException(FormatMessage(serviceType, key));
        }

        public TService GetInstance<TService>()
        {
            return (TService)this.GetInstance(typeof(TService), null);
        }

        public TService GetInstance<TService>(string key)
        {
            return (TService)this.GetInstance(typeof(TService), key);
        }

        private static string FormatMessage(Type serviceType, string key)
        {
            return "Activation error occurred while trying to get instance of type " + serviceType.Name + ", key \"" + key + "\".";
        }
    }
}
