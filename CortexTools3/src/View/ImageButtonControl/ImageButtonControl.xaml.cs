/*
 * A Button subclass with a text caption and an image source held as dependency properties, so
 * templates and bindings can supply both.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CortexTools3.View.ImageButtonControl
{
    public class ImageButtonControl : Button
    {
        /// <summary>
        /// Registered under the name ButtonContent to match the wrapper below; with no metadata it
        /// starts out null.
        /// </summary>
        public static readonly DependencyProperty ImageButtonContentProperty = DependencyProperty.Register(
         "ButtonContent", typeof(string), typeof(ImageButtonControl));

        public string ButtonContent
        {
            get { return (string)GetValue(ImageButtonContentProperty); }
            set { SetValue(ImageButtonContentProperty, value); }
        }

        public ImageButtonControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered as ButtonImageSource, also null until set.
        /// </summary>
        public static readonly DependencyProperty ImageButtonSourceProperty = DependencyProperty.Register(
      "ButtonImageSource", typeof(ImageSource), typeof(ImageButtonControl));

        public ImageSource ButtonImageSource
        {
            get { return (ImageSource)GetValue(ImageButtonSourceProperty); }
            set { SetValue(ImageButtonSourceProperty, value); }
        }

        private void InitializeComponent()
        {
        }
    }
}
