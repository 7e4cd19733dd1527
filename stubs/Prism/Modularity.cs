// Stand-in for Prism 4's modularity types (Microsoft.Practices.Prism.Modularity), which no package
// here serves. The catalog keeps the module types it is given; nothing here loads or runs them.
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A unit of the application that sets itself up when initialized.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }

    public interface IModuleCatalog
    {
    }

    public interface IModuleInitializer
    {
    }

    /// <summary>
    /// The modules of an application: each module type with the names of the modules it depends
    /// on, in the order they were added.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<KeyValuePair<Type, string[]>> modules = new List<KeyValuePair<Type, string[]>>();

        /// <summary>
        /// Adds a module type, which must implement IModule, and returns this catalog.
        /// </summary>
        public ModuleCatalog AddModule(Type moduleType, params string[] dependsOn)
        {
            if (moduleType == null)
                throw new ArgumentNullException(nameof(moduleType));
            if (!typeof(IModule).IsAssignableFrom(moduleType))
                throw new ArgumentException("A module type must implement IModule: " + moduleType.FullName, nameof(moduleType));

            string[] dependencies = dependsOn == null ? new string[0] : (string[])dependsOn.Clone();
            modules.Add(new KeyValuePair<Type, string[]>(moduleType, dependencies));
            return this;
        }
    }

    /// <summary>
    /// Initializes modules with the services found through a service locator, logging to the
    /// given logger.
    /// </summary>
    public class ModuleInitializer : IModuleInitializer
    {
        private readonly IServiceLocator serviceLocator;
        private readonly ILoggerFacade loggerFacade;

        public ModuleInitializer(IServiceLocator serviceLocator, ILoggerFacade loggerFacade)
        {
            if (serviceLocator == null)
                throw new ArgumentNullException(nameof(serviceLocator));
            if (loggerFacade == null)
                throw new ArgumentNullException(nameof(loggerFacade));

            this.serviceLocator = serviceLocator;
            this.loggerFacade = loggerFacade;
        }
    }
}
