/*
 * Turns a list of job settings into barcode bitmaps. confToCode first expands each job: a
 * directory yields one job per accepted file, an existing file has its text read, and any other
 * string is itself the content. A second pass routes each job's text by inputType to a converter
 * (cToEnc, imfToEnc, jsToEnc or mToEnc), skips jobs whose result is empty, splits the result into
 * markers with SplitEnc and draws them with encToArt. The remaining static helpers parse type
 * names from extensions, scale bitmaps, apply product-specific character checks and append
 * revision numbers to names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Text.RegularExpressions;

namespace ConfToCode
{
    public class ConfToCode
    {
        /// <summary>
        /// Prefix of a CRCCS license line; checkForIllegalCRCCSChars treats "//" inside the quoted
        /// data of such a line as data instead of a comment start.
        /// </summary>
        private const string SDKCheckLicenseCommand = "CDSDKLIC";

        #region Generate barcodes from conf-to-code files
        /// <summary>
        /// Every job is expanded and its files read before any conversion starts; an exception from
        /// any converter or from encToArt leaves the method, so the caller gets no bitmaps even
        /// though earlier files may already be on disk.
        /// </summary>
        public static List<BCBitmap> confToCode(List<ConfigurationCode> parametersList)
        {

            var confToCodeList = new List<ConfigurationCode>();

            var bitmaps = new List<BCBitmap>();
            //Open the ConfigurationCodes in different programs to Encode
            foreach (ConfigurationCode inputParameters in parametersList)
            {
                // Only an empty string is rejected, and because the check runs while expanding, an
                // empty job anywhere in the list aborts before any conversion.
                if (inputParameters.inputString == string.Empty)
                {
                    throw new ArgumentOutOfRangeException(Properties.Resources.MissingInputString);
                }

                if (Directory.Exists(inputParameters.inputString))
                {
                    #region //Create markers based on files found in the directory
                    // Only the top level of the directory is scanned; each accepted file becomes a
                    // new job that copies the parent's settings but takes its inputType from the
                    // file's extension.
                    string[] fileNames = Directory.GetFiles(inputParameters.inputString);
                    foreach (string currentFileName in fileNames)
                    {
                        // A .mkr or .crmkr file is skipped when another file of a recognised input
                        // type has the same name, ignoring case and extension. With foo.mkr and
                        // foo.js only foo.js is kept; with foo.mkr and foo.crmkr each finds the
                        // other, so neither is kept.
                        bool noDuplicateMarkerNames = true;
                        if (currentFileName.EndsWith(".mkr", true, null) || currentFileName.EndsWith(".crmkr", true, null))
                        {
                            foreach (string anotherFileName in fileNames)
                            {
                                if (currentFileName != anotherFileName && isValidInputTypeString(anotherFileName))
                                {
                                    noDuplicateMarkerNames = Path.GetFileNameWithoutExtension(currentFileName).ToLower() 
                                        != Path.GetFileNameWithoutExtension(anotherFileName).ToLower();
                                    //First instance of crmkr or crb is acceptable
                                    if (!noDuplicateMarkerNames)
                                    {
                                        // Stopping at the first clash keeps a later, non-matching
                                        // file from setting the flag back to true.
                                        break;
                                    }
                                }                                   
                            }
                        }

                        //Files of the same extension are Acceptable
                        //2 files with the same name only different extensions are not acceptable (crmkr, mkr, js, etc.).  One or the Other is acceptable but not both
                        if (isValidInputTypeString(currentFileName) && noDuplicateMarkerNames && !currentFileName.EndsWith(".txt", true, null))
                        {
                            // Reached for files of a recognised type that passed the marker name
                            // check; .txt files found in a directory never become jobs, even
                            // though txt is a recognised input type.
                            ConfigurationCode newConfigurationCode = new ConfigurationCode();
                            newConfigurationCode.inputString = currentFileName;
                            newConfigurationCode.inputType = getInputType(currentFileName);
                            newConfigurationCode.productType = inputParameters.productType;
                            newConfigurationCode.captionOverride = inputParameters.captionOverride;
                            newConfigurationCode.outputPath = inputParameters.outputPath;
                            newConfigurationCode.outputType = inputParameters.outputType;
                            newConfigurationCode.milSize = inputParameters.milSize;
                            newConfigurationCode.outputScaling = inputParameters.outputScaling;
                            newConfigurationCode.writeMaker = inputParameters.writeMaker;
                            newConfigurationCode.writeCompressedJS = inputParameters.writeCompressedJS;
                            newConfigurationCode.writeBarcodes = inputParameters.writeBarcodes;
                            newConfigurationCode.removeIMFComments = inputParameters.removeIMFComments;
                            newConfigurationCode.splitCount = inputParameters.splitCount;
                            newConfigurationCode.splitType = inputParameters.splitType;

                            //Open the file and read the text
                            using (StreamReader inputFile = new StreamReader(currentFileName))
                            {
                                //encode all of the files in the directory
                                newConfigurationCode.workingString = inputFile.ReadToEnd();
                                // Jobs are added in the order Directory.GetFiles returns, which is
                                // not sorted here, so bitmap order follows that listing.
                                confToCodeList.Add(newConfigurationCode);
                            }
                        }

                    }
                    #endregion
                }
                else if (File.Exists(inputParameters.inputString))
                {
                    //Open the file and read the text
                    using (StreamReader inputFile = new StreamReader(inputParameters.inputString))
                    {
                        // For a single file the caller's own job object is reused and its
                        // inputType stays as given; it is not derived from the extension.
                        inputParameters.workingString = inputFile.ReadToEnd();
                    }
                    confToCodeList.Add(inputParameters);
                }
                else
                {
                    // Neither a directory nor a file: the string itself is the content and is
                    // converted with the job's inputType, which defaults to crb.
                    inputParameters.workingString = inputParameters.inputString;
                    confToCodeList.Add(inputParameters);
                }
            }


            //Use all the different input method to open the file
            foreach (ConfigurationCode inputParameters in confToCodeList)
            {
                switch (inputParameters.inputType)
                {
                    case InputType.crb:
                    case InputType.crccs:
                    case InputType.crcqc:
                        inputParameters.workingString = cToEnc.cToE(inputParameters);
                        break;
                    case InputType.imf:
                        inputParameters.workingString = imfToEnc.iToE(inputParameters);
                        break;
                    case InputType.js:
                        inputParameters.workingString = jsToEnc.jToMkr(inputParameters);
                        break;
                    case InputType.mkr:
                    case InputType.crmkr:
                        inputParameters.workingString = mToEnc.mToE(inputParameters);
                        break;
                    // txt content goes to splitting unchanged.
                    case InputType.txt:
                        break;
                    default:
                        // Any inputType without a case above throws and ends the whole batch.
                        throw new ArgumentOutOfRangeException(Properties.Resources.InputTypeRequired);                        
                }

                // An empty result, such as from an invalid CRCQC file or from imf or js content
                // not given as a path with that extension, produces no markers and no bitmaps.
                if (string.IsNullOrEmpty(inputParameters.workingString))
                {
                    continue;
                }

                // mkrsToDraw must be set before eToA, which draws one bitmap per marker in it.
                inputParameters.mkrsToDraw = SplitEnc.splitE(inputParameters);
                bitmaps.AddRange(encToArt.eToA(inputParameters)); //Create the barcodes and the bitmaps
            }


            return bitmaps;
        }
        #endregion

        /// <summary>
        /// For an existing file the extension is tested, otherwise the whole string, so "crb" and
        /// ".CRB" pass while a non-existent "a.crb" fails. The lowercased text is compared
        /// case-sensitively with the enum names, which the switch above shows in lowercase.
        /// </summary>
        public static bool isValidInputTypeString(string s)
        {
            //Strips out anything before "." and returns the extension
            s = File.Exists(s) ? Path.GetExtension(s).ToLower() : s.ToLower();
            //Strips out leading "."
            s = s.StartsWith(".") ? s.TrimStart('.') : s;
            return Enum.IsDefined(typeof(InputType), s);
        }
        public static InputType getInputType(string s)
        {
            //Strips out anything before "." and returns the extension
            s = File.Exists(s) ? Path.GetExtension(s).ToLower() : s.ToLower();
            //Strips out leading "."
            s = s.StartsWith(".") ? s.TrimStart('.') : s;
            foreach (InputType it in Enum.GetValues(typeof(InputType)))
            {
                if (s == it.ToString())
                {
                    return it;
                }
            }
            // Unrecognised strings fall back to crb instead of failing, so call
            // isValidInputTypeString first when an unknown type must be rejected.
            return InputType.crb; //default
        }
        /// <summary>
        /// Unlike the input check, no file lookup is made; all leading dots are trimmed and the
        /// rest must equal an OutputType name, so ".PNG" passes and "x.png" does not.
        /// </summary>
        public static bool isValidOutputTypeString(string s)
        {
            //Strips out leading "."
            s = s.StartsWith(".") ? s.TrimStart('.').ToLower() : s.ToLower();
            return Enum.IsDefined(typeof(OutputType), s);
        }
        public static OutputType getOutputType(string s)
        {
            //Strips out leading "."
            s = s.StartsWith(".") ? s.TrimStart('.').ToLower() : s.ToLower();
            foreach (OutputType ot in Enum.GetValues(typeof(OutputType)))
            {
                if (s == ot.ToString())
                {
                    return ot;
                }
            }
            // Unrecognised strings fall back to png, while a new ConfigurationCode defaults to
            // tif.
            return OutputType.png; //default
        }

        public static Bitmap scaleBitmap(Bitmap bmp, double scale)
        {
            // Rounding is away from zero: a 101-pixel side at scale 0.75 gives 75.75, which
            // becomes 76, and 2 × 0.75 = 1.5 becomes 2.
            int newWidth = Convert.ToInt32(Math.Round(bmp.Width * scale, MidpointRounding.AwayFromZero));
            int newHeight = Convert.ToInt32(Math.Round(bmp.Height * scale, MidpointRounding.AwayFromZero));
            Bitmap bitmapToReturn = new Bitmap(newWidth, newHeight);
            // A new Bitmap does not take the source DPI, so it is copied to keep the pixel density
            // equal and the printed size scaled by the same factor.
            bitmapToReturn.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
            using (Graphics g = Graphics.FromImage(bitmapToReturn))
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                // The source is stretched over the whole new bitmap and is left for the caller to
                // dispose.
                g.DrawImage(bmp, 0, 0, bitmapToReturn.Width, bitmapToReturn.Height);
            }
            return bitmapToReturn;
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes and decodes those bytes with Encoding.Default. ASCII
        /// text comes back unchanged; where Encoding.Default is a single-byte code page, each
        /// non-ASCII character becomes one character per UTF-8 byte, so "é" (bytes C3 A9) becomes
        /// two characters.
        /// </summary>
        internal static string Utf16ToUtf8(string utf16String)
        {
            byte[] utf16Bytes = Encoding.Unicode.GetBytes(utf16String);
            byte[] utf8Bytes = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, utf16Bytes);
            return Encoding.Default.GetString(utf8Bytes);
        }
        /// <summary>
        /// A null job returns the text unchanged; CR8x always gets the UTF-8 conversion, CR82x gets
        /// the CRCCS comment handling only when doingCRCCSline is set, and every other case returns
        /// the text as is.
        /// </summary>
        internal static string checkForIllegalChars(ConfigurationCode input, string s, bool doingCRCCSline = false)
        {
            if (input == null)
            {
                return s;
            }
            if (input.productType == "CR8x")
            {
                return checkForIllegal8XChars(s);
            }
            else if (input.productType == "CR82x" && doingCRCCSline)
            {
                return checkForIllegalCRCCSChars(s);
            }
            else
            {
                return s;
            }
        }

        internal static string checkForIllegal8XChars(string s)
        {
            return Utf16ToUtf8(s);
        }

        /// <summary>
        /// Removes "//" comments from one CRCCS line. A line that starts with "//" becomes empty;
        /// an ordinary line is cut at its first "//" and trimmed, so "ABC // x" becomes "ABC".
        /// </summary>
        internal static string checkForIllegalCRCCSChars(string s)
        {
            bool checkingLicense = false;

            // A license line needs the prefix and at least one "//"; its quoted data can itself
            // hold "//", so it is handled apart from ordinary lines.
            if (s.LastIndexOf("//") > -1 && s.StartsWith(SDKCheckLicenseCommand))
            {
                checkingLicense = true;
            }
            else if (s.StartsWith("//"))
            {
                return string.Empty;
            }
            // License lines of 12 characters or fewer, or without any quote, come back unchanged,
            // because the else branch below excludes license lines.
            if (checkingLicense && s.Length > 12)
            {
                // Need to treat the // inside the quotes as data and the // after the last quote as a comment
                // Can not check for only the last occurrence of // because //foo //bar "foobar" //foobar //foobar would be incorrect
                int firstQuoteIndex = s.IndexOf("\"");
                if (firstQuoteIndex > -1)
                {
                    int lastQuoteIndex = s.LastIndexOf("\"");
                    if (lastQuoteIndex < s.Length - 1)
                    {
                        // For CDSDKLIC "a//b" // note the last "//" lies after the last quote, so
                        // the line is cut after that quote to CDSDKLIC "a//b"; when the last "//"
                        // is inside the quotes the line is returned whole.
                        if (s.LastIndexOf("//") > s.LastIndexOf("\""))
                        {
                            //There is a comment at the end
                            //remove the comment
                            s = (s.Substring(0, s.LastIndexOf("\"") + 1)).Trim();
                        }
                        else
                        {
                            //indexLastCommentString is before the quote ("//fake command" "number" //command)
                            return s;
                        }
                    }
                }
            }

            else if (s.Length > 2 && s.IndexOf("//") > -1 && !checkingLicense)
            {
                s = s.Substring(0, s.IndexOf("//"));
                s = s.Trim();
            }
            return s;
        }

        #region Revision functions
        //Appends the revision number found in the contents to the end of the name

        internal static string getRevision(string name, string contents)
        {
            // Finds "$Revision: n $" keywords in the contents; the name test matches a name that
            // ends with an underscore and two digits, such as "foo_07".
            MatchCollection matches = Regex.Matches(contents, @"\$Revision:\s*\d+\s*\$");
            string endCode = "_[0-9]{2}$"; //Ends with _ and 2 digits (or more)

            if (!Regex.Match(name, endCode).Success)
            {
                //name doesn't end with a revision yet, so append one
                if (matches.Count == 1)
                {
                    // With exactly one keyword, the digits after the colon are padded to at least
                    // two places: "$Revision: 7 $" turns "foo" into "foo_07", and "$Revision: 123
                    // $" gives "foo_123".
                    string temp = matches[0].ToString();
                    int lastIndex = temp.LastIndexOf(":");
                    temp = temp.Substring(lastIndex + 1).TrimEnd('$');
                    temp = temp.Trim();
                    if (temp != string.Empty)
                    {
                        while (temp.Length < 2)
                        {
                            temp = "0" + temp;
                        }
                        name = name + "_" + temp;
                    }
                }
                else if (matches.Count > 1)
                {
                    // Several keywords throw, and none leaves the name unchanged.
                    throw new ApplicationException(name + Properties.Resources.RevisionMatchError);
                 }
            }
            return name;
        }
        #endregion
    }
}
