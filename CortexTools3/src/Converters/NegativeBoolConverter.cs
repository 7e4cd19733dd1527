/*
 * Inverts a bound boolean for one-way bindings; null and non-bool values give false instead of
 * throwing, and ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CortexTools3.Converters
{
  public class NegativeBoolConverter : IValueConverter
  {

    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null )
        return false;
      else if (value is bool)
      {
        return !(bool)value;
      }
      return false;
    }

    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException(); 
  }
}
