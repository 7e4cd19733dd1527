/*
 * Compresses JavaScript input with the YUI compressor and can also write the compressed script to
 * a folder under outputPath. jToMkr is the one confToCode calls; it returns the compressed script
 * passed through checkForIllegalChars, so CR8x output is UTF-8 converted while the written file
 * keeps the unconverted text. jToCrMkr does the same without that check. Inputs whose path does
 * not end in .js give an empty string.
 */
using System;
using System.IO;
using Yahoo.Yui.Compressor;

namespace ConfToCode
{
    class jsToEnc
    {
        /// <summary>
        /// Writes into a subfolder of outputPath named by the Compressed resource, creating it when
        /// absent, under the input file's own name; StreamWriter replaces an existing file without
        /// asking.
        /// </summary>
        static internal void writeFile(ConfigurationCode input, string compressedJavaScript)
        {
            string returnPath = input.outputPath;

            // Write a file to the compressed directory
            returnPath = Path.Combine(returnPath, Properties.Resources.Compressed);
            if (!Directory.Exists(returnPath))
            {
                Directory.CreateDirectory(returnPath);
            }
            returnPath = Path.Combine(returnPath, Path.GetFileName(input.inputString));
            try
            {
                using (StreamWriter outputFile = new StreamWriter(returnPath))
                {
                    outputFile.Write(compressedJavaScript);
                }
            }
            catch (Exception e2)
            {
                throw new IOException(Properties.Resources.JavaScriptWriteError, e2);
            }
        }
        static internal string jToMkr(ConfigurationCode input)
        {
            string compressedJavaScript = string.Empty;
            string stringToReturn = string.Empty;
            // Only paths ending in .js are compressed; anything else returns an empty string,
            // which confToCode skips.
            if (input.inputString.EndsWith(".js", true, null))
            {
                try
                {
                    compressedJavaScript = new JavaScriptCompressor(input.workingString).Compress();
                    stringToReturn = ConfToCode.checkForIllegalChars(input, compressedJavaScript);  
                }
                catch (Exception e1)
                {
                    throw new ApplicationException(Properties.Resources.JavaScriptCompressionError, e1);
                }
            }
            else
            {
                return string.Empty;
            }

            // The compressed file is written only after compression and the character check have
            // both succeeded.
            if (input.writeCompressedJS)
            {
                writeFile(input, compressedJavaScript);
            }
            
            return stringToReturn;
        }

        /// <summary>
        /// Same as jToMkr but returns the compressed script without the product character check.
        /// </summary>
        static internal string jToCrMkr(ConfigurationCode input)
        {
            string compressedJavaScript = string.Empty;
            if (input.inputString.EndsWith(".js", true, null))
            {
                try
                {
                    compressedJavaScript = new JavaScriptCompressor(input.workingString).Compress();
                }
                catch (Exception e1)
                {
                    throw new ApplicationException(Properties.Resources.JavaScriptCompressionError, e1);
                }
            }
            else
            {
                return string.Empty;
            }

            if (input.writeCompressedJS)
            {
                writeFile(input, compressedJavaScript);
            }

            return compressedJavaScript;
        }
    }
}
