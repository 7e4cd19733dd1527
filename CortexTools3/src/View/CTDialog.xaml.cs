/*
 * Modal confirmation window. OK and Yes set DialogResult to true, and Cancel and No set it to
 * false, so the caller of ShowDialog gets only true or false whichever of the four buttons was
 * used.
 */
using System.Windows;
using System.Windows.Controls;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for CTDialog.xaml
    /// </summary>
    public partial class CTDialog : Window
    {
        public CTDialog()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
