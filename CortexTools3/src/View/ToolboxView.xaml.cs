/*
 * Code-behind for a user control with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for ToolboxView.xaml
    /// </summary>
    public partial class ToolboxView : UserControl
    {
        public ToolboxView()
        {
            InitializeComponent();
        }
    }
}
