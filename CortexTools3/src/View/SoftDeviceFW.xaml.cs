/*
 * Code-behind for a window that keeps a copy of the text typed into its text box and closes with a
 * true dialog result when the download button is clicked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Newtonsoft.Json;
using System.Net.Http;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using Aspen.Mvvm.ViewModel;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for SoftDeviceFW.xaml
    /// </summary>
    public partial class SoftDeviceFW : Window
    {
        /// <summary>
        /// Holds the latest text-box contents, starting empty so it is not null before any text
        /// change.
        /// </summary>
        private string FileSelected = string.Empty;

        public SoftDeviceFW()
        {
            InitializeComponent();            
        }

        private void DownloadFileName_TextChanged(object sender, RoutedEventArgs e)
        {
            // Copied on each text change so later click handlers read the current text.
            FileSelected = DlgTextBox.Text;
        }

        private void DownloadFile_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
       
        private void DownloadOpen_Click(object sender, RoutedEventArgs e)
        {
            List<string> downloadingFile = new List<string>() { FileSelected };
        }      

    }
}
