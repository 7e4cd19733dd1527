/*
 * Parses a version string into System.Version, accepting a bare number and dropping a fifth part.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace CortexTools3
{
    public static class VersionExtension
    {
        public static Version VersionExtensionMethod(this Version objVersion, string strVersion)
        {
            // "5" gives 5.0 and "1.2.3.4.5" drops ".5"; only one part is removed, so a six-part
            // string still throws.
            if (!(strVersion.Contains(".")))
                return new Version(int.Parse(strVersion), 0);
            else
            {
                if (strVersion.Split(new char[] { '.' }).Count() > 4)
                {
                    strVersion = strVersion.Remove(strVersion.LastIndexOf('.'));
                }

                return new Version(strVersion);
            }

        }
    }
}
