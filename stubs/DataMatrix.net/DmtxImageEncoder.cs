// Stand-in for the DataMatrix.net library (DmtxImageEncoder and its options), which no package
// registry reachable here serves. It holds only the members that ConfToCode calls.
// The symbol is encoded by ZXing.Net's DataMatrix writer, started in ASCII encodation; the
// writer may switch encodation part way, which changes the modules but not the decoded text.
// Characters 128-255 go into the symbol as the bytes of the same value (ISO-8859-1).
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace DataMatrix.net
{
    public enum DmtxScheme
    {
        DmtxSchemeAscii
    }

    public class DmtxImageEncoderOptions
    {
        public int ModuleSize { get; set; } // pixels a module
        public int MarginSize { get; set; } // modules of quiet zone on each side
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public DmtxScheme Scheme { get; set; }
    }

    public class DmtxImageEncoder
    {
        public Bitmap EncodeImage(string val, DmtxImageEncoderOptions options)
        {
            var hints = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.DATA_MATRIX_DEFAULT_ENCODATION, Encodation.ASCII }
            };
            // Width and height 0: one pixel a module, no quiet zone
            BitMatrix matrix = new DataMatrixWriter().encode(val, BarcodeFormat.DATA_MATRIX, 0, 0, hints);
            int module = options.ModuleSize;
            int margin = options.MarginSize * module;
            Bitmap bitmap = new Bitmap(matrix.Width * module + 2 * margin, matrix.Height * module + 2 * margin);
            // A screen's resolution: Mono gives a new bitmap none, which the caller's SetResolution refuses
            bitmap.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush fore = new SolidBrush(options.ForeColor))
            {
                g.Clear(options.BackColor);
                for (int y = 0; y < matrix.Height; y++)
                {
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        if (matrix[x, y])
                        {
                            g.FillRectangle(fore, margin + x * module, margin + y * module, module, module);
                        }
                    }
                }
            }
            return bitmap;
        }
    }
}
