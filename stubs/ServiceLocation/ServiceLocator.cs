// Stand-in for Microsoft.Practices.ServiceLocation (Common Service Locator 1.x): the static
// ServiceLocator.Current, the IServiceLocator interface it hands out, and ActivationException.
using System;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>
    /// Resolves services from whatever container the application has set up.
    /// </summary>
    public interface IServiceLocator
    {
        object GetInstance(Type serviceType);

        object GetInstance(Type serviceType, string key);

        TService GetInstance<TService>();

        TService GetInstance<TService>(string key);
    }

    public delegate IServiceLocator ServiceLocatorProvider();

    /// <summary>
    /// Holds the provider that the bootstrapper sets; Current asks it for the locator on each call.
    /// </summary>
    public static class ServiceLocator
    {
        private static ServiceLocatorProvider currentProvider;

        public static IServiceLocator Current
        {
            get
            {
                if (currentProvider == null)
                {
                    throw new InvalidOperationException("ServiceLocator.SetLocatorProvider must be called before ServiceLocator.Current is used.");
                }
                return currentProvider();
            }
        }

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            currentProvider = newProvider;
        }
    }

    /// <summary>
    /// Thrown when a locator cannot give an instance of the requested service.
    /// </summary>
    [Serializable]
    public class ActivationException : Exception
    {
        public ActivationException(string message)
            : base(message)
        {
        }

        public ActivationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
