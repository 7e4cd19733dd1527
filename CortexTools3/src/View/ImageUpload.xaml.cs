/*
 * User control with no behavior beyond loading its XAML; the OnApplyTemplate override only calls
 * the base implementation.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;       //for INotifyPropertyChanged
using System.IO.Ports;
using System.Management;
using Ionic.Zip;
using ResourceLibrary;
using Aspen;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for ImageUpload.xaml
    /// </summary>
    public partial class ImageUpload : UserControl
    {

        #region Initialization
        public ImageUpload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls the base implementation and adds nothing more, so template application behaves as
        /// in UserControl.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

        }
        #endregion
    }
}
