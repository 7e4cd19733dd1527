using System.Windows;

namespace CortexTools3.View
{
    /// <summary>
    /// Shows a message and a running bar while the program works.
    /// </summary>
    public partial class WaitDialog : Window
    {
        public WaitDialog()
        {
            InitializeComponent();
        }

        public string LoadingContent
        {
            get { return LoadingText.Text; }
            set { LoadingText.Text = value; }
        }
    }
}
