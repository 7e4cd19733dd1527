#pragma warning disable 1591

namespace CortexTools3.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get {
                return defaultInstance;
            }
        }
    
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string ImagePropertiesLeft {
            get {
                return ((string)(this["ImagePropertiesLeft"]));
            }
            set {
                this["ImagePropertiesLeft"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string ImagePropertiesTop {
            get {
                return ((string)(this["ImagePropertiesTop"]));
            }
            set {
                this["ImagePropertiesTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Help")]
        public string HelpMenu {
            get {
                return ((string)(this["HelpMenu"]));
            }
            set {
                this["HelpMenu"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("About")]
        public string HelpAboutMenu {
            get {
                return ((string)(this["HelpAboutMenu"]));
            }
            set {
                this["HelpAboutMenu"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ImageTemporalFilenameEnd {
            get {
                return ((int)(this["ImageTemporalFilenameEnd"]));
            }
            set {
                this["ImageTemporalFilenameEnd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\")]
        public string ImageTemporalFilenamePath {
            get {
                return ((string)(this["ImageTemporalFilenamePath"]));
            }
            set {
                this["ImageTemporalFilenamePath"] = value;
            }
        }
    }
}

#pragma warning restore 1591
