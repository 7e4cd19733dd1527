namespace ResourceLibrary.Brand.Properties
{
    /// <summary>
    /// Strings that name and brand the program. Each property reads its string from Resources.resx
    /// for the current UI culture, or for Culture when that is set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ResourceLibrary.Brand.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to About CortexTools3.
        /// </summary>
        public static string AboutWindowTitle
        {
            get
            {
                return ResourceManager.GetString("AboutWindowTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to CortexTools3 is already running. Only one copy of the program can run at a time..
        /// </summary>
        public static string AnotherInstanceIsRunningWarning
        {
            get
            {
                return ResourceManager.GetString("AnotherInstanceIsRunningWarning", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to CortexTools3.Domain.
        /// </summary>
        public static string AppDomain
        {
            get
            {
                return ResourceManager.GetString("AppDomain", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to CortexTools3.
        /// </summary>
        public static string AppName
        {
            get
            {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Software\CortexTools3.
        /// </summary>
        public static string BaseRegistryPath
        {
            get
            {
                return ResourceManager.GetString("BaseRegistryPath", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to CortexTools3 has met an unexpected error and will close. The details were written to the log file: .
        /// </summary>
        public static string CortexTools3HasCrashedError
        {
            get
            {
                return ResourceManager.GetString("CortexTools3HasCrashedError", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to English.
        /// </summary>
        public static string DefaultLanguageDescriptor
        {
            get
            {
                return ResourceManager.GetString("DefaultLanguageDescriptor", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to en-US.
        /// </summary>
        public static string DefaultLanguageName
        {
            get
            {
                return ResourceManager.GetString("DefaultLanguageName", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to This program includes a third-party Data Matrix encoder, used under its own license..
        /// </summary>
        public static string IncludeDataMatrixEncoderLicense
        {
            get
            {
                return ResourceManager.GetString("IncludeDataMatrixEncoderLicense", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to See the license text supplied with this program for its terms..
        /// </summary>
        public static string SeeLicenseText
        {
            get
            {
                return ResourceManager.GetString("SeeLicenseText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Version.
        /// </summary>
        public static string Version
        {
            get
            {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to CortexTools3.
        /// </summary>
        public static string WindowTitle
        {
            get
            {
                return ResourceManager.GetString("WindowTitle", resourceCulture);
            }
        }
    }
}
