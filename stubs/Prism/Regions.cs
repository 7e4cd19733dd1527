// Stand-in for Prism 4's region manager (Microsoft.Practices.Prism.Regions), which no package here
// serves. Registering a view records its type under the region's name; no region is created and
// no view is built here.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        /// <summary>
        /// The view types registered for each region name, in the order they were registered.
        /// </summary>
        IDictionary<string, IList<Type>> RegisteredViewTypes { get; }
    }

    /// <summary>
    /// A region manager that keeps its registrations in a dictionary.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, IList<Type>> registeredViewTypes = new Dictionary<string, IList<Type>>();

        public IDictionary<string, IList<Type>> RegisteredViewTypes
        {
            get
            {
                return registeredViewTypes;
            }
        }
    }

    public static class RegionManagerExtensions
    {
        /// <summary>
        /// Registers a view type with the named region, so that the region shows a view of that
        /// type; returns the region manager.
        /// </summary>
        public static IRegionManager RegisterViewWithRegion(this IRegionManager regionManager, string regionName, Type viewType)
        {
            if (regionManager == null)
                throw new ArgumentNullException(nameof(regionManager));
            if (string.IsNullOrEmpty(regionName))
                throw new ArgumentException("A region name is required.", nameof(regionName));
            if (viewType == null)
                throw new ArgumentNullException(nameof(viewType));

            IList<Type> viewTypes;
            if (!regionManager.RegisteredViewTypes.TryGetValue(regionName, out viewTypes))
            {
                viewTypes = new List<Type>();
                regionManager.RegisteredViewTypes.Add(regionName, viewTypes);
            }
            viewTypes.Add(viewType);
            return regionManager;
        }
    }
}
