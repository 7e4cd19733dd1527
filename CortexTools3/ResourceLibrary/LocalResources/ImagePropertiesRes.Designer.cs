namespace ResourceLibrary.LocalResources
{
    /// <summary>
    /// Display labels for the element names of an image annotation. Each property reads its string from ImagePropertiesRes.resx
    /// for the current UI culture, or for Culture when that is set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ImagePropertiesRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ImagePropertiesRes()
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ResourceLibrary.LocalResources.ImagePropertiesRes", typeof(ImagePropertiesRes).Assembly);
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
        /// Looks up a localized string similar to AGC.
        /// </summary>
        public static string agc
        {
            get
            {
                return ResourceManager.GetString("agc", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to AGC Mode.
        /// </summary>
        public static string agcmode
        {
            get
            {
                return ResourceManager.GetString("agcmode", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to AGC Scale Percent.
        /// </summary>
        public static string agcscalepercent
        {
            get
            {
                return ResourceManager.GetString("agcscalepercent", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Best Field.
        /// </summary>
        public static string bestfield
        {
            get
            {
                return ResourceManager.GetString("bestfield", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Breakpoint 0%.
        /// </summary>
        public static string breakpoint000
        {
            get
            {
                return ResourceManager.GetString("breakpoint000", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Breakpoint 20%.
        /// </summary>
        public static string breakpoint020
        {
            get
            {
                return ResourceManager.GetString("breakpoint020", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Breakpoint 40%.
        /// </summary>
        public static string breakpoint040
        {
            get
            {
                return ResourceManager.GetString("breakpoint040", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Breakpoint 60%.
        /// </summary>
        public static string breakpoint060
        {
            get
            {
                return ResourceManager.GetString("breakpoint060", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Breakpoint 80%.
        /// </summary>
        public static string breakpoint080
        {
            get
            {
                return ResourceManager.GetString("breakpoint080", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Breakpoint 100%.
        /// </summary>
        public static string breakpoint100
        {
            get
            {
                return ResourceManager.GetString("breakpoint100", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Brightness.
        /// </summary>
        public static string brightness
        {
            get
            {
                return ResourceManager.GetString("brightness", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Capture.
        /// </summary>
        public static string capture
        {
            get
            {
                return ResourceManager.GetString("capture", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Column.
        /// </summary>
        public static string column
        {
            get
            {
                return ResourceManager.GetString("column", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Curve 0.
        /// </summary>
        public static string curve0
        {
            get
            {
                return ResourceManager.GetString("curve0", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Curve 1.
        /// </summary>
        public static string curve1
        {
            get
            {
                return ResourceManager.GetString("curve1", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Curve 2.
        /// </summary>
        public static string curve2
        {
            get
            {
                return ResourceManager.GetString("curve2", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to DC.
        /// </summary>
        public static string dc
        {
            get
            {
                return ResourceManager.GetString("dc", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Decode.
        /// </summary>
        public static string decode
        {
            get
            {
                return ResourceManager.GetString("decode", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Decode Status.
        /// </summary>
        public static string decodestatus
        {
            get
            {
                return ResourceManager.GetString("decodestatus", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Decode Time.
        /// </summary>
        public static string decodetime
        {
            get
            {
                return ResourceManager.GetString("decodetime", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Decode Timeout.
        /// </summary>
        public static string decodetimeout
        {
            get
            {
                return ResourceManager.GetString("decodetimeout", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to DWOI.
        /// </summary>
        public static string dwoi
        {
            get
            {
                return ResourceManager.GetString("dwoi", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edge.
        /// </summary>
        public static string edge
        {
            get
            {
                return ResourceManager.GetString("edge", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Exposure.
        /// </summary>
        public static string exposure
        {
            get
            {
                return ResourceManager.GetString("exposure", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Exposure Value.
        /// </summary>
        public static string exposurevalue
        {
            get
            {
                return ResourceManager.GetString("exposurevalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Field.
        /// </summary>
        public static string @field
        {
            get
            {
                return ResourceManager.GetString("field", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Field 0.
        /// </summary>
        public static string field0
        {
            get
            {
                return ResourceManager.GetString("field0", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Field 1.
        /// </summary>
        public static string field1
        {
            get
            {
                return ResourceManager.GetString("field1", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to File Name.
        /// </summary>
        public static string filename
        {
            get
            {
                return ResourceManager.GetString("filename", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Gain.
        /// </summary>
        public static string gain
        {
            get
            {
                return ResourceManager.GetString("gain", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Gain Value.
        /// </summary>
        public static string gainvalue
        {
            get
            {
                return ResourceManager.GetString("gainvalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Global.
        /// </summary>
        public static string @global
        {
            get
            {
                return ResourceManager.GetString("global", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Height.
        /// </summary>
        public static string height
        {
            get
            {
                return ResourceManager.GetString("height", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Illum.
        /// </summary>
        public static string illum
        {
            get
            {
                return ResourceManager.GetString("illum", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Illumination.
        /// </summary>
        public static string illumination
        {
            get
            {
                return ResourceManager.GetString("illumination", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Illumination Value.
        /// </summary>
        public static string illumvalue
        {
            get
            {
                return ResourceManager.GetString("illumvalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Image Height.
        /// </summary>
        public static string imageheight
        {
            get
            {
                return ResourceManager.GetString("imageheight", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Image Size.
        /// </summary>
        public static string imagesize
        {
            get
            {
                return ResourceManager.GetString("imagesize", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Image Width.
        /// </summary>
        public static string imagewidth
        {
            get
            {
                return ResourceManager.GetString("imagewidth", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Last Brightness.
        /// </summary>
        public static string lastbrightness
        {
            get
            {
                return ResourceManager.GetString("lastbrightness", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Last Decode Timeout.
        /// </summary>
        public static string lastdecodetimeout
        {
            get
            {
                return ResourceManager.GetString("lastdecodetimeout", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Last Percent Value.
        /// </summary>
        public static string lastpercentvalue
        {
            get
            {
                return ResourceManager.GetString("lastpercentvalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Last Quality.
        /// </summary>
        public static string lastquality
        {
            get
            {
                return ResourceManager.GetString("lastquality", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Line Delta.
        /// </summary>
        public static string linedelta
        {
            get
            {
                return ResourceManager.GetString("linedelta", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Max Values.
        /// </summary>
        public static string maxvalues
        {
            get
            {
                return ResourceManager.GetString("maxvalues", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Mid.
        /// </summary>
        public static string mid
        {
            get
            {
                return ResourceManager.GetString("mid", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Min Values.
        /// </summary>
        public static string minvalues
        {
            get
            {
                return ResourceManager.GetString("minvalues", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Next Brightness.
        /// </summary>
        public static string nextbrightness
        {
            get
            {
                return ResourceManager.GetString("nextbrightness", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Next Exposure Value.
        /// </summary>
        public static string nextexposurevalue
        {
            get
            {
                return ResourceManager.GetString("nextexposurevalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Next Gain Value.
        /// </summary>
        public static string nextgainvalue
        {
            get
            {
                return ResourceManager.GetString("nextgainvalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Next Illumination Value.
        /// </summary>
        public static string nextillumvalue
        {
            get
            {
                return ResourceManager.GetString("nextillumvalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Percent.
        /// </summary>
        public static string percent
        {
            get
            {
                return ResourceManager.GetString("percent", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Percent Value.
        /// </summary>
        public static string percentvalue
        {
            get
            {
                return ResourceManager.GetString("percentvalue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Pixels.
        /// </summary>
        public static string pixels
        {
            get
            {
                return ResourceManager.GetString("pixels", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Quality Percent.
        /// </summary>
        public static string quality_percent
        {
            get
            {
                return ResourceManager.GetString("quality_percent", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Region.
        /// </summary>
        public static string region
        {
            get
            {
                return ResourceManager.GetString("region", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Resolution.
        /// </summary>
        public static string resolution
        {
            get
            {
                return ResourceManager.GetString("resolution", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Scene.
        /// </summary>
        public static string scene
        {
            get
            {
                return ResourceManager.GetString("scene", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Size.
        /// </summary>
        public static string size
        {
            get
            {
                return ResourceManager.GetString("size", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Time.
        /// </summary>
        public static string time
        {
            get
            {
                return ResourceManager.GetString("time", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Time Limit.
        /// </summary>
        public static string timelimit
        {
            get
            {
                return ResourceManager.GetString("timelimit", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Width.
        /// </summary>
        public static string width
        {
            get
            {
                return ResourceManager.GetString("width", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to X.
        /// </summary>
        public static string x
        {
            get
            {
                return ResourceManager.GetString("x", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Y.
        /// </summary>
        public static string y
        {
            get
            {
                return ResourceManager.GetString("y", resourceCulture);
            }
        }
    }
}
