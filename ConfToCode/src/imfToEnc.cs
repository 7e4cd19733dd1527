using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace ConfToCode
{
    class imfToEnc
    {
        // Comment string
        private static string commentString = commentChar.ToString();
        private const char commentChar = '#';


        static internal string iToE(ConfigurationCode input)
        {
            string returnCodeString = string.Empty;
            if (input.inputString.EndsWith(".imf", true, null))
            {
                foreach (string line in input.workingString.Split('\n'))
                {
                    returnCodeString += processString(line.Trim(), input.removeIMFComments);
                }
                returnCodeString = Regex.Replace(returnCodeString, @"\s*{\s*", "{");
                returnCodeString = Regex.Replace(returnCodeString, @"\s*}\s*", "}");
                return returnCodeString;
            }
            else
            {
                return string.Empty;
            }
        }

        #region process IMF functions

        private static string processString(string line, bool removeComments)
        {
            //Check for comments and strip them off
            if (removeComments)
            {
                if (line.Split(commentChar).Count() > 2)
                {
                    throw new ApplicationException(Properties.Resources.IMFCommentError);
                }
                if (line.IndexOf(commentChar) > -1)
                {
                    line = (line.Substring(0, line.IndexOf(commentString))).Trim();
                }
            }

            if (line.Length > 0)
            {
                //A comment line gets a %0D (enter) character at the end
                //A line is a comment line if the line starts with the number sign

                //Collapse runs of whitespace into single spaces
                line = Regex.Replace(line, @"\s+", " ");

                //Strip out other illegal characters
                line = ConfToCode.checkForIllegal8XChars(line);

                if (line.StartsWith(commentString) && !line.EndsWith("%0D", true, null))
                {
                    line = line + "%0D";
                }
                else
                {
                    line = line + " ";
                }
                return line;
            }
            return string.Empty;
        }
        #endregion
    }
}
