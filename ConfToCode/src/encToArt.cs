/*
 * Draws each marker of a job as a barcode image with a caption underneath. For every marker it
 * picks the caption from the input string, the override or the marker's file name, decodes %XX
 * escapes for CR8x, and renders a QR Code for CR82x or a Data Matrix symbol otherwise through
 * fetchArt. The barcode and the caption measured by textToBmp are combined on a white bitmap,
 * scaled by outputScaling × 0.75, and, when writeBarcodes is set, saved under the output path
 * after asking before any overwrite. Message boxes are shown for overflows and overwrites.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Collections.Generic;
using DataMatrix.net;
using QRCoder;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ConfToCode
{
    class encToArt
    {
        /// <summary>
        /// Carries the caption text, its font and brush, and its measured size from textToBmp to
        /// the layout step; w and h are truncated to whole pixels.
        /// </summary>
        private class TextBmpInfo
        {
            public string text { get; set; }
            public Font textFont { get; set; }
            public SolidBrush brush { get; set; }
            public int h { get; set; }
            public int w { get; set; }
        }

        /// <summary>
        /// Handles the markers in list order and returns bitmaps only for those with non-blank
        /// content that rendered without overflow; any other failure throws and ends the run.
        /// </summary>
        internal static List<BCBitmap> eToA(ConfigurationCode param)
        {
            List<BCBitmap> bitmaps;
            bitmaps = new List<BCBitmap>();
            foreach (var m in param.mkrsToDraw)
            {
                BCBitmap bmpObject = new BCBitmap();
                int start = 0;
                int finalWidth = 0;
                int finalHeight = 0;
                int textX = 0;
                int upperRectX = 0;
                int upperRectY = 0;
                int insetLength = 0;
                int textStartY = 0;
                string textLine = string.Empty;
                string realBarcodeCode = string.Empty;

                //Check for caption override from the command line parameters
                if ((!File.Exists(param.inputString)) && (param.captionOverride == string.Empty))
                {
                    //Only the input string is available
                    if (param.inputString.Length > 100)
                    {
                        string tempFrom = Path.GetFileNameWithoutExtension(m.fileName);
                        //Keep the part of the file name starting at "From"
                        int fromIndex = tempFrom.IndexOf("From");
                        tempFrom = tempFrom.Substring(fromIndex);
                        textLine = param.inputString.Substring(0, 50) + "...Truncated" + tempFrom;
                    }
                    else
                    {
                        textLine = param.inputString;
                    }
                }
                else
                {
                    //If a file is provided get the name of the file
                    string justName = Path.GetFileNameWithoutExtension(m.fileName);
                    // File input or an explicit override: names over 100 characters become their
                    // first 50 characters plus a marker and, when present, the part from the last
                    // '_', such as a "_07" revision; the override is used only for names of 100
                    // characters or fewer.
                    if (justName.Length > 100)
                    {
                        //Try to reduce the filename length
                        if (justName.LastIndexOf('_') >= 0)
                        {
                            //File has _nn (rev number) at the end of the name
                            textLine = justName.Substring(0, 50) + "...TruncatedFromFileName" + justName.Substring(justName.LastIndexOf('_'));
                        }
                        else
                        {
                            textLine = justName.Substring(0, 50) + "...TruncatedFromFileName";
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(param.captionOverride))
                        {
                            textLine = justName;
                        }
                        else
                        {
                            textLine = param.captionOverride;
                        }
                    }
                }

                // The output name is the marker file name with its extension replaced by the
                // output type, under outputPath; "foo_07.mkr" with png becomes foo_07.png there.
                bmpObject.barcodeName = Path.Combine(param.outputPath, Path.ChangeExtension(m.fileName, "." + param.outputType.ToString()));
                try
                {
                    string addMe = string.Empty;
                    // Only CR8x content is comment-filtered and unescaped; for other products
                    // start stays 0 and the encoded string is copied unchanged below.
                    if (param.productType == "CR8x")
                    {
                        //Drop comment lines
                        if (m.encodedString.StartsWith("//") && !m.encodedString.Contains("\n"))
                        {
                            m.encodedString = string.Empty;
                        }
                        else if (m.encodedString.StartsWith("//"))
                        {
                            string[] encodedLines = m.encodedString.Split('\n');
                            m.encodedString = string.Empty;
                            foreach (string encodedLine in encodedLines)
                            {
                                if (!encodedLine.StartsWith("//"))
                                {
                                    m.encodedString = m.encodedString + encodedLine + "\n";
                                }
                            }
                        }
                        // Each %XX becomes one character and start marks where the text after the
                        // previous escape begins, so "A%2BB%41" becomes "A+BA".
                        foreach (Match match in Regex.Matches(m.encodedString, @"%[A-F0-9][A-F0-9]", RegexOptions.IgnoreCase))
                        {
                            //Replace each %XX escape with its character
                            int asciiValue = Convert.ToInt32(match.Value.Substring(1), 16);
                            Byte[] bytes = new Byte[1];
                            bytes[0] = (byte)(asciiValue);
                            if (bytes[0] == 43)
                            {
                                addMe = ("+");
                            }
                            else
                            {
                                UTF7Encoding encoding = new UTF7Encoding();
                                addMe = encoding.GetString(bytes);
                            }
                            realBarcodeCode = realBarcodeCode + m.encodedString.Substring(start, match.Index - start) + addMe;
                            start = match.Index + 3;
                        }
                    }
                    realBarcodeCode = realBarcodeCode + m.encodedString.Substring(start);
                    // Whitespace-only content draws nothing: the marker gets no bitmap and is left
                    // out of the result.
                    if (realBarcodeCode.Trim().Length == 0)
                    {
                        realBarcodeCode = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Properties.Resources.EscapedStringError, ex);
                }


                //Do this just before the write to capture as much of the imagery from the input as possible
                try
                {
                    if (realBarcodeCode != string.Empty)
                    {
                        using (Bitmap datamatrix = fetchArt(realBarcodeCode, param, param.milSize))
                        {
                            TextBmpInfo txt = textToBmp(textLine);
                            // The narrower part is centred: a 400-pixel barcode over a 300-pixel
                            // caption gives textX = (400 - 300) / 2 = 50, and a wider caption
                            // shifts the barcode right by half the difference instead.
                            if (datamatrix.Width > txt.w)
                            {
                                finalWidth = datamatrix.Width;
                                textX = (datamatrix.Width + (upperRectX * 2) - txt.w) / 2;
                            }
                            else
                            {
                                finalWidth = txt.w;
                                insetLength = ((txt.w + (upperRectX * 2)) - datamatrix.Width) / 2;
                            }
                            // One pixel row is added beyond the barcode and caption heights; the
                            // caption starts at the barcode's bottom edge.
                            finalHeight = datamatrix.Height + txt.h + 1;//divider line
                            textStartY = datamatrix.Height;

                            //Draw the text box with the label
                            //The resolution gets dropped here.  Need to set the resolution of the destination bitmap
                            using (Bitmap outputBitmap = new Bitmap(finalWidth, finalHeight))
                            {
                                outputBitmap.SetResolution(datamatrix.HorizontalResolution, datamatrix.VerticalResolution);
                                using (Graphics graphicsOutputImage = Graphics.FromImage(outputBitmap))
                                {
                                    graphicsOutputImage.InterpolationMode = InterpolationMode.NearestNeighbor;
                                    graphicsOutputImage.PixelOffsetMode = PixelOffsetMode.HighQuality;
                                    graphicsOutputImage.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                                    // The white fill is the background for the margin beside
                                    // whichever part is narrower.
                                    graphicsOutputImage.Clear(Color.White);
                                    graphicsOutputImage.DrawImage(datamatrix, new Rectangle(insetLength, upperRectY, datamatrix.Width, datamatrix.Height), 0, 0,
                                        datamatrix.Width, datamatrix.Height, GraphicsUnit.Pixel);
                                    graphicsOutputImage.DrawString(txt.text, txt.textFont, txt.brush, textX, textStartY);
                                }
                                // The factor is always outputScaling × 0.75, so the default 1.0
                                // turns a 400×500 composite into 300×375.
                                double scaleToApply = param.outputScaling * 0.75;
                                bmpObject.barcodeBitmap = ConfToCode.scaleBitmap(outputBitmap, scaleToApply);
                            }
                        }
                        bitmaps.Add(bmpObject);
                    }
                }
                catch (OverflowException)
                {
                    // An overflow shows a message box and skips only this marker; with no bitmap
                    // it is neither written nor returned.
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.OverflowException, Properties.Resources.Overflow, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException(Properties.Resources.BarcodeCreationError, ex);
                }

                try
                {
                    // A marker with nothing to encode, or one that overflowed, has no bitmap to write
                    if (param.writeBarcodes && bmpObject.barcodeBitmap != null)
                    {
                        // Any output type without a case here is saved as PNG, while the file
                        // keeps the extension already set in barcodeName.
                        ImageFormat imageFormat = ImageFormat.Png;
                        switch (param.outputType)
                        {
                            case OutputType.png:
                                imageFormat = ImageFormat.Png;
                                break;
                            case OutputType.tif:
                                imageFormat = ImageFormat.Tiff;
                                break;
                            case OutputType.jpg:
                                imageFormat = ImageFormat.Jpeg;
                                break;
                            default:
                                break;
                        }

                        // Declining the overwrite keeps the old file, but the new bitmap is still
                        // returned to the caller.
                        if (File.Exists(bmpObject.barcodeName))
                        {
                            //Ask before overwriting
                            if (System.Windows.Forms.MessageBox.Show(bmpObject.barcodeName + Properties.Resources.OverwriteBarcode,
                                Properties.Resources.Overwrite, MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                            {
                                File.Delete(bmpObject.barcodeName);
                                bmpObject.barcodeBitmap.Save(bmpObject.barcodeName, imageFormat);
                            }
                        }
                        else
                        {
                            //Don't ask, no file present
                            bmpObject.barcodeBitmap.Save(bmpObject.barcodeName, imageFormat);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any failure while deleting or saving is rethrown as IOException and stops
                    // the remaining markers.
                    throw new IOException(Properties.Resources.BarcodeWriteError, ex);
                }
            }
            return bitmaps;
        }


        #region Barcode and Text creation
        /// <summary>
        /// The bitmap returned from this function may not be exactly the correct size
        /// </summary>
        /// <param name="inputString">Text to be encoded in the bitmap</param>
        /// <param name="input">The configuration that selects the barcode symbology</param>
        /// <param name="moduleSize">The pixels between each X and Y dot</param>
        /// <returns>The barcode without text</returns>
        private static Bitmap fetchArt(string inputString, ConfigurationCode input, int moduleSize)
        {
            if (input.productType == "CR82x")
            {
                // CR82x uses QR Codes
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(inputString, QRCodeGenerator.ECCLevel.L);
                QRCode qrCode = new QRCode(qrCodeData);
                // Integer halving: the default module size 20 gives 10 pixels per QR module, and
                // an odd size such as 15 gives 7.
                int scale = moduleSize / 2;
                Bitmap qrCodeImage = qrCode.GetGraphic(scale, Color.Black, Color.White, true);
                // Mono gives a new bitmap no resolution, which SetResolution in eToA refuses
                if (qrCodeImage.HorizontalResolution == 0)
                {
                    qrCodeImage.SetResolution(96, 96);
                }
                return qrCodeImage;
            }
            else
            {
                // CR8x uses Datamatrix codes
                Bitmap bitmap;
                DmtxImageEncoder dmEncoder = new DmtxImageEncoder();
                DmtxImageEncoderOptions dmOptions = new DmtxImageEncoderOptions();

                dmOptions.ModuleSize = moduleSize;
                dmOptions.MarginSize = 6;
                dmOptions.BackColor = Color.White;
                dmOptions.ForeColor = Color.Black;
                dmOptions.Scheme = DmtxScheme.DmtxSchemeAscii;

                bitmap = dmEncoder.EncodeImage(inputString, dmOptions);
                return bitmap;
            }
        }

        /// <summary>
        /// Measures the caption in a 72-pixel Times New Roman font on a throwaway 1×1 bitmap; the
        /// returned font and brush are used later by eToA to draw the caption.
        /// </summary>
        private static TextBmpInfo textToBmp(string text)
        {
            TextBmpInfo textObject = new TextBmpInfo();
            using (Bitmap initHelp = new Bitmap(1, 1))
            {
                initHelp.SetResolution(600, 600);
                textObject.text = text;
                textObject.brush = new SolidBrush(Color.Black);
                textObject.textFont = new Font("Times New Roman", 72, FontStyle.Regular, GraphicsUnit.Pixel);
                using (Graphics g = Graphics.FromImage(initHelp))
                {
                    textObject.w = (int)g.MeasureString(textObject.text, textObject.textFont).Width;
                    textObject.h = (int)g.MeasureString(textObject.text, textObject.textFont).Height;
                }
            }
            return textObject;
        }
        #endregion
    }
}
