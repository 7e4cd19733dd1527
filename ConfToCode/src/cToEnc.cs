/*
 * Converts crb, crccs and crcqc content into one encoded string. cToE stores the job and the
 * comment marker for its type in static fields that processString reads, so one call must finish
 * before another begins. It splits the content into lines, sends each trimmed line through
 * processString to a type-specific processor (processCRBLine, processLicense or processCRCCSLine),
 * joins the results, and appends a terminator except for CR8x. For crcqc any invalid line or a
 * total of the wrong length yields an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;

namespace ConfToCode
{
    class cToEnc
    {
        /// <summary>
        /// Set by cToE for the current job and passed by processString to checkForIllegalChars,
        /// which picks its checks by product type.
        /// </summary>
        protected static ConfigurationCode configurationInputCode = null;
        // Text to encode a license: '?'
        private static string licenseString = licenseChar.ToString();
        private const char licenseChar = '?';
        // Line terminator
        private const char splitChar = ';';
        // Comment string
        private static string commentString = "";
        // Marks an invalid CRCQC line
        private const string CrcqcError = "CRCQCERROR";

        internal static string cToE(ConfigurationCode input)
        {
            string returnCodeString = "";
            string[] returnCodeArray = null;
            configurationInputCode = input;
            // For crb the line terminator also starts a comment, so in a .crb file processString
            // drops everything after the first ';' on a line.
            if (input.inputType == InputType.crb)
            {
                commentString = splitChar.ToString();
            }
            else if (input.inputType == InputType.crccs)
            {
                commentString = "//";
                returnCodeString = "";
            }
            else if (input.inputType == InputType.crcqc)
            {
                commentString = "//";
                // A crcqc result always starts with this fixed 21-character prefix, which counts
                // toward the length check at the end.
                returnCodeString = "" + (char)(0x0001) + (char)(0x0051)
                    + (char)(0x001D) + (char)(0x0002) + (char)(0x0043) 
                    + (char)(0x004D) + (char)(0x004D) + (char)(0x004F)
                    + (char)(0x0053) + (char)(0x0043) + (char)(0x004D)
                    + (char)(0x0042) + (char)(0x0054) + (char)(0x0003)
                    + (char)(0x0042) + (char)(0x0054) + (char)(0x0043)
                    + (char)(0x004D) + (char)(0x0058) + (char)(0x0043)
                    + (char)(0x0041);
            }
            // Split the input into lines
            if (input.inputString.EndsWith(".crb", true, null) ||
                input.inputString.EndsWith(".crccs", true, null) ||
                input.inputString.EndsWith(".crcqc", true, null))
            {
                // File content is split on '\n'; a trailing '\r' is removed by the Trim applied to
                // each line below.
                returnCodeArray = input.workingString.Split('\n');
            }
            else
            {
                // A raw string that begins with the comment marker is rejected, since it would be
                // nothing but a comment.
                if (!input.workingString.StartsWith(commentString))
                {
                    // Work forward to find an unclaimed ';' and don't remove it
                    int firstQuote = input.workingString.IndexOf("\"");
                    int lastQuote = input.workingString.LastIndexOf("\"");
                    int splitIndex = input.workingString.IndexOf(splitChar);
                    // A ';' between the first and last quote keeps the whole string as one line;
                    // with no quotes both indexes are -1, so "a;b" is split into two lines.
                    if (splitIndex > firstQuote && splitIndex < lastQuote)
                    {
                        // Don't split the line at the semicolon, it is part of the marker
                        returnCodeArray = new string[] { input.workingString };
                    }
                    else
                    {
                        returnCodeArray = input.workingString.Split(splitChar);
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException(Properties.Resources.InputError + input.workingString);
                }
            }


            // Step 2 - escape the escape characters and remove illegal characters
            foreach (string currentString in returnCodeArray)
            {
                string processedString = processString(currentString.Trim(), input.inputType);
                // One CrcqcError line makes the whole crcqc result empty, which confToCode then
                // skips without drawing.
                if (processedString.Contains(CrcqcError) && input.inputType == InputType.crcqc)
                {
                    return string.Empty;
                }
                // Blank and comment-only lines process to empty strings and add nothing.
                if (processedString.Length > 0)
                {
                    returnCodeString = returnCodeString + processedString;
                }
            }

            // Step 3 - append the terminator unless the product is CR8x
            string ProcessedstringToReturn = string.Empty;

            // CR8x output has no terminator; other products get (char)0x04 after the joined lines.
            if (input.productType == "CR8x")
            {
                ProcessedstringToReturn = returnCodeString;
            }
            else
            {
                ProcessedstringToReturn = returnCodeString + (char)(0x0004);
            }

            if (input.inputType == InputType.crcqc)
            {
                // With the 21-character prefix, 34 means exactly one 12-digit hex line plus the
                // (char)0x03 that processCRCCSLine appends (21 + 13); no data line gives 21 and
                // two give 47, and both return empty. The check ignores the 0x04 terminator.
                if (returnCodeString.Length != 34)
                {
                    return string.Empty;
                }
            }
            return ProcessedstringToReturn;
        }


        #region process string functions
        /// <summary>
        /// Strips the comment from one trimmed line and hands the rest to the processor for the
        /// type; it relies on commentString and configurationInputCode set by cToE for the current
        /// job.
        /// </summary>
        private static string processString(string line, InputType type)
        {
            //Check for comments in each line
            if (line.IndexOf(commentString) > -1 && type != InputType.crccs)
            {
                // The first occurrence of the marker wins, so for crcqc "0123456789AB // x" leaves
                // the 12 digits.
                line = line.Substring(0, line.IndexOf(commentString)).Trim();
            }
            else if (line.IndexOf("//") > -1 && type == InputType.crccs)
            {
                // For comment lines in CRCCS files only 
                // to ensure // in barcode name are treated properly when inspecting line
                line = ConfToCode.checkForIllegalChars(configurationInputCode, line, true);
            }
            else
            {
                line = line.Trim();
            }

            if (line.Length > 0)
            {
                //Check for License and process
                if ((type == InputType.crb) && (line.StartsWith(licenseString)))
                {
                    // A crb line starting with '?' is a license: it skips processCRBLine and gets
                    // the same header and footer around the processLicense result.
                    return "%01X%1D%02" + processLicense(line) + "%04";
                }
                //Check for Marker string and process
                else if (type == InputType.crb)
                {
                    line = processCRBLine(line);
                }
                else if (type == InputType.crccs)
                {
                    line = processCRCCSLine(line);
                }
                else if (type == InputType.crcqc)
                {
                    // A crcqc data line must be exactly 12 characters and parse as hexadecimal,
                    // which always fits in a long; either failure returns the CrcqcError marker.
                    if (line.Length != 12 && type == InputType.crcqc)
                    {
                        return CrcqcError;
                    }
                    if (type == InputType.crcqc)
                    {
                        long data;
                        if (!long.TryParse(line, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out data))
                        {
                            return CrcqcError;
                        }
                        line = processCRCCSLine(line);
                    }
                }
            }
            return line;
        }

        /// <summary>
        /// A line is left alone only when it already has both the %01X%1D%02 header and the %04
        /// footer, compared case-insensitively. spx lines only get a %0D ending; every other line
        /// is wrapped, so "5abc" becomes "%01X%1D%025abc%00%04" and a lone "5" becomes
        /// "%01X%1D%025%04".
        /// </summary>
        private static string processCRBLine(string line)
        {
            if (!line.StartsWith("%01X%1D%02", true, null) || !line.EndsWith("%04", true, null))
            {
                if (line.StartsWith("spx"))
                {
                    // Ensure SPX lines have a <CR> character at the end
                    if (!line.EndsWith("%0D", true, null))
                    {
                        line = line + "%0D";
                    }
                }
                else
                {
                    // Ensure 5x lines have an <NULL> character at the end
                    if (line.StartsWith("5", true, null))
                    {
                        if ((line.Length > 1) && !line.EndsWith("%00", true, null))
                        {
                            line = line + "%00";
                        }
                    }
                    // Put the start and end header/footer on the line. The parameters need to pass the illegal character check.
                    line = "%01X%1D%02" + ConfToCode.checkForIllegal8XChars(line) + "%04";
                }
            }
            return line;
        }


        /// <summary>
        /// A line that starts with (char)0x06 or (char)0x51 and ends with (char)0x04 passes
        /// through; any other line has its "//" comment handled by checkForIllegalCRCCSChars and
        /// gets (char)0x03 appended.
        /// </summary>
        private static string processCRCCSLine(string line)
        {
            if (!((line.StartsWith("" + (char)(0x0006), true, null) || line.StartsWith("" + (char)(0x0051), true, null))
                 && line.EndsWith("" + (char)(0x0004), true, null)))
            {
                line = ConfToCode.checkForIllegalCRCCSChars(line) + (char)(0x0003);
            }
            return line;
        }

        private static string processLicense(string rawLicense)
        {
            // Ignore processString because licenses needs to be treated differently 
            // Remove the marker
            string encodedLicense = licenseString;
            // The first piece of the split is dropped, so any text between the '?' and the first
            // '%' is discarded.
            rawLicense = rawLicense.TrimStart(licenseChar);
            var fc = rawLicense.Split('%').ToList();
            fc.RemoveAt(0);
            foreach (var hexPair in fc)
            {
                // First ensure the value is in hex
                Regex r = new Regex("^[A-F0-9][A-F0-9]$", RegexOptions.IgnoreCase);
                // Each piece after a '%' must be exactly two hex digits; in "?%41x" the piece
                // "41x" fails and throws.
                if (!r.Match(hexPair).Success)
                {
                    throw new ApplicationException(Properties.Resources.IllegalCharacter + hexPair);
                }
                int i = Convert.ToInt32(hexPair, 16);
                // null ^@ 00
                if (i == 0)
                {
                    encodedLicense = encodedLicense + '%' + hexPair;
                }
                // Below space ' ' (32) or above DEL 7F (127)
                else if ((i < 32) || (i > 127))
                {
                    // Control and high values are written as "%25" plus the digits; after eToA
                    // decodes %25 to '%', the CR8x barcode carries the literal text, so "%1B" ends
                    // up as "%1B". The value 7F is not above 127 and is decoded as a character.
                    encodedLicense = encodedLicense + "%25" + hexPair;
                }
                else
                {
                    Byte[] bytes = new Byte[1];
                    bytes[0] = (byte)(i);
                    if (bytes[0] == 43)
                    {
                        // '+' is added literally because in UTF-7 it starts an encoded sequence;
                        // other printable values decode to themselves, so "?%41%2B" gives "?A+".
                        encodedLicense = encodedLicense + '+';
                    }
                    else
                    {
                        UTF7Encoding encoding = new UTF7Encoding();
                        encodedLicense = encodedLicense + encoding.GetString(bytes);
                    }
                }
            }
            return encodedLicense;
        }
        #endregion
    }
}
