/*
 * Dialog window whose close button closes it and whose password box copies each change into the
 * PWTextbox text box.
 */
using System.Windows;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for LockDeviceDialog.xaml
    /// </summary>
    public partial class LockDeviceDialog : Window
    {
        public LockDeviceDialog()
        {
            InitializeComponent();
        }

        private void LockDeviceDialogClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Copies the whole password as plain text on each change, so PWTextbox matches the box
            // after every edit.
            PWTextbox.Text = ((System.Windows.Controls.PasswordBox)sender).Password.ToString();
        }
    }
}
