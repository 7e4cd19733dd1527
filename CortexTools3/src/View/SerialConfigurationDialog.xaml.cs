/*
 * Code-behind for a modal dialog window whose only logic is the OK button, which closes it with a
 * true result.
 */
using System.Windows;
using System.Windows.Controls;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for SerialConfigurationDialog.xaml
    /// </summary>
    public partial class SerialConfigurationDialog : Window
    {
        public SerialConfigurationDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult tells the ShowDialog caller that the dialog was accepted.
            this.DialogResult = true;
            this.Close();
        }
    }
}
