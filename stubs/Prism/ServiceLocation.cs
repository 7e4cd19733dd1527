// Stand-in for the Common Service Locator (Microsoft.Practices.ServiceLocation), which no package
// here serves under that namespace. The static locator hands out whatever its provider returns.
using System;

namespace Microsoft.Practices.ServiceLocation
{
    public interface IServiceLocator
    {
    }

    /// <summary>
    /// Returns the service locator that ServiceLocator.Current should give.
    /// </summary>
    public delegate IServiceLocator ServiceLocatorProvider();

    public static class ServiceLocator
    {
        private static ServiceLocatorProvider currentProvider;

        /// <summary>
        /// True once a non-null provider has been set.
        /// </summary>
        public static bool IsLocationProviderSet
        {
            get
            {
                return currentProvider != null;
            }
        }

        /// <summary>
        /// The locator the current provider returns; throws if no provider is set.
        /// </summary>
        public static IServiceLocator Current
        {
            get
            {
                if (currentProvider == null)
                    throw new InvalidOperationException("No service locator provider is set; call SetLocatorProvider first.");
                return currentProvider();
            }
        }

        /// <summary>
        /// Sets the provider used by Current; null clears it.
        /// </summary>
        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            currentProvider = newProvider;
        }
    }
}
