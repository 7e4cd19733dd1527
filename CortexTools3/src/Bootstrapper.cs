/*
 * Builds and shows the application's main window through Prism with a Unity container, and
 * registers the application's module in the module catalog. GetShell creates the shell and runs
 * InitializeShell only when Parent is set. InitializeShell fills the catalog, then makes the shell
 * the main window and shows it. GetQuickShell returns a bare shell with none of that setup. The
 * static SingleBoot holds one bootstrapper for callers that need a shared instance.
 */
using CortexTools3.Settings;
using CortexTools3.View;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.UnityExtensions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using System;
using System.Windows;


namespace CortexTools3
{
    public class Bootstrapper : UnityBootstrapper
    {
        public delegate DependencyObject InitializeShellDelegate();

        InitializeShellDelegate shellDelegate;

        public Window Parent { get; set; }
        public static Bootstrapper SingleBoot { get; set; }



        public Bootstrapper() { }
        public Bootstrapper(InitializeShellDelegate shellDelegate)
        {
            this.shellDelegate = shellDelegate;
        }

        public static DependencyObject GetQuickShell()
        {
            var boot = new Bootstrapper();
            // SingleBoot is replaced only when the application's base directory equals the
            // configured upload file directory; otherwise it keeps whatever value it already had.
            if (AppContext.BaseDirectory == Settings.CurrentSettings.Settings.UploadFileDirectory) SingleBoot = boot;
            return boot.CreateShell();
        }

        internal DependencyObject GetShell()
        {
            // Shell must be assigned before InitializeShell runs, because that method casts Shell
            // to Window and throws InvalidCastException if the shell is not a Window.
            Shell = CreateShell();
            if (Parent != null)
                InitializeShell();
            return Shell;
        }

        protected override DependencyObject CreateShell()
        {
            return new View.Shell();
        }

        protected override void InitializeShell()
        {
            ConfigureModuleCatalog();
            Application.Current.MainWindow = (Window)Shell;
            Application.Current.MainWindow.Show();
        }

        protected override void ConfigureModuleCatalog()
        {
            ModuleCatalog = CreateModuleCatalog();
            var catalog = (ModuleCatalog)ModuleCatalog;
            IModuleInitializer initializer = null;

            // When no locator provider exists yet, the helper call below also gives this instance
            // a new logger and Unity container and registers a provider.
            if (ServiceLocator.IsLocationProviderSet)
                initializer = new ModuleInitializer(ServiceLocator.Current, CreateLogger());
            else
                initializer = CreateDelegateLocatorProvider();

            // The catalog ends up holding just this one module type.
            catalog.AddModule(typeof(CortexTools3.Module.Module));

        }
        private IModuleInitializer CreateDelegateLocatorProvider()
        {
            IModuleInitializer initializer = null;
            // Because throwOnBindFailure is false, a failed bind to GetShell yields null instead
            // of throwing.
            var myLocatorProviderMethod = Delegate.CreateDelegate(typeof(InitializeShellDelegate), this, "GetShell", false);
            Logger = CreateLogger();
            Container = new UnityContainer();
            ServiceLocator.SetLocatorProvider(myLocatorProviderMethod as ServiceLocatorProvider);
            if (ServiceLocator.IsLocationProviderSet)
                initializer = new ModuleInitializer(ServiceLocator.Current, Logger);

            return initializer;
        }


    }

}
