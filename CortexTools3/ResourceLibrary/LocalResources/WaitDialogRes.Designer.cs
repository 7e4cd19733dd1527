namespace ResourceLibrary.LocalResources
{
    /// <summary>
    /// Strings shown by the wait dialogs. Each property reads its string from WaitDialogRes.resx
    /// for the current UI culture, or for Culture when that is set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class WaitDialogRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal WaitDialogRes()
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ResourceLibrary.LocalResources.WaitDialogRes", typeof(WaitDialogRes).Assembly);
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
        /// Looks up a localized string similar to File Browser.
        /// </summary>
        public static string FileBrowserDlgTitle
        {
            get
            {
                return ResourceManager.GetString("FileBrowserDlgTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to File Upload.
        /// </summary>
        public static string FileBrowserDlgTitleUpload
        {
            get
            {
                return ResourceManager.GetString("FileBrowserDlgTitleUpload", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please wait while the files are listed....
        /// </summary>
        public static string FileBrowserWaitContent
        {
            get
            {
                return ResourceManager.GetString("FileBrowserWaitContent", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please wait while the file is uploaded....
        /// </summary>
        public static string FileBrowserWaitForFileUpload
        {
            get
            {
                return ResourceManager.GetString("FileBrowserWaitForFileUpload", resourceCulture);
            }
        }
    }
}
