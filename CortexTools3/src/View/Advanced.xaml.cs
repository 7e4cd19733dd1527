/*
 * User control that, once its template is applied, has an AdvancedViewModel data context
 * initialize its services.
 */
using Aspen.Mvvm.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for Advanced.xaml
    /// </summary>
    public partial class Advanced : UserControl
    {
        public Advanced()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A null or other data context is skipped silently.
            if (this.DataContext is AdvancedViewModel)
                (this.DataContext as AdvancedViewModel).InitializeServices();
        }


    }
}
