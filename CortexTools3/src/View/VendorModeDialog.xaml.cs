/*
 * A dialog window showing a fixed message composed from resource strings, recording whether its OK
 * handler ran. As an IDialogService, Show puts a caller's message before that text and shows the
 * window modelessly; Owner there uses a private field, not Window.Owner.
 */
using System.Windows;
using System.Windows.Controls;
using Aspen.Mvvm.Domain;
using ResourceLibrary.LocalResources;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for VendorModeDialog.xaml
    /// </summary>
    public partial class VendorModeDialog : Window, IDialogService
    {
        Window IDialogService.Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        private bool switchToHID = false;
        private Window owner = new Window();
        private static string dialogMessageSwitchFromBase = ResourceLibrary.LocalResources.MainWindowRes.YouHave + " " + ResourceLibrary.LocalResources.MainWindowRes.CodeUsbKeyboardReader + " " + ResourceLibrary.LocalResources.MainWindowRes.AttachedKeyboardMode + "\r\n" + ResourceLibrary.LocalResources.MainWindowRes.ReaderConnectConfirmMsg;

        public VendorModeDialog()
        {
            // Read before InitializeComponent but assigned after it, because MessageTextBlock
            // exists only once the XAML is loaded.
            string message = GetMessageStringToSwitch();

            InitializeComponent();
            MessageTextBlock.Text = message;
        }
        public VendorModeDialog(Window dlgOwner) : this()
        {
            owner = dlgOwner;
        }

        public bool IsSwitchedToHID()
        {
            return switchToHID;
        }
        private void UnlockDeviceDialog_OkClose(object sender, RoutedEventArgs e)
        {
            // Only sets the flag read by IsSwitchedToHID; this handler does not close the window.
            switchToHID = true;
        }
        private void UnlockDeviceDialog_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private static string GetMessageStringToSwitch()
        {            
            return dialogMessageSwitchFromBase;
        }

        void IDialogService.Show(string message)
        {
            // For example, message "Hi" yields "Hi", a line break, ".", then the fixed text.
            MessageTextBlock.Text = message + "\r\n." + GetMessageStringToSwitch();
            this.Show();
        }

        public void AssignDLGService(IDLGService dLGService)
        {
        }
    }
}
