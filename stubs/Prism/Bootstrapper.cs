// Stand-in for the Prism 4 bootstrapper and its Unity flavour (Microsoft.Practices.Prism and
// Microsoft.Practices.Prism.UnityExtensions), which no package here serves. It holds only what
// CortexTools3.Bootstrapper uses: the shell, module catalog, logger and container it creates.
using System.Windows;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Prism
{
    /// <summary>
    /// Base of an application bootstrapper: a derived class creates the shell and may fill the
    /// module catalog; the default catalog is empty and the default logger writes to Trace.
    /// </summary>
    public abstract class Bootstrapper
    {
        protected DependencyObject Shell { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected ILoggerFacade Logger { get; set; }

        protected abstract DependencyObject CreateShell();

        /// <summary>
        /// Called once the shell exists; the base has nothing to set up.
        /// </summary>
        protected virtual void InitializeShell()
        {
        }

        /// <summary>
        /// Adds the application's modules to ModuleCatalog; the base adds none.
        /// </summary>
        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual ILoggerFacade CreateLogger()
        {
            return new TraceLogger();
        }
    }
}

namespace Microsoft.Practices.Prism.UnityExtensions
{
    /// <summary>
    /// Bootstrapper whose services live in a Unity container, which the derived class creates.
    /// </summary>
    public abstract class UnityBootstrapper : Bootstrapper
    {
        public IUnityContainer Container { get; protected set; }
    }
}
