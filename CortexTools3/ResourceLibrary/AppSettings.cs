namespace ResourceLibrary
{
    /// <summary>
    /// User-scoped settings of the program, kept between runs by the default settings provider.
    /// Default is the one shared, synchronized instance; Save writes the changed values back.
    /// </summary>
    public sealed partial class AppSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static AppSettings defaultInstance = ((AppSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AppSettings())));

        public static AppSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// True when the program was started for an automated test run.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AUTest
        {
            get
            {
                return ((bool)(this["AUTest"]));
            }
            set
            {
                this["AUTest"] = value;
            }
        }

        /// <summary>
        /// True while the program is closing in order to start again.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AppRestarting
        {
            get
            {
                return ((bool)(this["AppRestarting"]));
            }
            set
            {
                this["AppRestarting"] = value;
            }
        }

        /// <summary>
        /// Last left edge of the image properties window; 0 means no saved position.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ImagePropertiesLeft
        {
            get
            {
                return ((double)(this["ImagePropertiesLeft"]));
            }
            set
            {
                this["ImagePropertiesLeft"] = value;
            }
        }

        /// <summary>
        /// Last top edge of the image properties window; 0 means no saved position.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ImagePropertiesTop
        {
            get
            {
                return ((double)(this["ImagePropertiesTop"]));
            }
            set
            {
                this["ImagePropertiesTop"] = value;
            }
        }
    }
}
