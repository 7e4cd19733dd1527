/*
 * Turns a bound count into a boolean, true for any nonzero count and false when the source is
 * null.
 */
using Aspen.Mvvm.ViewModel;
using System;
using System.Globalization;
using System.Windows.Data;

namespace CortexTools3.Converters
{
  public class CountToEnableConverter : IValueConverter
  {
    /// <summary>
    /// The unboxing cast requires a boxed int; any other boxed type, such as a long or a string,
    /// throws InvalidCastException.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null ? false : (int) value != 0;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
  }
}
