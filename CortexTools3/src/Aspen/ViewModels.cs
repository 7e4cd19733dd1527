/*
 * Holds the main window's view models and the static links between them. CodeDeviceViewModel's
 * constructor publishes itself as Current and the dialog service as DLGService, and the other view
 * models read these at call time, so it must be constructed before their commands run. Menu clicks
 * arrive at MainMenuViewModel.ExecuteChangedHandler, which either opens a dialog through
 * DLGService or swaps CurrentViewModel to one of the single instances held by
 * ViewModelDomainLocator. The image pages share the last opened file through the static
 * ImageUploadingViewModel.OpenFileNameString, and device lists come from CodeDeviceFactory's
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Aspen.Mvvm.Domain;
using Aspen.Mvvm.VMDomain;

namespace Aspen.Mvvm.ViewModel
{
    public interface IViewModelNotifier
    {
        IModel Model { get; set; }
        void UpdateModel(IModel model, StringBuilder log);
    }

    public class ModelStateToken
    {
    }

    public enum ActionDescriptor
    {
        Undefined,
    }

    [Flags]
    public enum Views
    {
        /// <summary>
        /// Marked as flags, so page values are meant to be combined bitwise, with MainPage as bit
        /// 1.
        /// </summary>
        MainPage = 1,
    }

    public enum DialogID
    {
        None,
        ClearHistoryDlg,
        SerialConfigDlg,
    }

    public static class EnhancedFocusScope
    {
        /// <summary>
        /// Gives keyboard focus back to the element that has logical focus in the scope.
        /// </summary>
        public static void SetFocusOnActiveElementInScope(DependencyObject scope)
        {
            // Reads the scope's logical focus, which WPF keeps per focus scope even when keyboard
            // focus is elsewhere.
            IInputElement focused = FocusManager.GetFocusedElement(scope);
            // When the scope has no focused element, keyboard focus is left where it is.
            if (focused != null)
            {
                Keyboard.Focus(focused);
            }
        }
    }

    public class MainWindowViewModel : NotifyPropertyChanged, IViewModelNotifier
    {
        private IModel model;

        public MainWindowViewModel()
        {
        }

        public MainWindowViewModel(ModelStateToken token, IDialogService dialogService, IInputElement shell, BackgroundWorker worker)
        {
        }

        public IModel Model
        {
            get { return model; }
            set
            {
                model = value;
                OnPropertyChanged("Model");
            }
        }

        public void UpdateModel(IModel model, StringBuilder log)
        {
            Model = model;
            // If model is null or its SubContext is not a CodeDevice, the line reads "Model
            // updated: " with no name. The log itself must not be null.
            log.AppendLine("Model updated: " + (model?.SubContext as CodeDevice)?.DeviceName);
        }
    }

    /// <summary>
    /// The main window's view model: the readers, the current page and the dialog services.
    /// </summary>
    public class CodeDeviceViewModel : NotifyPropertyChanged
    {
        private object currentViewModel;

        /// <summary>
        /// Each constructor overwrites this value, so the most recently built instance is the one
        /// that menus and pages reach.
        /// </summary>
        internal static CodeDeviceViewModel Current { get; private set; }
        internal static IDLGService DLGService { get; private set; }

        /// <summary>
        /// This single instance is shared by the reader page, the DownloadFirmwareMenu dialog and
        /// ViewModelDomainLocator.DefaultViewModel, so their state is shared as well.
        /// </summary>
        public static DownloadViewModel DownloadViewModel { get; } = new DownloadViewModel();
        public static MainMenuViewModel MainMenuViewModel => ViewModelDomainLocator.MainMenuViewModel;

        public CodeDeviceViewModel(IDialogService dialogService, IDLGService dlgService)
        {
            // These two statics are set first so that other view models can already reach the
            // service and this instance.
            DLGService = dlgService;
            Current = this;
            // The factory's collection is cleared and refilled from the driver before it is copied
            // into CodeDeviceList. Otherwise the list would show whatever the factory held before.
            CodeDeviceFactory.LoadDevices();
            LoadDeviceList();
            foreach (string port in new HardwareDetector().UpdateComPorts())
            {
                CodeDeviceCommInterfaceList.Add(port);
            }
            // The backing field is set directly, so no PropertyChanged is raised for the starting
            // page.
            currentViewModel = DownloadViewModel;
        }

        public ObservableCollection<CodeDevice> CodeDeviceList { get; } = new ObservableCollection<CodeDevice>();
        public ObservableCollection<string> CodeDeviceCommInterfaceList { get; } = new ObservableCollection<string>();
        /// <summary>
        /// Returns the first device whose IsSelected is true, or null when none is selected.
        /// </summary>
        public CodeDevice CurrentDevice => DownloadViewModel.CurrentDevice;

        public object CurrentViewModel
        {
            get { return currentViewModel; }
            set
            {
                currentViewModel = value;
                OnPropertyChanged("CurrentViewModel");
            }
        }

        /// <summary>
        /// Shows every device the factory now holds.
        /// </summary>
        public static void SetMultiReaderMode()
        {
            // This only copies the factory's current collection and does not query the driver
            // again. Nothing happens if no instance has been constructed yet.
            Current?.LoadDeviceList();
        }

        private void LoadDeviceList()
        {
            // Clearing first keeps the list from doubling on repeat calls. Devices then appear in
            // the dictionary's enumeration order.
            CodeDeviceList.Clear();
            foreach (CodeDevice device in CodeDeviceFactory.GetDeviceCollection.Values)
            {
                CodeDeviceList.Add(device);
            }
        }
    }

    public class MainMenuViewModel : NotifyPropertyChanged
    {
        private bool enableVcomModemMenu;

        /// <summary>
        /// Registered once per type under the name "Click", bubbling, with MainMenuViewModel as the
        /// owner.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainMenuViewModel));

        public static bool AutomaticallySearchForFirmware { get; private set; }
        public static bool BackgroundDownloadFirmware { get; private set; }

        /// <summary>
        /// The command parameter is unboxed to bool, so a null parameter throws
        /// NullReferenceException and a non-bool parameter throws InvalidCastException.
        /// </summary>
        public static ICommand OptionsAutomaticallySearchForFirmware { get; } = new RelayCommand(isChecked => AutomaticallySearchForFirmware = (bool)isChecked);
        public static ICommand OptionsBGDownloadCTFW { get; } = new RelayCommand(isChecked => BackgroundDownloadFirmware = (bool)isChecked);

        public bool EnableVcomModemMenu
        {
            get { return enableVcomModemMenu; }
            set
            {
                enableVcomModemMenu = value;
                OnPropertyChanged("EnableVcomModemMenu");
            }
        }

        /// <summary>
        /// Gives the COM port menu a "VCOM model" entry for each device the factory holds.
        /// </summary>
        public static void HandleAddingDataContextMenuItems(object sender, ref RoutedEventArgs e)
        {
            MenuItem comPortMenu = sender as MenuItem;
            // Any sender other than the menu item named "ComPortMenu" is ignored.
            if (comPortMenu == null || comPortMenu.Name != "ComPortMenu")
                return;
            foreach (CodeDevice device in CodeDeviceFactory.GetDeviceCollection.Values)
            {
                string header = "VCOM " + device.ModelName;
                // Repeated calls add no duplicates: string.Equals(object) matches only an existing
                // Header that is a string with the same text. Two devices of model "X" therefore
                // share one "VCOM X" item. Items are never removed here when a device disappears.
                if (!comPortMenu.Items.OfType<MenuItem>().Any(item => header.Equals(item.Header)))
                    comPortMenu.Items.Add(new MenuItem { Header = header });
            }
        }

        /// <summary>
        /// Opens the dialog or page that the clicked menu item names.
        /// </summary>
        public void ExecuteChangedHandler(object sender, RoutedEventArgs e)
        {
            // This is null until a CodeDeviceViewModel has been constructed. The page cases below
            // instead need CodeDeviceViewModel.Current.
            IDLGService dlgService = CodeDeviceViewModel.DLGService;
            // A sender that is not a MenuItem gives a null name, which matches no case, so nothing
            // happens.
            switch ((sender as MenuItem)?.Name)
            {
                case "HelpAboutMenu":
                    dlgService.ShowAbout();
                    break;
                case "ClearHistoryMenu":
                    // Each dialog case builds a fresh view model and ignores ShowDialog's result.
                    // Only DownloadFirmwareMenu reuses the shared DownloadViewModel, so its state
                    // carries over between openings.
                    dlgService.ShowDialog(new ToolMenuViewModel(), DialogID.ClearHistoryDlg);
                    break;
                case "SerialConfigMenu":
                    dlgService.ShowDialog(new ToolMenuViewModel(), DialogID.SerialConfigDlg);
                    break;
                case "LockDeviceMenu":
                    dlgService.ShowDialog(new LockDeviceDialogViewModel(), DialogID.None);
                    break;
                case "UnlockDeviceMenu":
                    dlgService.ShowDialog(new UnlockDeviceDialogViewModel(), DialogID.None);
                    break;
                case "BarcodeMenu":
                    dlgService.ShowDialog(new BarcodeImageViewModel(), DialogID.None);
                    break;
                case "UpdateSWFWMenu":
                    dlgService.ShowDialog(new UpdateSWFWDialogVM(), DialogID.None);
                    break;
                case "DownloadFirmwareMenu":
                    dlgService.ShowDialog(CodeDeviceViewModel.DownloadViewModel, DialogID.None);
                    break;
                case "BaseStationRecoveryMenu":
                    dlgService.ShowDialog(new CortexTools3.View.BaseDFURecovery.DeviceDFUViewModel(), DialogID.None);
                    break;
                case "ReaderPageMenu":
                    // Assigning CurrentViewModel raises PropertyChanged, which is what lets the
                    // bound view switch pages.
                    CodeDeviceViewModel.Current.CurrentViewModel = CodeDeviceViewModel.DownloadViewModel;
                    break;
                case "FileBrowserPageMenu":
                    CodeDeviceViewModel.Current.CurrentViewModel = ViewModelDomainLocator.FileBrowserViewModel;
                    break;
                case "ImageUploadPageMenu":
                    CodeDeviceViewModel.Current.CurrentViewModel = ViewModelDomainLocator.ImageUploadViewModel;
                    break;
                case "ImagePageMenu":
                    CodeDeviceViewModel.Current.CurrentViewModel = ViewModelDomainLocator.ImageViewModel;
                    break;
                case "AdvancedPageMenu":
                    CodeDeviceViewModel.Current.CurrentViewModel = ViewModelDomainLocator.AdvancedViewModel;
                    break;
            }
        }
    }

    public class ImageViewModel : NotifyPropertyChanged
    {
        private bool fileUploadOpenIsEnabled;
        private string uploadedTemporalImageFileNameText = string.Empty;

        public ImageViewModel()
        {
            OpenFileBrowserCommand = new RelayCommand(OpenFileBrowser);
        }

        public ICommand OpenFileBrowserCommand { get; }

        public bool FileUploadOpenIsEnabled
        {
            get { return fileUploadOpenIsEnabled; }
            set
            {
                fileUploadOpenIsEnabled = value;
                OnPropertyChanged("FileUploadOpenIsEnabled");
            }
        }

        public string UploadedTemporalImageFileNameText
        {
            get { return uploadedTemporalImageFileNameText; }
            set
            {
                uploadedTemporalImageFileNameText = value;
                OnPropertyChanged("UploadedTemporalImageFileNameText");
            }
        }

        private void OpenFileBrowser()
        {
            // When DLGService is null, the null-conditional call yields null, and neither file
            // name is changed.
            string fileName = CodeDeviceViewModel.DLGService?.ShowOpenFileDialog("Images|*.bmp;*.pgm;*.jpg;*.png", "Open Image");
            if (!string.IsNullOrEmpty(fileName))
            {
                UploadedTemporalImageFileNameText = fileName;
                // Sets the static that ImageUploadingViewModel.SaveImage copies from, so a file
                // opened on this page can be saved from the upload page.
                ImageUploadingViewModel.OpenFileNameString = fileName;
            }
            // Runs whether a file was chosen or the dialog was cancelled.
            FileUploadOpenIsEnabled = false;
        }
    }

    public class ImageUploadingViewModel : NotifyPropertyChanged
    {
        private bool fileUploadOpenIsEnabled;

        public ImageUploadingViewModel()
        {
            SaveImageCommand = new RelayCommand(SaveImage);
        }

        public ICommand SaveImageCommand { get; }

        public static bool ImageCompressionLevelEnabled { get; set; }
        public static Visibility JpegRelatedItems { get; set; } = Visibility.Collapsed;
        public static string OpenFileNameString { get; set; } = string.Empty;

        public bool ImageBMPIsChecked { get; set; }
        public bool ImagePGMIsChecked { get; set; }
        public bool ImageJPGIsChecked { get; set; }

        public bool FileUploadOpenIsEnabled
        {
            get { return fileUploadOpenIsEnabled; }
            set
            {
                fileUploadOpenIsEnabled = value;
                OnPropertyChanged("FileUploadOpenIsEnabled");
            }
        }

        /// <summary>
        /// The main window's view model while it shows this page, else null.
        /// </summary>
        public CodeDeviceViewModel GetCurrentCodeDeviceViewModel()
        {
            // The comparison on object is by reference, so only this exact instance counts as
            // being shown.
            return CodeDeviceViewModel.Current?.CurrentViewModel == this ? CodeDeviceViewModel.Current : null;
        }

        /// <summary>
        /// Makes sure the folder that uploaded images go to exists.
        /// </summary>
        public void CheckForImageFolders()
        {
            // Directory.CreateDirectory also creates missing parent folders and does nothing if
            // the folder already exists. The folder is "CortexTools3" under the roaming
            // application data path.
            Directory.CreateDirectory(ImageFolder);
        }

        /// <summary>
        /// Saves a copy of the image opened last under a name the user picks.
        /// </summary>
        private void SaveImage()
        {
            IDLGService dlgService = CodeDeviceViewModel.DLGService;
            // File.Exists is false for the initial empty string, so the warning shows until a file
            // has been opened.
            if (!File.Exists(OpenFileNameString))
            {
                dlgService.Show("Open or drop an image first.", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            string fileName = dlgService.ShowSaveFileDialog("Images|*.bmp;*.pgm;*.jpg;*.png", "Save Image");
            if (!string.IsNullOrEmpty(fileName))
                File.Copy(OpenFileNameString, fileName, true);
        }

        private static string ImageFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CortexTools3");
    }

    public class AdvancedViewModel : NotifyPropertyChanged
    {
        public IDLGService DLGService { get; private set; }

        public void InitializeServices()
        {
            // Copies the static service at the time of the call. It is null if called before any
            // CodeDeviceViewModel exists, and later replacements are not seen.
            DLGService = CodeDeviceViewModel.DLGService;
        }
    }

    public class DownloadViewModel : NotifyPropertyChanged
    {
        private int multiSelectedDeviceCount;
        private string fdDownloadFileNameText = string.Empty;

        /// <summary>
        /// The device selected in the main window's list.
        /// </summary>
        public CodeDevice CurrentDevice => CodeDeviceFactory.GetDeviceCollection.Values.FirstOrDefault(device => device.IsSelected);

        public int MultiSelectedDeviceCount
        {
            get { return multiSelectedDeviceCount; }
            set
            {
                multiSelectedDeviceCount = value;
                OnPropertyChanged("MultiSelectedDeviceCount");
            }
        }

        public string FD_DownloadFileNameText
        {
            get { return fdDownloadFileNameText; }
            set
            {
                fdDownloadFileNameText = value;
                OnPropertyChanged("FD_DownloadFileNameText");
            }
        }
    }

    public class FileBrowserTabViewModel : NotifyPropertyChanged
    {
        public FileBrowserTabViewModel()
        {
            RefreshFilesCommand = new RelayCommand(RefreshFiles);
        }

        public ObservableCollection<UploadFileListItem> UploadFiles { get; } = new ObservableCollection<UploadFileListItem>();
        public List<UploadFileListItem> ListOfSelectedItems { get; set; } = new List<UploadFileListItem>();
        public ICommand RefreshFilesCommand { get; }

        /// <summary>
        /// Lists the files in the upload folder, with the wait dialog up meanwhile.
        /// </summary>
        private void RefreshFiles()
        {
            IDLGService dlgService = CodeDeviceViewModel.DLGService;
            // The wait dialog is shown before the listing starts and hidden after it finishes.
            dlgService.ShowWaitDialog(true);
            UploadFiles.Clear();
            // Lists only top-level files of the configured folder, in the order Directory.GetFiles
            // returns them, replacing the previous list.
            foreach (string file in Directory.GetFiles(CortexTools3.Settings.CurrentSettings.Settings.UploadFileDirectory))
                UploadFiles.Add(new UploadFileListItem(file));
            dlgService.ShowWaitDialog(false);
        }

        /// <summary>
        /// The main window's view model while it shows this page, else null.
        /// </summary>
        public CodeDeviceViewModel GetCurrentCodeDeviceViewModel()
        {
            return CodeDeviceViewModel.Current?.CurrentViewModel == this ? CodeDeviceViewModel.Current : null;
        }
    }

    public class UploadFileListItem
    {
        public UploadFileListItem(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public override string ToString() => Path.GetFileName(FilePath);
    }

    public class UpdateSWFWDialogVM
    {
        public bool IgnoreThisVersion { get; set; }
    }

    public class ToolMenuViewModel
    {
    }

    public class LockDeviceDialogViewModel
    {
    }

    public class UnlockDeviceDialogViewModel
    {
    }

    public class BarcodeImageViewModel
    {
    }
}

namespace Aspen.Mvvm.VMDomain
{
    using Aspen.Mvvm.ViewModel;

    /// <summary>
    /// Hands out one instance of each view model.
    /// </summary>
    public static class ViewModelDomainLocator
    {
        /// <summary>
        /// Static initializers create each view model once, on first use of this class, so every
        /// page switch reuses the same instance and its state.
        /// </summary>
        public static MainMenuViewModel MainMenuViewModel { get; } = new MainMenuViewModel();
        public static ImageViewModel ImageViewModel { get; } = new ImageViewModel();
        public static ImageUploadingViewModel ImageUploadViewModel { get; } = new ImageUploadingViewModel();
        public static FileBrowserTabViewModel FileBrowserViewModel { get; } = new FileBrowserTabViewModel();
        public static AdvancedViewModel AdvancedViewModel { get; } = new AdvancedViewModel();
        /// <summary>
        /// Not a separate instance: this returns CodeDeviceViewModel's shared DownloadViewModel.
        /// </summary>
        public static DownloadViewModel DefaultViewModel => CodeDeviceViewModel.DownloadViewModel;
    }
}

namespace Aspen.Extensions
{
    using System.Linq.Expressions;

    public static class TypeExtensions<T>
    {
        /// <summary>
        /// The name of the member the expression reads, e.g. "Length" for s => s.Length.
        /// </summary>
        public static string GetProperty<TProperty>(Expression<Func<T, TProperty>> expression)
        {
            // When TProperty is object, a value-type member such as s.Length is wrapped in a
            // Convert node, which is a UnaryExpression whose Operand is the member access.
            // Otherwise the body is expected to be the member access itself.
            var member = (expression.Body as UnaryExpression)?.Operand as MemberExpression ?? expression.Body as MemberExpression;
            // A body that is neither form, such as a method call, leaves member null and throws
            // NullReferenceException here.
            return member.Member.Name;
        }
    }
}
