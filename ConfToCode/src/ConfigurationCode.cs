/*
 * Defines the settings object for one conversion job, with defaults set in the constructor, plus
 * two small records that carry results between the stages: BCBitmap holds a finished image and its
 * output path, and Maker holds one encoded chunk and the file name it is drawn under. The internal
 * members of ConfigurationCode are working state that confToCode and the converters fill in while
 * a job moves from text to bitmaps.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ConfToCode
{
    public class ConfigurationCode
    {
        public const int minBarcodeChars = 20;
        public const int maxBarcodeChars = 1500;
        public const int minBarcodeCodes = 1;
        public const int maxBarcodeCodes = 100;

        public string productType { get; set; }
        public string inputString { get; set; }
        public string captionOverride { get; set; }
        public InputType inputType { get; set; }
        public string outputPath { get; set; }
        public OutputType outputType { get; set; }
        public double outputScaling { get; set; }
        public int milSize { get; set; }
        public bool writeMaker { get; set; }
        public bool writeCompressedJS { get; set; }
        public bool writeBarcodes { get; set; }
        public bool removeIMFComments { get; set; }
        public SplitType splitType { get; set; }
        public int splitCount { get; set; }
        
        /// <summary>
        /// Starts as the raw input text and is overwritten with the converter's encoded result
        /// before splitting.
        /// </summary>
        internal string workingString { get; set; }
        internal List<Maker> mkrsToDraw { get; set; }
        internal List<BCBitmap> bcBitmaps { get; set; }

        public ConfigurationCode()
        {
            productType = string.Empty;
            inputString = string.Empty;
            captionOverride = string.Empty;
            inputType = InputType.crb;
            outputPath = string.Empty;
            outputType = OutputType.tif;
            // Defaults
            milSize = minBarcodeChars;
            outputScaling = 1.0;
            writeMaker = false;
            writeCompressedJS = false;
            writeBarcodes = true;
            removeIMFComments = false;
            splitType = SplitType.chars;
            splitCount = 200;
            // Lists
            init();
        }

        private void init()
        {
            workingString = string.Empty;
            mkrsToDraw = new List<Maker>();
            bcBitmaps = new List<BCBitmap>();
        }
    }

    public class BCBitmap
    {
        public Bitmap barcodeBitmap { get; set; }
        public string barcodeName { get; set; }
    }

    class Maker
    {
        internal string encodedString { get; set; } // encoded string (result of input)
        internal string fileName { get; set; } // Filename generated (from output)

        internal Maker()
        {
            encodedString = string.Empty;
            fileName = string.Empty;
        }
    }
}
