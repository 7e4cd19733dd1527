using System.Windows;

namespace CortexTools3.View
{
    /// <summary>
    /// The window that hosts the module's views.
    /// </summary>
    public partial class Shell : Window
    {
        public Shell()
        {
            InitializeComponent();
        }
    }
}
