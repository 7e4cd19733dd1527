/*
 * Implements IDLGService as a Window that shows file pickers, message boxes, wait dialogs and
 * view-model dialogs, each owned by the window passed to the constructor. Message boxes go through
 * CTMessageBox, which maps the standard icon and button choices onto a CTDialog and turns its
 * result into a MessageBoxResult. The two wait dialogs share one field and move to the application
 * dispatcher when called from another thread. ShowDialog chooses the dialog from the exact runtime
 * type of the view model.
 */
using Aspen.Mvvm.Domain;
using Aspen.Mvvm.ViewModel;
using CortexTools3.View;
using Microsoft.Win32;
using ResourceLibrary.LocalResources;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CortexTools3.Services
{
  public class WpfDLGService : Window, IDLGService
  {
    internal bool ClosingDialogAfterTimer { get; set; } = false;
    internal bool IgnoreAndClose { get; set; } = false;
    WaitDialog waitDialog;
    Window WndParent;
    /// <summary>
    /// This is the dispatcher of the thread that constructed the service; the wait-dialog methods
    /// compare against it.
    /// </summary>
    Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
    internal TextBox lblMsgContent = new TextBox();
    internal Visibility chkSearchForUpdate = Visibility.Visible;

    public WpfDLGService(Window owner)
    {
      WndParent = owner;
      this.Title = ResourceLibrary.Brand.Properties.Resources.AppName;
      // The automation id is set on the owner window, not on this service window.
      owner.SetValue(AutomationProperties.AutomationIdProperty, "WpfDLGServiceAutomationID");
    }

    public string ShowSaveFileDialog(string Filter, string Title, bool OverwritePrompt = true)
    {
      var dlgSaveFile = new SaveFileDialog();
      dlgSaveFile.Title = Title;
      dlgSaveFile.Filter = Filter;
      dlgSaveFile.OverwritePrompt = OverwritePrompt;

      // Returns the chosen path, or an empty string when the user cancels.
      if (dlgSaveFile.ShowDialog() == true)
        return dlgSaveFile.FileName;
      else
        return string.Empty;
    }

    public string ShowOpenFileDialog(string Filter, string Title, bool CheckFileExists = true, int FilterIndex = 1, string InitialDirectory = null)
    {
      var dlgOpenFile = new OpenFileDialog();
      dlgOpenFile.Title = Title;
      dlgOpenFile.Filter = Filter;
      dlgOpenFile.FilterIndex = FilterIndex;
      // A null InitialDirectory leaves the dialog's default folder. FilterIndex counts from 1, so
      // the default selects the first filter pair.
      dlgOpenFile.InitialDirectory = InitialDirectory;
      dlgOpenFile.CheckFileExists = CheckFileExists;

      if (dlgOpenFile.ShowDialog() == true)
        return dlgOpenFile.FileName;
      else
        return string.Empty;
    }

    //
    // Summary:
    //     Displays a message box that has a message and that returns a result.
    //
    // Parameters:
    //   message:
    //     A System.String that specifies the text to display.
    //
    //   messageBoxButton:
    //     A value that specifies which button or buttons to display.
    //
    // Returns:
    //     A value that specifies which message box button is clicked by the user.
    public MessageBoxResult Show(string message, MessageBoxButton messageBoxButton = MessageBoxButton.OK)
    {
      // The empty title makes CTMessageBox use the brand window title, and the default Asterisk
      // image shows the information icon.
      return (CTMessageBox(message, "", messageBoxButton));
    }

    public MessageBoxResult Show(string message, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
    {
      return (CTMessageBox(message, "", messageBoxButton, messageBoxImage));
    }

    public MessageBoxResult Show(string message, string wndTitle, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
    {
      return (CTMessageBox(message, wndTitle, messageBoxButton, messageBoxImage));
    }
    /// <summary>
    /// Answers No at once and shows nothing.
    /// </summary>
    public MessageBoxResult SwitchToHIDMsgBox() => MessageBoxResult.No;

    MessageBoxResult CTMessageBox(string msg, string wndTitle, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage = MessageBoxImage.Asterisk)
    {

      if (string.IsNullOrEmpty(wndTitle))
        wndTitle = ResourceLibrary.Brand.Properties.Resources.WindowTitle;

      var dlg = new CTDialog { Owner = WndParent, Title = wndTitle};
      dlg.txBlkMessage.Text = msg;

      // Warning shares Exclamation's value, Error and Stop share Hand's, and Information shares
      // Asterisk's, so those names pick the same icons. None falls to the information icon.
      switch (messageBoxImage)
      {
        case MessageBoxImage.Exclamation:
          dlg.ImageWarning.Visibility = Visibility.Visible;
          break;

        case MessageBoxImage.Hand:
          dlg.ImageError.Visibility = Visibility.Visible;
          break;

        case MessageBoxImage.Question:
          dlg.ImageQuestion.Visibility = Visibility.Visible;
          break;

        case MessageBoxImage.Asterisk:
        default:
          dlg.ImageInformation.Visibility = Visibility.Visible;
          break;
      }

      // YesNo and OKCancel map a true dialog result to Yes or OK and anything else to No or
      // Cancel. YesNoCancel and any other value fall to the OK panel and always return OK.
      switch (messageBoxButton)
      {
        case MessageBoxButton.YesNo:
          dlg.YesNoPanel.Visibility = Visibility.Visible;
          return dlg.ShowDialog() == true ? MessageBoxResult.Yes : MessageBoxResult.No;
        case MessageBoxButton.OKCancel:
          dlg.OkCancelPanel.Visibility = Visibility.Visible;
          return dlg.ShowDialog() == true ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        case MessageBoxButton.OK:
        default:
          dlg.OkPanel.Visibility = Visibility.Visible;
          dlg.ShowDialog();
          return MessageBoxResult.OK;
      }
    }

    public void ShowAbout()
    {
      AboutWindow dlg = new AboutWindow() { Owner = WndParent };
      dlg.ShowDialog();
    }

    /// <summary>
    /// The dispatcher field is the one current when this service was built. A call from another
    /// thread runs on the application dispatcher, where the dialog is built, shown and closed.
    /// </summary>
    public void ShowWaitForFileDialog(bool bShow)
    {
      if (!dispatcher.CheckAccess())
      {
        // Invoke is synchronous, so the caller waits until the dialog has been opened or closed on
        // the UI thread.
        Application.Current.Dispatcher.Invoke(delegate { ShowWaitForFileDialog(bShow); });
        return;
      }
      if (bShow)
      {
        waitDialog = new WaitDialog
        {
          Owner = WndParent,
          Title = WaitDialogRes.FileBrowserDlgTitleUpload,
          LoadingContent = WaitDialogRes.FileBrowserWaitForFileUpload,
        };

        // Show is modeless, so this returns at once and the dialog stays open until a false call
        // closes it.
        waitDialog.Show();
      }
      else
      {
        // A false call with no open dialog does nothing.
        waitDialog?.Close();
        waitDialog = null;
      }
    }

    /// <summary>
    /// This shares the waitDialog field with ShowWaitForFileDialog, so a false call to either
    /// closes whichever wait dialog was opened last. A call from another thread runs on the
    /// application dispatcher.
    /// </summary>
    public void ShowWaitDialog(bool bShow)
    {
      if (!dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(delegate { ShowWaitDialog(bShow); });
        return;
      }
      if (bShow)
      {
        // Same flow as the upload variant, with the general file-browser title and content.
        waitDialog = new WaitDialog
        {
          Owner = WndParent,
          Title = WaitDialogRes.FileBrowserDlgTitle,
          LoadingContent = WaitDialogRes.FileBrowserWaitContent,
        };

        waitDialog.Show();
      }
      else
      {
        waitDialog?.Close();
        waitDialog = null;
      }

    }

    public bool ShowDialog(Object ViewModel, DialogID dialogID)
    {
      // The exact-type comparison means a subclass of any listed view model matches nothing and
      // returns false. A null ViewModel throws at GetType.
      if (ViewModel.GetType() == typeof(ToolMenuViewModel))
      {
        // A ToolMenuViewModel with any other dialog ID leaves the switch and reaches the final
        // return false.
        switch (dialogID)
        {
          case DialogID.ClearHistoryDlg:
            ClearHistoryDialog clearHistoryDialog = new ClearHistoryDialog
            {
              Owner = WndParent,
              DataContext = ViewModel,
            };
            return (bool)clearHistoryDialog.ShowDialog();

          case DialogID.SerialConfigDlg:
            SerialConfigurationDialog serialConfigurationDialog = null;
            // This reads the window's own Dispatcher property, not the dispatcher field. From
            // another thread the dialog is built and shown inside a synchronous Invoke on the
            // application dispatcher, and its bool result is returned.
            if (Dispatcher.CheckAccess())
            {
              serialConfigurationDialog = new SerialConfigurationDialog
              {
                Owner = WndParent,
                DataContext = ViewModel,
              };

              return (bool)serialConfigurationDialog.ShowDialog();
            }
            else
            {
              return Application.Current.Dispatcher.Invoke(delegate
              {
                serialConfigurationDialog = new SerialConfigurationDialog
                {
                  Owner = WndParent,
                  DataContext = ViewModel,
                };

                return (bool)serialConfigurationDialog.ShowDialog();
              });
            }
        }
      }
      else if (ViewModel.GetType() == typeof(LockDeviceDialogViewModel))
      {
        LockDeviceDialog dialog = new LockDeviceDialog
        {
          Owner = WndParent,
          DataContext = ViewModel,
        };
        return (bool)dialog.ShowDialog();
      }
      else if (ViewModel.GetType() == typeof(UnlockDeviceDialogViewModel))
      {
        UnlockDeviceDialog dialog = new UnlockDeviceDialog
        {
          Owner = WndParent,
          DataContext = ViewModel,
        };
        return (bool)dialog.ShowDialog();
      }
      else if (ViewModel.GetType() == typeof(BarcodeImageViewModel))
      {
        BarcodeDialog dialog = new BarcodeDialog
        {
          Owner = WndParent,
          DataContext = ViewModel,
        };
        return (bool)dialog.ShowDialog();
      }
      else if (ViewModel.GetType() == typeof(UpdateSWFWDialogVM))
      {
        UpdateSWFWDialog dialog = new UpdateSWFWDialog
        {
          Owner = WndParent,
          DataContext = ViewModel,
        };
        return (bool)dialog.ShowDialog();
      }
      else if (ViewModel.GetType() == typeof(DownloadViewModel))
      {
        SoftDeviceFW dialog = new SoftDeviceFW
        {
          Owner = WndParent,
          DataContext = ViewModel,
        };
        return (bool)dialog.ShowDialog();
      }
      else if (ViewModel.GetType() == typeof(BaseDFURecovery.DeviceDFUViewModel))
      {
        BaseDFURecovery dialogDFU = new BaseDFURecovery
        {
          Owner = WndParent,
          DataContext = ViewModel,
        };
        return (bool)dialogDFU.ShowDialog();

      }
      // Any view model type not listed above shows no dialog.
      return false;
    }
  }
}
