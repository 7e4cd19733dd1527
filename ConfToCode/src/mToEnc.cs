using System.Collections.Generic;

namespace ConfToCode
{
    class mToEnc
    {
        internal static string mToE(ConfigurationCode input)
        {
            // The marker lines are already encoded
            // CR82x drops the // comments here, CR8x drops the comment lines and decodes the escapes in encToArt
            List<string> returnCodeLines = new List<string>();
            foreach (string line in input.workingString.Split('\n'))
            {
                string processedString = ConfToCode.checkForIllegalChars(input, line.Trim(), true);
                if (processedString.Length > 0)
                {
                    returnCodeLines.Add(processedString);
                }
            }
            return string.Join("\n", returnCodeLines);
        }
    }
}
