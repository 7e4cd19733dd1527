/*
 * Opens the configuration file that belongs to this assembly's executable path and keeps it for
 * callers through CortexConfiguration. After opening, it switches to the configuration object
 * reported by the appSettings section, when both exist.
 */
namespace CortexTools3.Settings
{
    public class CortexConfigurationManager
    {
        #region [ Properties ]
        private System.Configuration.Configuration cortexConfig = null;
        private System.Configuration.AppSettingsSection appSection = null;

        public CortexConfigurationManager()
        {
            // OpenExeConfiguration with a path picks the .config file tied to that executable, so
            // the assembly's location decides which file is read.
            this.cortexConfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location);
            this.appSection = this.cortexConfig.AppSettings;

            if (this.appSection != null)
            {
                if (this.appSection.CurrentConfiguration != null)
                {
                    this.cortexConfig = this.appSection.CurrentConfiguration;
                }
            }
        }



        public System.Configuration.Configuration CortexConfiguration
        {
            get
            {
                return this.cortexConfig;
            }

            private set
            {

            }
        }
        #endregion
    }
}
