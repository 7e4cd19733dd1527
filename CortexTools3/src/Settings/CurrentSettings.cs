using System;

namespace CortexTools3.Settings
{
    /// <summary>
    /// The settings of this run of the program.
    /// </summary>
    public class CurrentSettings
    {
        public static CurrentSettings Settings { get; } = new CurrentSettings();

        public string ProjectName { get; set; }
        public bool Testing { get; set; }
        /// <summary>
        /// Where files to upload are looked for: beside the program.
        /// </summary>
        public string UploadFileDirectory { get; } = AppContext.BaseDirectory;
        public double ImagePropertiesLeft => ResourceLibrary.AppSettings.Default.ImagePropertiesLeft;
    }
}
