/*
 * Picks a WPF Visibility for a bound value by checking its runtime type. Strings show when
 * non-empty, but the two placeholder parameters invert that so they show only while empty. A
 * TreeViewItem shows one of two panels depending on whether its header equals the prefix/suffix
 * resource string. A TextBlock hides only when named "txtDragOrBrowse". Null collapses and any
 * other type stays visible.
 */
using ResourceLibrary.LocalResources;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CortexTools3.Converters
{
    public class StringVisibilityConverter : IValueConverter
    {
        #region Public Methods

        /// <summary>
        /// The first matching type branch decides, and the parameter is consulted only for string
        /// and TreeViewItem values.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;
            else if (value is string)
            {
                // Any other parameter, including null, falls through to the plain length test
                // below.
                if (parameter is string)
                {
                    if (parameter.ToString() == "txtDragOrBrowse")
                        return string.IsNullOrEmpty(value as string) ? Visibility.Visible : Visibility.Collapsed;
                    if (parameter.ToString() == "SendCommandTextBox") // Placeholder text shown while the command box is empty
                        return string.IsNullOrEmpty(value as string) ? Visibility.Visible : Visibility.Collapsed;
                }
                // For example, "" gives Collapsed and "abc" gives Visible.
                return ((string)value).Length > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (value is TreeViewItem)
            {
                string sValue = ((TreeViewItem)value).Header.ToString();
                if (parameter != null && parameter is string)
                {
                    // With "PrefixSuffix" the panel shows only on that page, and with
                    // "ConfigOptions" only on the others. Any other parameter collapses.
                    if (sValue.CompareTo(MainWindowRes.ConfigCustomPrefixNSuffix) == 0 && (string)parameter == "PrefixSuffix")
                    {
                        return Visibility.Visible;
                    }
                    else if (sValue.CompareTo(MainWindowRes.ConfigCustomPrefixNSuffix) != 0 && (string)parameter == "ConfigOptions") // The opposite, to not show the config options on the prefix/suffix page
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            else if (value is TextBlock)
            {
                if (((TextBlock)value).Name == "txtDragOrBrowse")
                {
                    return Visibility.Collapsed;
                }
                else
                    return Visibility.Visible;
            } else
            {
                // Unrecognised types default to Visible rather than Collapsed.
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way use works, because a binding that writes back ends here with an
            // exception.
            throw new NotSupportedException();
        }

        #endregion Public Methods
    }
}
