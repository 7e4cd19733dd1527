/*
 * Prism module that, when initialized, attaches one view type to each of five named regions
 * through the injected region manager, so each view is created when its region is displayed.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace CortexTools3.Module
{
    public class Module : IModule
    {
        private IRegionManager iRegionManager;

        /// <summary>
        /// The region manager is supplied by the container when the module is loaded and is used
        /// only in Initialize.
        /// </summary>
        public Module(IRegionManager iRegionManager)
        {
            this.iRegionManager = iRegionManager;
        }

        public void Initialize()
        {
            iRegionManager.RegisterViewWithRegion("Advanced", typeof(CortexTools3.View.Advanced));
            iRegionManager.RegisterViewWithRegion("FileBrowser", typeof(CortexTools3.View.FileBrowser));
            iRegionManager.RegisterViewWithRegion("ImageProperties", typeof(CortexTools3.View.ImageProperties));
            iRegionManager.RegisterViewWithRegion("ImageUploadView", typeof(CortexTools3.View.ImageUploadView));
            iRegionManager.RegisterViewWithRegion("Reader", typeof(CortexTools3.View.Reader));
        }
    }
}
