/*
 * Checks how Utility.SetCurrentLanguage picks the UI culture from a value under the current user's
 * registry key. The test covers three cases in turn: no key, a key without the value, and a stored
 * culture. It also checks what gets written in each case. The key is deleted before and after, so
 * each run starts clean.
 */
using System.Globalization;
using Microsoft.Win32;
using Xunit;

namespace CortexTools3.Tests
{
    public class LanguageTests
    {
        private const string KeyPath = @"Software\CortexTools3";

        [Fact]
        public void UICultureComesFromTheRegistryAndIsWrittenWhenMissing()
        {
            // Passing false means no exception when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
            try
            {
                // No key: the default culture, nothing written.
                Assert.Equal("En", Utility.SetCurrentLanguage());
                // With no key the culture falls back to en-US, and the key is not created.
                Assert.Equal("en-US", CultureInfo.CurrentUICulture.Name);
                Assert.Null(Registry.CurrentUser.OpenSubKey(KeyPath));

                // A key without the value: the default is written and used.
                Registry.CurrentUser.CreateSubKey(KeyPath).Dispose();
                // The value is written as en-US when only the key exists; the returned code is
                // upper case here, unlike the "En" above.
                Assert.Equal("EN", Utility.SetCurrentLanguage());
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
                    Assert.Equal("en-US", key.GetValue("UICulture"));

                // A stored culture wins.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
                    key.SetValue("UICulture", "de-DE");
                Assert.Equal("DE", Utility.SetCurrentLanguage());
                Assert.Equal("de-DE", CultureInfo.CurrentUICulture.Name);
                // A stored culture sets the UI culture and the default thread culture.
                Assert.Equal("de-DE", CultureInfo.DefaultThreadCurrentCulture.Name);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
            }
        }
    }
}
