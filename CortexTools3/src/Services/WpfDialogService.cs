/*
 * Shows a message box titled with the brand's window title, owned by Owner when one is set and
 * unowned otherwise; Owner may come from the constructor or be set later.
 */
using System.Windows;
using Aspen.Mvvm.Domain;

namespace CortexTools3.Services
{
    /// <summary>
    /// Shows plain messages over its owner window.
    /// </summary>
    public class WpfDialogService : IDialogService
    {
        public WpfDialogService()
        {
        }

        public WpfDialogService(Window owner)
        {
            Owner = owner;
        }

        public Window Owner { get; set; }

        public void Show(string message)
        {
            if (Owner == null)
                MessageBox.Show(message, ResourceLibrary.Brand.Properties.Resources.WindowTitle);
            else
                MessageBox.Show(Owner, message, ResourceLibrary.Brand.Properties.Resources.WindowTitle);
        }
    }
}
