/*
 * Code-behind for the image upload control: when the template is applied it asks an
 * ImageUploadingViewModel data context to check for image folders. Each format radio button
 * handler copies its checked state into a private flag and into the matching view model property.
 * The three read-only properties expose those flags, so they reflect only what the handlers last
 * recorded.
 */
using Aspen.Mvvm.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for ImageUploadView.xaml
    /// </summary>
    public partial class ImageUploadView : UserControl
    {
        public ImageUploadView()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The type test skips the folder check when the data context is null or of any other
            // type.
            if (DataContext is ImageUploadingViewModel)
            {
                (DataContext as ImageUploadingViewModel).CheckForImageFolders();
            }
        }

        private void ImageBMP_Checked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked both come here, so IsChecked tells whether this format is
            // now selected.
            imageBMPChecked = DataContext is ImageUploadingViewModel && (sender as RadioButton).IsChecked.Value;
            (DataContext as ImageUploadingViewModel).ImageBMPIsChecked = imageBMPChecked;
        }

        private void ImagePGM_Checked(object sender, RoutedEventArgs e)
        {
            imagePGMChecked = DataContext is ImageUploadingViewModel && (sender as RadioButton).IsChecked.Value;
            (DataContext as ImageUploadingViewModel).ImagePGMIsChecked = imagePGMChecked;
        }

        private void ImageJpeg_Checked(object sender, RoutedEventArgs e)
        {
            imageJPEGChecked = DataContext is ImageUploadingViewModel && (sender as RadioButton).IsChecked.Value;
            (DataContext as ImageUploadingViewModel).ImageJPGIsChecked = imageJPEGChecked;
        }

        /// <summary>
        /// These flags start false and change only in the handlers, so nothing reports as selected
        /// until a button raises Checked.
        /// </summary>
        bool imageBMPChecked = false;
        bool imageJPEGChecked = false;
        bool imagePGMChecked = false;

        public bool ImageBMPSelected { get { return imageBMPChecked; } }
        public bool ImageJPEGSelected { get { return imageJPEGChecked; } }
        public bool ImagePGMSelected { get { return imagePGMChecked; } }
    }
}
