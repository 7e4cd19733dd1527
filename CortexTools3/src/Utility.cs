/*
 * Reads the user's UI culture name from the current user's registry under the brand's base path.
 * It applies that culture to the current thread and as the default for new threads, then returns a
 * two-letter language code. When the key exists but the value is absent, the default language name
 * is written back so later reads find it.
 */
using CortexTools3.Settings;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CortexTools3
{
    internal static class Utility
    {
        private static readonly string locationLanguage = ResourceLibrary.Brand.Properties.Resources.BaseRegistryPath;

        /// <summary>
        /// A stored "fr-FR" sets the fr-FR culture and returns "FR"; with no readable value, the
        /// default language name sets the culture and the returned code comes from the default
        /// descriptor. A value shorter than two characters returns an empty string, and an unknown
        /// culture name makes CultureInfo throw.
        /// </summary>
        public static string SetCurrentLanguage()
        {
            var registryLocal = ResourceLibrary.Brand.Properties.Resources.DefaultLanguageDescriptor;
            var registry = GetRegistryValue("UICulture");
            var languageLocal = string.Empty;
            if (registry == null) registry = ResourceLibrary.Brand.Properties.Resources.DefaultLanguageName;
            else registryLocal = registry.ToUpper();

            if (registryLocal.Length >= 2)
                languageLocal = registryLocal.Substring(0, 2);

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(registry);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(registry);
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(registry);
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(registry);


            return languageLocal;
        }

        /// <summary>
        /// Returns null when the key is missing, when the value is absent for any name other than
        /// UICulture, or when the read throws.
        /// </summary>
        private static string GetRegistryValue(string Keyname)
        {
            try
            {
                RegistryKey users = Registry.CurrentUser;
                using (RegistryKey key = users.OpenSubKey(locationLanguage))
                {
                    if (key == null) return null;
                    object value = key.GetValue(Keyname);
                    if (value != null)
                    {
                        return value.ToString();
                    }
                    else if (Keyname == "UICulture")
                    {
                        SetRegistryValue("UICulture", ResourceLibrary.Brand.Properties.Resources.DefaultLanguageName, RegistryValueKind.String);
                        return ResourceLibrary.Brand.Properties.Resources.DefaultLanguageName;
                    }
                    else return null;
                }
            }
            catch (Exception ) { return null; }
        }
        private static bool SetRegistryValue(string Keyname, object value, RegistryValueKind kind)
        {
            try
            {
                RegistryKey users = Registry.CurrentUser;
                // CreateSubKey opens the key for writing and creates it if missing; any exception
                // makes the method return false.
                using (RegistryKey key = users.CreateSubKey(locationLanguage))
                    key.SetValue(Keyname, value, kind);
                return true;
            }
            catch (Exception) { return false; }
        }

    }
}
