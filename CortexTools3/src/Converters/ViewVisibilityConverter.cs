/*
 * Maps a Views value to a Visibility by testing it as bit flags against the Views passed as the
 * parameter. Null gives Collapsed, and any value that is not a Views gives Visible.
 */
using Aspen.Mvvm.ViewModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CortexTools3.Converters
{
  public class ViewVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
        return Visibility.Collapsed;
      Views view = Views.MainPage;
      if (value is Views)
      {
        view = (Views)value;
        // The parameter must be a boxed Views, or this cast throws. With value A|B and parameter
        // B, (A|B)&B equals B, so the result is Visible; with parameter A|C it is Collapsed.
        Views parameterView = (Views)parameter;
        return ((view & parameterView) == parameterView) ? Visibility.Visible : Visibility.Collapsed;
      }
      return Visibility.Visible;
    }

    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
  }
}
