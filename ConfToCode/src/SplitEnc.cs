/*
 * Cuts a configuration code's encoded string into pieces, one per barcode, and gives each piece an
 * output file name. The split count is first clamped to the character or barcode limits. The
 * string is then cut from start to end, and a cut is moved so that no %XX escape is split across
 * two pieces. Names come from the input file when one exists, and from the input type otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace ConfToCode
{
    class SplitEnc
    {
        // An escaped character: %XX
        private static Regex escapeRegex = new Regex(@"\G%[A-F0-9][A-F0-9]", RegexOptions.IgnoreCase);

        internal static List<Maker> splitE(ConfigurationCode input)
        {
            List<Maker> makers = new List<Maker>();
            string encodedString = input.workingString;
            int count;
            if (input.splitType == SplitType.chars)
            {
                count = Math.Min(Math.Max(input.splitCount, ConfigurationCode.minBarcodeChars), ConfigurationCode.maxBarcodeChars);
            }
            else
            {
                count = Math.Min(Math.Max(input.splitCount, ConfigurationCode.minBarcodeCodes), ConfigurationCode.maxBarcodeCodes);
            }

            #region Cut the encoded string into barcodes
            int start = 0;
            while (start < encodedString.Length)
            {
                //The barcodes left share the characters left
                int length = (input.splitType == SplitType.chars) ? count
                    : (encodedString.Length - start + count - makers.Count - 1) / (count - makers.Count);
                // In codes mode the length is the remaining characters divided by the barcodes
                // left, rounded up: 10 characters in 3 barcodes give 4, then 3, then 3.
                int end = Math.Min(start + length, encodedString.Length);
                //Don't cut an escape in two
                for (int i = end - 1; i > end - 3 && i >= start && end < encodedString.Length; i--)
                {
                    // An escape starting one or two characters before a cut that is not at the
                    // string's end is moved whole into the next piece, unless it begins this
                    // piece, which then keeps it.
                    if (escapeRegex.IsMatch(encodedString, i))
                    {
                        end = (i > start) ? i : i + 3;
                        break;
                    }
                }
                Maker m = new Maker();
                m.encodedString = encodedString.Substring(start, end - start);
                makers.Add(m);
                start = end;
            }
            #endregion

            #region Name the barcodes
            string name;
            string extension;
            if (File.Exists(input.inputString))
            {
                name = ConfToCode.getRevision(Path.GetFileNameWithoutExtension(input.inputString), File.ReadAllText(input.inputString));
                extension = Path.GetExtension(input.inputString);
            }
            else
            {
                //encToArt keeps the end of a long caption from "From"
                name = ConfToCode.getRevision(input.inputType + "FromString", input.inputString);
                extension = "." + input.inputType;
            }
            for (int i = 0; i < makers.Count; i++)
            {
                // A single barcode keeps the plain name; several get -1, -2 and so on before the
                // extension.
                makers[i].fileName = (makers.Count > 1) ? name + "-" + (i + 1) + extension : name + extension;
            }
            #endregion

            return makers;
        }
    }
}
