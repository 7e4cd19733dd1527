using System.Windows;
using System.Windows.Controls;

namespace CortexTools3.View.LayerView
{
    /// <summary>
    /// Interaction logic for LayerView.xaml
    /// </summary>
    public partial class LayerView : UserControl
    {
        /// <summary>
        /// Loads the XAML layout, which holds a single label named label1.
        /// </summary>
        public LayerView()
        {
            InitializeComponent();
        }
    }
}
