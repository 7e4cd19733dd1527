using System.Windows;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for UnlockDeviceDialog.xaml
    /// </summary>
    public partial class UnlockDeviceDialog : Window
    {
        public UnlockDeviceDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog with a true result; Cancel (IsCancel) closes it with false.
        /// </summary>
        private void UnlockDeviceDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
