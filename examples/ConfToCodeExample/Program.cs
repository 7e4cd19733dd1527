using System;
using System.Collections.Generic;
using System.IO;
using ConfToCode;

namespace ConfToCodeExample
{
    // Turns a configuration file, a folder of them or a typed string into barcode images
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: ConfToCodeExample <input file|folder|string> <output folder> [png|tif|jpg] [product type, e.g. CR8x] [input type of a string, e.g. crb]");
                return 2;
            }
            ConfigurationCode code = new ConfigurationCode();
            code.inputString = args[0];
            code.outputPath = args[1];
            if (args.Length > 2 && ConfToCode.ConfToCode.isValidOutputTypeString(args[2]))
            {
                code.outputType = ConfToCode.ConfToCode.getOutputType(args[2]);
            }
            code.productType = args.Length > 3 ? args[3] : string.Empty;
            // A file's type comes from its extension, a string's from the fifth argument
            string inputType = args.Length > 4 ? args[4] : args[0];
            if (ConfToCode.ConfToCode.isValidInputTypeString(inputType))
            {
                code.inputType = ConfToCode.ConfToCode.getInputType(inputType);
            }
            try
            {
                Directory.CreateDirectory(code.outputPath); // The library writes into an existing folder only
                foreach (BCBitmap bitmap in ConfToCode.ConfToCode.confToCode(new List<ConfigurationCode> { code }))
                {
                    Console.WriteLine(bitmap.barcodeName);
                }
                return 0;
            }
            catch (Exception ex)
            {
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Console.Error.WriteLine(e.Message);
                }
                return 1;
            }
        }
    }
}
