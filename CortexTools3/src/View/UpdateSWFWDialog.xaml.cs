/*
 * Code-behind for an update prompt window where Yes closes it with a true result, while Ignore
 * marks this version as ignored and closes it with false.
 */
using System.Windows;
using System.Windows.Controls;
using Aspen.Mvvm.ViewModel;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for UpdateSWFWDialog.xaml
    /// </summary>
    public partial class UpdateSWFWDialog : Window
    {
        public UpdateSWFWDialog()
        {
            InitializeComponent();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// The flag is set on the view model before closing so the caller can tell Ignore apart
        /// from a plain cancel.
        /// </summary>
        private void btnIgnore_Click(object sender, RoutedEventArgs e)
        {
            ((UpdateSWFWDialogVM)DataContext).IgnoreThisVersion = true;
            DialogResult = false;
            Close();
        }
    }
}
