/*
 * Drives ConfToCode.confToCode end to end. Each test writes its input to a temporary folder,
 * builds one ConfigurationCode through Run, and decodes the barcode images with ZXing to compare
 * their text with the expected payload. Run sets inputType from getInputType before the call and
 * gives each call its own numbered output folder, so a test can tell which folder a run used. The
 * instance owns the temp root: the constructor creates it and Dispose deletes it with all its
 * contents. xUnit makes a new instance for each test, so the run counter starts at zero in every
 * test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using ZXing;

namespace ConfToCode.Tests
{
    // Each run writes into a fresh output folder, so the overwrite message box never shows
    public class ConfToCodeTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format gives each instance its own root, so tests never see each other's
        /// files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ConfToCodeTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Numbers the output folders out0, out1 and so on in call order;
        /// CrcqcFileNeedsTwelveHexDigits relies on this.
        /// </summary>
        private int runs;

        public ConfToCodeTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "in"));
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string WriteInput(string name, string text)
        {
            string path = Path.Combine(root, "in", name);
            File.WriteAllText(path, text);
            return path;
        }

        private List<BCBitmap> Run(string input, string product = "", Action<ConfigurationCode> set = null)
        {
            ConfigurationCode code = new ConfigurationCode();
            code.inputString = input;
            // The input type is derived from the value itself, so the same helper serves file
            // paths, folder paths and typed strings.
            code.inputType = ConfToCode.getInputType(input);
            code.productType = product;
            code.outputType = OutputType.png;
            code.outputPath = Directory.CreateDirectory(Path.Combine(root, "out" + runs++)).FullName;
            // The callback runs after the defaults above, so a test can override any of them,
            // including outputType.
            set?.Invoke(code);
            return ConfToCode.confToCode(new List<ConfigurationCode> { code });
        }

        private static Result Read(Bitmap bitmap)
        {
            BarcodeReader reader = new BarcodeReader();
            // TryHarder and the two allowed formats widen decoding, and the NotNull assertion
            // makes an unreadable image fail the test instead of returning null.
            reader.Options.TryHarder = true;
            reader.Options.PossibleFormats = new[] { BarcodeFormat.DATA_MATRIX, BarcodeFormat.QR_CODE };
            Result result = reader.Decode(bitmap);
            Assert.NotNull(result);
            return result;
        }

        // Reads the written image of each barcode back
        private static string[] ReadFiles(List<BCBitmap> bitmaps)
        {
            return bitmaps.Select(b =>
            {
                // Disposing the bitmap releases its lock on the image file, so Dispose can later
                // delete the folder.
                using (Bitmap bitmap = new Bitmap(b.barcodeName))
                {
                    return Read(bitmap).Text;
                }
            }).ToArray();
        }

        private static string Only(List<BCBitmap> bitmaps)
        {
            // Fails unless the run produced exactly one barcode.
            return Assert.Single(ReadFiles(bitmaps));
        }

        /// <summary>
        /// A revision header, a line with a trailing comment and a line with percent escapes.
        /// </summary>
        private const string Crb = "; $Revision: 7 $\nABC ; set ABC\n?%41%2B%01\n";

        [Fact]
        public void CrbFileIsEscapedOrDecodedByProduct()
        {
            string file = WriteInput("reader.crb", Crb);
            List<BCBitmap> plain = Run(file);
            // Revision 7 from the header shows up as the "_07" suffix of the image name.
            Assert.Equal("reader_07.png", Path.GetFileName(plain[0].barcodeName));
            // Without a product the payload stays percent-escaped; with CR8x the same wrapping
            // comes out as the control characters themselves.
            Assert.Equal("%01X%1D%02ABC%04%01X%1D%02?A+%2501%04\u0004", Only(plain));
            Assert.Equal("\u0001X\u001D\u0002ABC\u0004\u0001X\u001D\u0002?A+%01\u0004", Only(Run(file, "CR8x")));
        }

        [Fact]
        public void TypedCrbStringSplitsAtSemicolonsAndMayNotStartWithOne()
        {
            List<BCBitmap> bitmaps = Run("ABC;DEF");
            Assert.Contains("From", bitmaps[0].barcodeName);
            Assert.Equal("%01X%1D%02ABC%04%01X%1D%02DEF%04\u0004", Only(bitmaps));
            // The error text is carried in ParamName, so that is what the test compares.
            var ex = Assert.Throws<ArgumentOutOfRangeException>(() => Run(";ABC"));
            Assert.Equal("The input can not start with a comment: ;ABC", ex.ParamName);
        }

        [Fact]
        public void CrccsFileForCR82xIsAQrCodeWithoutComments()
        {
            string file = WriteInput("q.crccs", "// header\nCMD1 // note\nCDSDKLIC \"ab//cd\" // note\n");
            List<BCBitmap> bitmaps = Run(file, "CR82x");
            Result result = Read(new Bitmap(bitmaps[0].barcodeName));
            Assert.Equal(BarcodeFormat.QR_CODE, result.BarcodeFormat);
            // Both comments are stripped, but the "//" inside the quoted argument survives; lines
            // are joined by the separator character shown.
            Assert.Equal("CMD1\u0003CDSDKLIC \"ab//cd\"\u0003\u0004", result.Text);
        }

        [Fact]
        public void CrcqcFileNeedsTwelveHexDigits()
        {
            const string header = "\u0001Q\u001D\u0002CMMOSCMBT\u0003BTCMXCA";
            Assert.Equal(header + "0123456789AB\u0003\u0004", Only(Run(WriteInput("good.crcqc", "0123456789AB\n"))));
            // A non-hex digit makes the run return no barcodes at all.
            Assert.Empty(Run(WriteInput("bad.crcqc", "0123456789AG\n")));
            // This is the second Run in this test, so runs was 1 and its folder must stay empty.
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "out1"))); // the second run's output folder
        }

        [Fact]
        public void ImfFileKeepsOrRemovesComments()
        {
            string file = WriteInput("a.imf", "# comment\nkey { a  b } # note\n");
            // Comments are kept by default, the line break is written as %0D and spaces around the
            // braces are collapsed.
            Assert.Equal("# comment%0Dkey{a b}# note ", Only(Run(file)));
            Assert.Equal("key{a b}", Only(Run(file, set: c => c.removeIMFComments = true)));
        }

        [Fact]
        public void JsFileIsCompressedAndWritten()
        {
            const string compressed = "function f(n){return n*a}var a=1";
            List<BCBitmap> bitmaps = Run(WriteInput("s.js", "// c\nvar a = 1;\nfunction f(x) {\n  return x * a;\n}\n"),
                set: c => c.writeCompressedJS = true);
            Assert.Equal(compressed, Only(bitmaps));
            // With writeCompressedJS the compressed script is also saved in a Compressed folder
            // next to the image.
            Assert.Equal(compressed, File.ReadAllText(Path.Combine(Path.GetDirectoryName(bitmaps[0].barcodeName), "Compressed", "s.js")));
        }

        [Fact]
        public void MarkerFilesDropTheirComments()
        {
            Assert.Equal("\u0001X\u001D\u0002ABC\u0004\n", Only(Run(WriteInput("m.mkr", "// marker\n%01X%1D%02ABC%04\n"), "CR8x")));
            Assert.Equal("CMD1", Only(Run(WriteInput("m.crmkr", "// marker\nCMD1 // note\n"), "CR82x")));
            // A marker file holding only a comment yields nothing to encode.
            Assert.Empty(Run(WriteInput("c.mkr", "// comment only\n"), "CR8x")); // nothing to write
        }

        [Fact]
        public void FolderEncodesEveryValidFileOnce()
        {
            WriteInput("a.crb", "ABC");
            WriteInput("a.mkr", "%01X%1D%02XYZ%04");
            WriteInput("b.imf", "key { v }");
            WriteInput("c.txt", "TXT");
            WriteInput("0.crcqc", "not hex");
            // Sorting by name makes the order fixed for the assertions below.
            List<BCBitmap> bitmaps = Run(Path.Combine(root, "in"), "CR8x").OrderBy(b => b.barcodeName).ToList();
            // a.crb and a.mkr share the base name "a", and only one image results; the .txt file
            // and the invalid .crcqc file give none.
            Assert.Equal(new[] { "a.png", "b.png" }, bitmaps.Select(b => Path.GetFileName(b.barcodeName)));
            Assert.Equal(new[] { "\u0001X\u001D\u0002ABC\u0004", "key{v}" }, ReadFiles(bitmaps));
        }

        [Fact]
        public void OutputTypesScalingCaptionAndNoWriting()
        {
            const string abc = "%01X%1D%02ABC%04\u0004";
            foreach (OutputType type in new[] { OutputType.png, OutputType.tif, OutputType.jpg })
            {
                List<BCBitmap> written = Run("ABC", set: c => c.outputType = type);
                Assert.EndsWith("." + type, written[0].barcodeName);
                Assert.Equal(abc, Only(written));
            }
            // With writeBarcodes off the bitmap is still returned in memory, which gives a
            // reference width for scaling and caption.
            int width = Run("ABC", set: c => c.writeBarcodes = false)[0].barcodeBitmap.Width;
            List<BCBitmap> scaled = Run("ABC", set: c => { c.writeBarcodes = false; c.outputScaling = 2; });
            // Scaling by 2 doubles the width, allowing one pixel of rounding either way.
            Assert.InRange(scaled[0].barcodeBitmap.Width, 2 * width - 1, 2 * width + 1);
            Assert.Equal(abc, Read(scaled[0].barcodeBitmap).Text);
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(scaled[0].barcodeName)));
            // A caption wider than the code widens the bitmap while the code stays readable.
            Bitmap captioned = Run("ABC", set: c => { c.writeBarcodes = false; c.captionOverride = "A caption much wider than the barcode"; })[0].barcodeBitmap;
            Assert.True(captioned.Width > width);
            Assert.Equal(abc, Read(captioned).Text);
        }

        [Fact]
        public void LongInputIsSplitByCharsOrByCodes()
        {
            string[] lines = Enumerable.Range(1, 30).Select(i => "A" + i.ToString("00")).ToArray();
            // Each of the 30 lines wraps to 16 characters, so the whole payload is 30 × 16 + 1 =
            // 481 characters.
            string encoded = string.Concat(lines.Select(l => "%01X%1D%02" + l + "%04")) + "\u0004";
            // Split by characters at about 100 per barcode, the 481 characters need five barcodes.
            string[] byChars = ReadFiles(Run(string.Join(";", lines), set: c => c.splitCount = 100));
            Assert.Equal(5, byChars.Length);
            // No piece may end with a percent sign and at most one hex digit, so no escape is cut
            // in half.
            Assert.All(byChars, s => Assert.DoesNotMatch("%[0-9A-F]?$", s));
            Assert.Equal(encoded, string.Concat(byChars));
            List<BCBitmap> byCodes = Run(string.Join(";", lines), set: c => { c.splitType = SplitType.codes; c.splitCount = 3; });
            // Split by codes, each barcode is numbered with a dash suffix after the FromString
            // name.
            Assert.EndsWith("FromString-3.png", byCodes[2].barcodeName);
            Assert.Equal(encoded, string.Concat(ReadFiles(byCodes)));
        }

        [Fact]
        public void EmptyInputThrows()
        {
            // Empty input throws, again with the message in ParamName.
            var ex = Assert.Throws<ArgumentOutOfRangeException>(() => Run(string.Empty));
            Assert.Equal("No input string, file or folder was given.", ex.ParamName);
        }
    }
}
