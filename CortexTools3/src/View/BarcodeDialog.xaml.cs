/*
 * Window whose only code-behind behavior is closing from its close button; it also declares the
 * BarcodeSource enum.
 */
using System.Windows;
using System.Windows.Controls;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for BarcodeDialog.xaml
    /// </summary>
    public partial class BarcodeDialog : Window
    {
        public enum BarcodeSource
        {
            DLBarcode,
            ConfigurationStngs,
            DataParsing,
            A271BaseStationQuickConnectCode

        }

        public BarcodeDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No DialogResult is set, so ShowDialog returns false.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
