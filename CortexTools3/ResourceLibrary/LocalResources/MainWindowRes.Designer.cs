namespace ResourceLibrary.LocalResources
{
    /// <summary>
    /// Strings shown by the main window and the dialogs it opens. Each property reads its string from MainWindowRes.resx
    /// for the current UI culture, or for Culture when that is set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class MainWindowRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal MainWindowRes()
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ResourceLibrary.LocalResources.MainWindowRes", typeof(MainWindowRes).Assembly);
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
        /// Looks up a localized string similar to attached in keyboard mode..
        /// </summary>
        public static string AttachedKeyboardMode
        {
            get
            {
                return ResourceManager.GetString("AttachedKeyboardMode", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to a USB keyboard reader.
        /// </summary>
        public static string CodeUsbKeyboardReader
        {
            get
            {
                return ResourceManager.GetString("CodeUsbKeyboardReader", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Custom Prefix and Suffix.
        /// </summary>
        public static string ConfigCustomPrefixNSuffix
        {
            get
            {
                return ResourceManager.GetString("ConfigCustomPrefixNSuffix", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to CortexTools2 is running and cannot run at the same time as CortexTools3. Do you want to close CortexTools2 and continue? Choose No to close CortexTools3..
        /// </summary>
        public static string KeyboardServiceWarning
        {
            get
            {
                return ResourceManager.GetString("KeyboardServiceWarning", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Do you want to switch the reader to HID mode so that CortexTools3 can connect to it?.
        /// </summary>
        public static string ReaderConnectConfirmMsg
        {
            get
            {
                return ResourceManager.GetString("ReaderConnectConfirmMsg", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to You have.
        /// </summary>
        public static string YouHave
        {
            get
            {
                return ResourceManager.GetString("YouHave", resourceCulture);
            }
        }
    }
}
