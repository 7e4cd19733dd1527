using System.Windows;
using System.Windows.Controls;
using ResourceLibrary.LocalResources;

using Aspen.Mvvm.ViewModel;
using ResourceLibrary;


namespace CortexTools3.View
{
    /// <summary>
    /// Dialog asking the user to confirm clearing the history.
    /// </summary>
    public partial class ClearHistoryDialog : Window
    {       

        public ClearHistoryDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Occurs when the Clear button is clicked. Confirm and close the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearButton_Click(object sender, RoutedEventArgs e)
        {

            // DialogResult can be set only on a window opened with ShowDialog. Setting it there
            // closes the window and makes ShowDialog return true.
            this.DialogResult = true;

            this.Close();

        }
        /// <summary>
        /// Occurs when the Cancel button is clicked. Close the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset, so ShowDialog returns false.
            this.Close();
        }
    }
}
