/*
 * Drives per-format toggles from one bound ImageFormat. Convert reports whether the format equals
 * the integer given as the converter parameter. As a side effect it sets static
 * ImageUploadingViewModel flags, enabling the compression level and showing the JPEG-only items
 * just for JPEG. ConvertBack writes the parameter back when its toggle becomes true.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Aspen.Mvvm.Domain;
using Aspen.Mvvm.ViewModel;

namespace CortexTools3.Converters
{
  public class ImageFormatOutputConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (!(value is ImageFormat))
        return false;
      ImageFormat imageFormat = (ImageFormat)value;
      // The parameter must be the enum's integer value written as text; int.Parse throws on a null
      // or non-numeric parameter.
      int param = int.Parse(parameter.ToString());
      switch (imageFormat)
      {
        case ImageFormat.JPEG:
          ImageUploadingViewModel.ImageCompressionLevelEnabled = true;
          ImageUploadingViewModel.JpegRelatedItems = Visibility.Visible;
          return param == (int)ImageFormat.JPEG;
        case ImageFormat.BMP:
          ImageUploadingViewModel.ImageCompressionLevelEnabled = false;
          ImageUploadingViewModel.JpegRelatedItems = Visibility.Collapsed;
          return param == (int)ImageFormat.BMP;
        case ImageFormat.PNG:
          ImageUploadingViewModel.ImageCompressionLevelEnabled = false;
          ImageUploadingViewModel.JpegRelatedItems = Visibility.Collapsed;
          return param == (int)ImageFormat.PNG;
        default:
          return false;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A false value returns Binding.DoNothing, so unchecking one option leaves the source format
      // unchanged; only the option being checked writes its parameter.
      return ((bool)value) ? parameter : Binding.DoNothing;
    }
  }
}
