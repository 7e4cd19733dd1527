/*
 * Hosts the application's main window: its constructor fixes the thread culture, builds a
 * CodeDeviceViewModel as DataContext and may hook WndProc onto the active window's HwndSource.
 * Menu clicks route through CheckForUIControlClicked into option commands or, for the COM port
 * menu, into rebuilding the shared device collection around a VCOM device. Custom minimize,
 * maximize and restore commands store their args in lastExecutedRoutedEventArgs and set
 * trueMinimize before changing state, so the StateChanged handler can tell a commanded minimize
 * from any other and update the border, the buttons and lastWindowState. Closing is refused while
 * WaitForExistingFWU is set; otherwise the hook is removed, cached image files may be deleted, and
 * the process exits unless the app is restarting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using Aspen.Extensions;
using Aspen.Mvvm.Domain;
using Aspen.Mvvm.ViewModel;
using Aspen.Mvvm.VMDomain;
using CortexTools3.Services;
using CortexTools3.Settings;
using ResourceLibrary;
using PlacementMode = System.Windows.Controls.Primitives.PlacementMode;
using CodeDevice = Aspen.Mvvm.Domain.CodeDevice;
using WindowState = System.Windows.WindowState;

namespace CortexTools3
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZEBOX = 0x00020000;
        private const int SC_CLOSE = 0xF060;
        /// <summary>
        /// WndProc watches for WM_SYSCOMMAND carrying SC_CLOSE in wParam, the system close request
        /// sent by the title-bar close button and Alt+F4.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;

        /// <summary>
        /// Registered message id, 0 until WndProc registers it on the next message; WndProc sets it
        /// back to 0 after answering, so the id is registered again on the message after that.
        /// </summary>
        public uint queryCancelAutoPlay;

        public uint queryExitWindow;
        /// <summary>
        /// Caches the property name extracted from each expression, keyed by the expression object,
        /// so TypeExtensions only parses a given expression instance once.
        /// </summary>
        private readonly IDictionary<object, string> expressionDictionary = new Dictionary<object, string>();
        private static readonly string locationLanguage = ResourceLibrary.Brand.Properties.Resources.BaseRegistryPath;
        /// <summary>
        /// Starts at the brand default and is replaced by the constructor with the result of
        /// Utility.SetCurrentLanguage.
        /// </summary>
        private static string languageShortAccronym = ResourceLibrary.Brand.Properties.Resources.DefaultLanguageDescriptor;

        /// <summary>
        /// HwndSource of whichever window was active when the constructor ran; WndProc is hooked
        /// onto it rather than onto this window.
        /// </summary>
        private HwndSource src;

        /// <summary>
        /// Static, so a second MainWindow reuses the settings object created by the first
        /// GetCurrentSettings call.
        /// </summary>
        private static CurrentSettings _settings;
        /// <summary>
        /// True after the Minimize command and false after Maximize or Restore;
        /// SetWindowStateMinizedWhenCommanded uses it to tell a commanded minimize from one started
        /// elsewhere.
        /// </summary>
        private bool trueMinimize = false;
        private static readonly bool _stopProcessingUpgrade;
        /// <summary>
        /// Written by the Executed handlers and cleared by CanExecute; the StateChanged handler and
        /// PerformSystemWindowChangeWhenCommanded read the command name from it.
        /// </summary>
        private ExecutedRoutedEventArgs lastExecutedRoutedEventArgs;
        /// <summary>
        /// The state recorded before a minimize, which HandleDiffWindowStatesWhenMinimized switches
        /// on.
        /// </summary>
        private WindowState lastWindowState;
        /// <summary>
        /// Both counters start at 1, so the first increment gives 2, an even count, and the first
        /// uncommanded minimize toggles the window.
        /// </summary>
        private int counterMaximizedWhenMinimized = 1;
        private int counterRestoredWhenMinimized = 1;
        private IntPtr _windowHandle;
        /// <summary>
        /// Backing field of WaitForExistingFWU; static, so the flag holds for every instance and
        /// every close path.
        /// </summary>
        private static bool _stopExiting = false;
        private static bool _singleReaderSelected = true;
        /// <summary>
        /// While true, CreateVcomDeviceFromMenuItem returns false even when both devices were
        /// found.
        /// </summary>
        private static bool _checkDeviceIsVCOM;
        private static ActionDescriptor _currentAction = ActionDescriptor.Undefined;

        #region Startup

        /// <summary>
        /// Rebuilds the culture from its own name and also sets the process-wide defaults, so
        /// threads created later start with the same culture and UI culture instead of the system
        /// default.
        /// </summary>
        static MainWindow()
        {
            var currentCultureName = Thread.CurrentThread.CurrentCulture.Name;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(currentCultureName);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(currentCultureName);
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(currentCultureName);
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(currentCultureName);
        }

        /// <summary>
        /// The order matters: the active-window hook is taken before this window has a handle, and
        /// LanguageShortAccronym is set while PropertyChanged has no subscribers, so it goes
        /// through SetProperty, whose OnPropertyChanged attaches MainWindowPropertyChanged; a null
        /// language that differs from the current one makes SetProperty throw
        /// MissingFieldException.
        /// </summary>
        public MainWindow()
        {
            GetCurrentActiveWindow();
            LanguageShortAccronym = Utility.SetCurrentLanguage();

            InitializeComponent();
            StateChanged += MainWindowStateChangeRaised;
            PropertyChanged += MainWindowPropertyChanged;
            GetCurrentLanguageTwoLetterCaps();
            // DataContext is assigned before PerformStartupSetup, which only builds its fallback
            // view model when DataContext is null.
            DataContext = new CodeDeviceViewModel(new WpfDialogService(), new WpfDLGService(this));
            PerformStartupSetup();
            GetCurrentSettings();
            // SourceInitialized fires once the native handle exists, after construction, when
            // _windowHandle can be read.
            SourceInitialized += MainWindow_SourceInitialized;
        }

        #endregion

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        private static extern int SetWindowPos(IntPtr hwnd, int hwndInsertAfter, int x, int y, int cx, int cy,
            int uFlags);

        /// <summary>
        /// While true, closing is cancelled, whether it comes from the Closing event, the close
        /// command or the system close.
        /// </summary>
        public static bool WaitForExistingFWU
        {
            get => _stopExiting;
            set
            {
                // Setting the current value returns early; neither branch raises a change
                // notification.
                if (value == _stopExiting) return;
                _stopExiting = value;
            }
        }

        /// <summary>
        /// Empty handler that OnPropertyChanged attaches when nothing else subscribes, so the event
        /// always has a target.
        /// </summary>
        internal static void MainWindowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// e is passed by ref so the view model can replace the args instance that
        /// MainMenuViewModel_AddMenuItems keeps using.
        /// </summary>
        internal static void CreateNewEventDataContext(object sender, ref RoutedEventArgs e)
        {
            MainMenuViewModel.HandleAddingDataContextMenuItems(sender, ref e);
        }

        /// <summary>
        ///     Determines if menuItem is safe to register.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="resultName">Name of the result.</param>
        /// <param name="menuItem">The menu item.</param>
        /// <returns><c>true</c> if [is safe to register] [the specified name]; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <remarks>
        ///     <para><paramref name="menuItem"/> must not be <c>null</c></para>
        /// </remarks>
        private static bool MenuItemIsSafeToRegister(string name, string resultName, MenuItem menuItem)
        {
            // A null name becomes empty so the string comparisons below cannot throw; the null
            // check on menuItem comes only after this.
            name = string.IsNullOrEmpty(name) ? string.Empty : name;
            if (menuItem == null) throw new ArgumentNullException();
            // The two option items forward their check state to the matching view-model command as
            // a side effect; neither makes the method return true.
            if (name == "OptionsAutoChkCTFWUpdate")
                ExecuteCommandItemBeingChecked(menuItem.IsChecked,
                    MainMenuViewModel.OptionsAutomaticallySearchForFirmware);
            else if (name == "OptionsBGDownloadCTFW")
                ExecuteCommandItemBeingChecked(menuItem.IsChecked, MainMenuViewModel.OptionsBGDownloadCTFW);
            // Only the item named "ComPortMenu" counts as registered, which is what lets
            // GetRegisteredMenuItemInformation go on to the COM port handling.
            if (name.Equals("ComPortMenu")) return true;
            return false;
        }

        private static void ExecuteCommandItemBeingChecked(bool itemIsChecked, ICommand actionToExecute)
        {
            // The command receives the check state as a boxed bool: true when checked, false when
            // not.
            if (itemIsChecked)
                actionToExecute.Execute(true);
            else
                actionToExecute.Execute(false);
        }

        /// <summary>
        ///     Fires when a MenuItem is clicked From 'sender' and 'e'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="senderMenuItem"></param>
        /// <param name="e"></param>
        /// <returns>
        ///     The name of the item and its header separated by " : ". Example:
        ///     "OptionsAutoChkCTFWUpdate : Automatically Check for Firmware Updates"
        /// </returns>
        private static string GetRegisteredMenuItemInformation(object sender, MenuItem senderMenuItem, RoutedEventArgs e)
        {
            // The name comes from senderMenuItem while the registration check uses sender;
            // CheckForUIControlClicked passes the same object as both.
            var resultName = senderMenuItem.Name;
            var returnValue = $"{resultName} : {senderMenuItem.Header}";
            if (sender is MenuItem && MenuItemIsSafeToRegister(resultName, returnValue, sender as MenuItem))
                CreatingComPortMenuItems(sender, e);
            return returnValue;
        }

        private static void CreatingComPortMenuItems(object sender, RoutedEventArgs e)
        {
            // Both Source and OriginalSource must be set before the VCOM handling is tried.
            if (e.Source != null && e.OriginalSource != null) CreateVcomDeviceFromMenuItem(sender, e);
        }

        /// <summary>
        ///     Create the VCOM device from menu item.
        /// </summary>
        /// <param name="sender">As MenuItem</param>
        /// <param name="e">Context Property</param>
        /// <returns>True if a saved device and a VCOM device were found and handled</returns>
        private static bool CreateVcomDeviceFromMenuItem(object sender, RoutedEventArgs e)
        {
            // sender is the COM Ports menu and e.Source the submenu item actually clicked; the
            // submenu is kept open so the item list stays visible after the click.
            if (!(sender is MenuItem)) return false;
            (sender as MenuItem).IsSubmenuOpen = true;
            var senderItem = e.Source;
            CodeDevice vcomDevice = null;
            CodeDevice deviceWillbeSaved = null;
            // The current device is overwritten on every click with the download view model's
            // device, which may be null; CheckForVcomSavedDevices then falls back to the first
            // collected device.
            CurrentDeviceSingleton.Single =
                CodeDeviceViewModel.DownloadViewModel.CurrentDevice; // Check if menu a current device
            if (senderItem is MenuItem && (sender as MenuItem).Header.ToString().Equals("COM Ports"))
                CheckForVcomSavedDevices(senderItem, ref deviceWillbeSaved, ref vcomDevice);
            // Handling needs both the saved device and the VCOM device; the first click with no
            // current device only picks a current device and returns false.
            if (deviceWillbeSaved != null && vcomDevice != null && !_checkDeviceIsVCOM)
                HandleMenuItemClickOnVcomDevice(senderItem, vcomDevice);
            else
                return false;
            return true;
        }
        /// <summary>
        /// Handles the menu item click on vcom device.
        /// </summary>
        /// <param name="itemSelected">The item selected.</param>
        /// <param name="vcomDevice">The vcom device.</param>
        private static void HandleMenuItemClickOnVcomDevice(object itemSelected, CodeDevice vcomDevice)
        {
            // Rebuilds the shared collection with exactly two entries: the VCOM device under "VCOM
            // " plus the current model name, and the current device under its DeviceInfo, then
            // switches to multi-reader mode and rescans ports.
            CodeDeviceFactory.GetDeviceCollection.Clear();
            CodeDeviceFactory.GetDeviceCollection.Add("VCOM " + CurrentDeviceSingleton.Single.ModelName,
                vcomDevice);
            CodeDeviceFactory.GetDeviceCollection.Add(CurrentDeviceSingleton.Single.DeviceInfo,
                CurrentDeviceSingleton.Single);
            CodeDeviceViewModel.SetMultiReaderMode();
            var hardwareDetector = new HardwareDetector();
            hardwareDetector.ResetModemFromVcomBulk(); // reset any modems that had been set to VCOM From Bulk
            hardwareDetector.UpdateComPorts(); // update available ports
            // CheckForVcomSavedDevices disables the matched VCOM item before this runs, so on that
            // path the menu refresh follows.
            if (!(itemSelected as MenuItem).IsEnabled)
                CreateResetFromVCOM(hardwareDetector); // Update the menu ui
        }

        /// <summary>
        ///     Checks for vcom saved devices.
        ///     Searches for the selected Menu item
        ///     Then disables the selected VCOM menu item
        /// </summary>
        /// <param name="itemSelected"></param>
        /// <param name="deviceWillbeSaved"></param>
        /// <param name="vcomDevice"></param>
        private static void CheckForVcomSavedDevices(object itemSelected, ref CodeDevice deviceWillbeSaved, ref CodeDevice vcomDevice)
        {
            // With no current device, the first collected device becomes current and both outputs
            // stay null, so the caller does nothing on this click.
            if (CurrentDeviceSingleton.Single == null)
            {
                if (CodeDeviceFactory.GetDeviceCollection.Count > 0)
                    CurrentDeviceSingleton.Single = CodeDeviceFactory.GetDeviceCollection.Values.FirstOrDefault();
            }
            else if ((itemSelected as MenuItem).Header.Equals("VCOM " + CurrentDeviceSingleton.Single.ModelName))
            // if we selected a VCOM console
            {
                (itemSelected as MenuItem).IsEnabled = false;
                // The first device whose name matches the current device is the one kept; before
                // that match, the first device with an empty name is taken as the VCOM device.
                // Example: [A named "", B named "X"] with current "X" gives vcom A and saved B,
                // but [B, A] stops at B with no VCOM device.
                foreach (var codeDevice in CodeDeviceFactory.GetDeviceCollection.Values)
                    if (CurrentDeviceSingleton.Single.DeviceName == codeDevice.DeviceName)
                    {
                        deviceWillbeSaved = codeDevice;
                        break;
                    }
                    else if (vcomDevice == null && string.IsNullOrEmpty(codeDevice.DeviceName)) vcomDevice = codeDevice;

            }
        }

        /// <summary>
        /// Always enables the VCOM modem menu; the second port rescan only happens when the
        /// collection holds exactly one device and that device is the current one.
        /// </summary>
        private static void CreateResetFromVCOM(HardwareDetector hardwareDetector)
        {
            var mainMenuViewModel = ViewModelDomainLocator.MainMenuViewModel;
            mainMenuViewModel.EnableVcomModemMenu = true;
            if (!CodeDeviceFactory.GetDeviceCollection.Count.Equals(1) ||
                !CodeDeviceFactory.GetDeviceCollection.ContainsValue(CurrentDeviceSingleton
                    .Single)) return;
            hardwareDetector.UpdateComPorts();
        }

        /// <summary>
        /// The current device becomes a new blank CodeDevice, not null, before switching to the
        /// image view and opening its file browser with an empty argument.
        /// </summary>
        private static void SetImageViewCurrentMode(CodeDeviceViewModel dc)
        {
            var device = dc.CurrentViewModel;
            CurrentDeviceSingleton.Single = new CodeDevice();
            dc.CurrentViewModel = ViewModelDomainLocator.ImageViewModel;
            var imageViewModel = dc.CurrentViewModel as ImageViewModel;
            imageViewModel.FileUploadOpenIsEnabled = true;
            (dc.CurrentViewModel as ImageViewModel).OpenFileBrowserCommand.Execute(string.Empty);
        }

        /// <summary>
        /// Does nothing while any device is collected; otherwise it opens the file browser only if
        /// upload was not yet enabled, and then clears the current device to null.
        /// </summary>
        private static void CheckForCurrentImageViewModelAction(CodeDeviceViewModel dc)
        {
            if (dc == null) return;
            var collection = CodeDeviceFactory.GetDeviceCollection;
            if (collection.Count() > 0) return;
            var imageViewModel = dc.CurrentViewModel as ImageViewModel;
            if (!imageViewModel.FileUploadOpenIsEnabled)
            {
                imageViewModel.FileUploadOpenIsEnabled = true;
                (dc.CurrentViewModel as ImageViewModel).OpenFileBrowserCommand.Execute(string.Empty);
                CurrentDeviceSingleton.Single = null;
            }
        }

        /// <summary>
        /// Returns true only for a MenuItem sender with non-null args, which is what lets
        /// MainMenuItemCommand_Click go on to add menu items; CanExecute passes null args, so from
        /// there only the MainWindow branch can run.
        /// </summary>
        private static bool CheckForUIControlClicked(object sender, RoutedEventArgs e)
        {
            var senderIsNotNull = (sender as MenuItem != null) && e != null;
            var senderMenuItem = sender as MenuItem;
            if (senderIsNotNull)
            {
                var resultName = GetRegisteredMenuItemInformation(sender, senderMenuItem, e);
            }
            else if (sender is MainWindow)
            {
                if (!ViewModelDomainLocator.ImageUploadViewModel.FileUploadOpenIsEnabled)
                    (sender as MainWindow).CheckCurrentViewModelUse();
            }
            return senderIsNotNull;
        }

        /// <summary>
        /// Uppercases the UI culture's two-letter ISO code, so an en-US culture shows "EN" in the
        /// language text block and is also returned.
        /// </summary>
        internal string GetCurrentLanguageTwoLetterCaps()
        {
            LanguageDisplayedSelected.Text = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
            return LanguageDisplayedSelected.Text;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the value runs through SetProperty on a throwaway local; for
        /// LanguageShortAccronym that ends in OnPropertyChanged attaching the empty handler, so
        /// later calls take the first branch.
        /// </summary>
        internal void RaisePropertyChangedEvent(string propertyName, string valueToSet)
        {
            if (PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
            else // We'll set the the value on the backing field
            {
                var setter = string.Empty;
                SetProperty(ref setter, valueToSet, propertyName);
            }
        }

        /// <summary>
        /// Reset to false when the native handle is created, and set to true by WndProc when a
        /// system close request arrives.
        /// </summary>
        public bool ClosedByXButtonOrAltF4 { get; private set; }

        internal string LanguageShortAccronym
        {
            get => languageShortAccronym;

            set
            {
                // An unchanged value returns early, so no notification and no SetProperty call.
                if (languageShortAccronym == value) return;
                languageShortAccronym = value;
                RaisePropertyChangedEvent(nameof(LanguageShortAccronym), languageShortAccronym);
            }
        }

        #region Setup Support

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The empty static handler attached here stays attached, so every later call has at
            // least one subscriber.
            if (PropertyChanged == null) PropertyChanged += MainWindowPropertyChanged;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Ending the application here means closing the main window shuts the app down whatever
        /// ShutdownMode is set.
        /// </summary>
        protected override void OnClosed(EventArgs args)
        {
            base.OnClosed(args);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// A null value throws MissingFieldException before assignment; value types are never null.
        /// For the string property LanguageShortAccronym it goes on to the expression overload with
        /// local copies, so the caller's field is not written again.
        /// </summary>
        protected void SetProperty<TProperty>(ref TProperty field, TProperty value, string propertyName)
        {
            if (value == null) throw new MissingFieldException($"The value to be set in the property {propertyName} is missing");
            field = value;
            if (typeof(TProperty) == typeof(string))
            {
                var lhs = field.ToString();
                var rhs = value.ToString();
                if (propertyName != null && propertyName == "LanguageShortAccronym")
                {
                    var reducedExpression = SetProperty(ref lhs, rhs, x => LanguageShortAccronym);
                }
            }
        }

        /// <summary>
        /// The lambda is compiled and invoked with the value, which evaluates its body and discards
        /// the result; the notification uses the cached property name, and the reduced body is
        /// returned, which for a plain member access is the same node.
        /// </summary>
        protected System.Linq.Expressions.Expression SetProperty<TProperty>(ref TProperty field, TProperty value,
            Expression<Func<string, TProperty>> expression)
        {
            field = value;
            var body = expression.Body.Reduce();
            var func = expression.Compile();
            if ((object)value is string)
                func((object)value as string);
            OnPropertyChanged(expression);
            return body;
        }

        /// <summary>
        ///     Sets up a fallback data context when none has been assigned
        /// </summary>
        private void PerformStartupSetup()
        {
            // Builds a MainWindowViewModel with a fresh state token, a dialog service, the
            // bootstrapper shell and a new BackgroundWorker, and only when no DataContext has been
            // assigned.
            if (DataContext == null)
            {
                EnhancedFocusScope.SetFocusOnActiveElementInScope(this);
                var wpfDialogService = new WpfDialogService(this);
                var mainWindowViewModel = new MainWindowViewModel(
                    new ModelStateToken(),
                    wpfDialogService,
                    new Bootstrapper(Bootstrapper.GetQuickShell).GetShell() as IInputElement,
                    new BackgroundWorker());
                DataContext = mainWindowViewModel;
            }
        }

        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            // The handle is zero until the native window exists, which is why this is read here
            // and not in the constructor.
            _windowHandle = new WindowInteropHelper(this).Handle;
            ClosedByXButtonOrAltF4 = false;
        }

        /// <summary>
        ///     Get the current active window and attach of handle
        /// </summary>
        private void GetCurrentActiveWindow()
        {
            // Only when the singleton context is set. GetActiveWindow returns the active window of
            // this thread, and HwndSource.FromHwnd returns null when that window is not
            // WPF-hosted, in which case neither the hook nor ShellPtr is set.
            if (CortexToolsSingleton.Context != null)
            {
                var activeWindow = GetActiveWindow();
                if (activeWindow != IntPtr.Zero)
                {
                    src = HwndSource.FromHwnd(activeWindow);
                    if (src != null)
                    {
                        src.AddHook(WndProc);
                        CurrentDeviceSingleton.ShellPtr = src.Handle;
                    }
                }
            }
        }

        /// <summary>
        ///     Gets the current settings.
        /// </summary>
        /// <param name="testing">if set to <c>true</c> [testing].</param>
        private void GetCurrentSettings(bool testing = false)
        {
            // The first call only creates settings; later calls refresh ProjectName and Testing,
            // and the locals fall back to 0 when the stored value is NaN or not positive.
            // ProjectName holds the assembly's full name, with version, culture and public key
            // token.
            if (_settings != null)
            {
                _settings.ProjectName = Assembly.GetExecutingAssembly().GetName().FullName;
                _settings.Testing = testing;
                double left = 0;
                if (!double.IsNaN(_settings.ImagePropertiesLeft))
                    if (_settings.ImagePropertiesLeft > 0)
                        left = _settings.ImagePropertiesLeft;
                double top = 0;
                if (!double.IsNaN(_settings.ImagePropertiesLeft))
                    if (_settings.ImagePropertiesLeft > 0)
                        top = _settings.ImagePropertiesLeft;
                var horizontalContentAlignment = HorizontalContentAlignment;
                var verticalContentAlignment = VerticalContentAlignment;
            }
            else
            {
                _settings = new CurrentSettings();
                _settings.ProjectName = Assembly.GetExecutingAssembly().GetName().FullName;
                _settings.Testing = testing;
            }
        }

        /// <summary>
        /// Checks in order: stop when the upload or file browser view model reports a current
        /// device; stop when a non-image view is current; with nothing connected but some comm
        /// interface present, switch to the image view; otherwise note an open upload view.
        /// </summary>
        private void CheckCurrentViewModelUse()
        {
            if (DataContext != null && this.DataContext is CodeDeviceViewModel)
            {
                if (GetActiveModesNotDownloadingMode()) return;
                if (CheckNonImageViewModelSetCurrent()) return;
                var codeDeviceViewModel = this.DataContext as CodeDeviceViewModel;
                if (codeDeviceViewModel == null) return;
                var collection = CodeDeviceFactory.GetDeviceCollection;
                if (codeDeviceViewModel.CurrentDevice == null &&
                    codeDeviceViewModel.CodeDeviceList.Count == 0 && collection.Count.Equals(0))
                {
                    // With no comm interfaces the view is left unchanged.
                    if (codeDeviceViewModel.CodeDeviceCommInterfaceList.Count.Equals(0)) return;
                    if (CodeDeviceFactory.GetDeviceCollection.Count.Equals(0)) SetActiveModeToImageViewMode();
                }
                else if (codeDeviceViewModel.CurrentViewModel is ImageUploadingViewModel &&
                         (codeDeviceViewModel.CurrentViewModel as ImageUploadingViewModel).FileUploadOpenIsEnabled)
                    GetImageUploadingDebugInfo();
            }
        }

        private void GetImageUploadingDebugInfo()
        {
            var currentDomain = AppDomain.CurrentDomain;
            var test = AppDomain.CurrentDomain.ApplicationTrust;
            if (currentDomain != null && test != null)
            {
            }
        }

        /// <summary>
        /// Assumes DataContext is a CodeDeviceViewModel, which CheckCurrentViewModelUse checks
        /// before calling. An image view that is already current is reused; otherwise the image
        /// view is made current.
        /// </summary>
        private void SetActiveModeToImageViewMode()
        {
            var dc = DataContext as CodeDeviceViewModel;
            ViewModelDomainLocator.ImageUploadViewModel.FileUploadOpenIsEnabled = true;
            if (dc.CurrentViewModel is ImageViewModel) // we probable coming from a download session
                CheckForCurrentImageViewModelAction(dc);
            else
                SetImageViewCurrentMode(dc);
        }

        /// <summary>
        /// True when either shared view model reports a current code device, which makes
        /// CheckCurrentViewModelUse stop.
        /// </summary>
        private bool GetActiveModesNotDownloadingMode()
        {
            var currentImageUploadViewModel = ViewModelDomainLocator.ImageUploadViewModel.GetCurrentCodeDeviceViewModel();
            var currentFileBrowserViewModel = ViewModelDomainLocator.FileBrowserViewModel.GetCurrentCodeDeviceViewModel();
            if ((currentImageUploadViewModel != null) ||
                (currentFileBrowserViewModel != null))
                 return true;
            return false;
        }

        /// <summary>
        /// For the advanced, download or file browser tab views, switches to the image view only
        /// when no device, list entry or comm interface exists, and returns true either way so the
        /// caller stops.
        /// </summary>
        private bool CheckNonImageViewModelSetCurrent()
        {
            var dc = DataContext as CodeDeviceViewModel;
            if (dc.CurrentViewModel != null &&
                (dc.CurrentViewModel is AdvancedViewModel ||
                 dc.CurrentViewModel is DownloadViewModel || dc.CurrentViewModel is FileBrowserTabViewModel))
            {
                dc.CurrentViewModel = dc.CurrentDevice == null && dc.CodeDeviceList.Count == 0
                                      && dc.CodeDeviceCommInterfaceList.Count == 0
                    ? ViewModelDomainLocator.ImageViewModel
                    : dc.CurrentViewModel;
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// The args are stored before the window change because
        /// PerformSystemWindowChangeWhenCommanded reads the command name from the field, not from
        /// e.
        /// </summary>
        private void CommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            lastExecutedRoutedEventArgs = e;
            if ((e.Command as RoutedCommand)?.Name == "MinimizeWindow")
            {
                PerformSystemWindowChangeWhenCommanded();
                return;
            }
        }

        /// <summary>
        /// The name is looked up once per expression object, then reused from expressionDictionary
        /// for the notification.
        /// </summary>
        private void OnPropertyChanged<TProperty>(Expression<Func<string, TProperty>> expression)
        {
            if (!expressionDictionary.ContainsKey(expression))
            {
                var name = TypeExtensions<string>.GetProperty(expression);
                expressionDictionary.Add(expression, name);
            }
            OnPropertyChanged(expressionDictionary[expression]);
        }

        #region TemplateBinding Events

        /// <summary>
        /// Clearing the stored args keeps StateChanged from reading a stale command. For
        /// MinimizeWindow before any commanded minimize, the UI check runs with null args; whatever
        /// that branch did, every command ends up executable.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            lastExecutedRoutedEventArgs = null;
            if ((e.Command as RoutedCommand) is RoutedCommand && (e.Command as RoutedCommand).Name == "MinimizeWindow")
            {
                var app = Application.Current;
                e.CanExecute = trueMinimize;
                if (!trueMinimize)
                {
                    CheckForUIControlClicked(sender, null);
                }
                else
                {
                    var mainViewModel = ViewModelDomainLocator.DefaultViewModel;
                }
            }
            e.CanExecute = true;
        }
        /// <summary>
        /// trueMinimize is set before the state change so the StateChanged handler treats this
        /// minimize as commanded and only records the state.
        /// </summary>
        private void CommandBinding_Executed_Minimize(object sender, ExecutedRoutedEventArgs e)
        {
            lastExecutedRoutedEventArgs = e;
            trueMinimize = true;
            var lastChange = PerformSystemWindowChangeWhenCommanded();
        }

        /// <summary>
        /// Clearing trueMinimize means later minimizes not made by the command go to the toggle
        /// logic again.
        /// </summary>
        private void CommandBinding_Executed_Maximize(object sender, ExecutedRoutedEventArgs e)
        {
            lastExecutedRoutedEventArgs = e;
            trueMinimize = false;
            var lastChange = PerformSystemWindowChangeWhenCommanded();
        }

        private void CommandBinding_Executed_Restore(object sender, ExecutedRoutedEventArgs e)
        {
            lastExecutedRoutedEventArgs = e;
            trueMinimize = false;
            var lastChange = PerformSystemWindowChangeWhenCommanded();
        }

        private void CommandBinding_Executed_Close(object sender, ExecutedRoutedEventArgs e)
        {
            // Marking the command handled keeps it from reaching other bindings.
            e.Handled = true;
            // While WaitForExistingFWU is set, Window_Closing returns and the Closing event that
            // CloseWindow raises is cancelled. Otherwise, unless the app is restarting,
            // Window_Closing ends the process and CloseWindow is not reached.
            Window_Closing(sender, new CancelEventArgs());
            SystemCommands.CloseWindow(this);
        }

        #endregion

        #region State Management

        /// <summary>
        /// Maximized gets an 8-pixel border, a visible restore button and a hidden maximize button;
        /// Normal gets no border and the opposite buttons. Only those two states update
        /// lastWindowState here.
        /// </summary>
        private void MainWindowStateChangeRaised(object sender, EventArgs e)
        {
            var behavior = lastExecutedRoutedEventArgs;
            var lastInput = string.Empty;
            if (behavior != null && (behavior.Command as RoutedCommand) is RoutedCommand)
                lastInput = (behavior.Command as RoutedCommand).Name;

            if (WindowState == WindowState.Maximized)
            {
                SetWindowPropertiesNormalOrMaximized(8, Visibility.Visible, Visibility.Collapsed);
                lastWindowState = WindowState;
            }
            else if (WindowState == WindowState.Normal)
            {
                SetWindowPropertiesNormalOrMaximized(0, Visibility.Collapsed, Visibility.Visible);
                lastWindowState = WindowState;
            }
            else if (WindowState == WindowState.Minimized)
                SetWindowStateMinizedWhenCommanded(lastInput, behavior);
        }

        /// <summary>
        /// Sets the state of the window state.
        /// </summary>
        /// <param name="borderThickness">The border thickness.</param>
        /// <param name="restoreBtnVsblty">The restore BTN vsblty.</param>
        /// <param name="maximizeBtnVsblty">The maximize BTN vsblty.</param>
        private void SetWindowPropertiesNormalOrMaximized(int borderThickness, Visibility restoreBtnVsblty,
            Visibility maximizeBtnVsblty)
        {
            MainWindowBorder.BorderThickness = new Thickness(borderThickness);
            RestoreButton.Visibility = restoreBtnVsblty;
            MaximizeButton.Visibility = maximizeBtnVsblty;
        }

        /// <summary>
        /// Sets the state of the window state minized when commanded.
        /// </summary>
        /// <param name="commandUsed">The last command.</param>
        /// <param name="lastUsed">The last executed command arguments.</param>
        private void SetWindowStateMinizedWhenCommanded(string commandUsed, ExecutedRoutedEventArgs lastUsed)
        {
            // A commanded minimize only records Minimized; any other minimize goes to the toggle
            // logic.
            if (commandUsed == "MinimizeWindow" || trueMinimize)
                lastWindowState = WindowState;
            else
                HandleDiffWindowStatesWhenMinimized();
        }

        /// <summary>
        /// Toggles the window state based on the state before it was minimized.
        /// </summary>
        private void HandleDiffWindowStatesWhenMinimized()
        {
            // Counters start at 1. Coming from Maximized, the first uncommanded minimize makes the
            // count 2, sets the window to Normal and keeps Maximized as the recorded state; an odd
            // count resets it to 0. The Minimized and Normal cases share
            // counterRestoredWhenMinimized, and only the Normal case resets it.
            switch (lastWindowState)
            {
                case WindowState.Maximized:
                    counterMaximizedWhenMinimized++;
                    if (counterMaximizedWhenMinimized % 2 == 0)
                    {
                        this.WindowState = WindowState.Normal;
                        lastWindowState = System.Windows.WindowState.Maximized;

                    }
                    else counterMaximizedWhenMinimized = 0;
                    break;
                case WindowState.Minimized:
                    counterRestoredWhenMinimized++;
                    if (counterRestoredWhenMinimized % 2 == 0)
                    {
                        this.WindowState = WindowState.Normal;
                        lastWindowState = System.Windows.WindowState.Maximized;

                    }
                    break;
                case WindowState.Normal:
                    counterRestoredWhenMinimized++;
                    if (counterRestoredWhenMinimized % 2 == 0)
                    {
                        this.WindowState = WindowState.Maximized;
                        lastWindowState = System.Windows.WindowState.Normal;

                    }
                    else counterRestoredWhenMinimized = 0;
                    break;
                default:
                    lastWindowState = counterRestoredWhenMinimized % 2 != 0 ? WindowState.Maximized : WindowState.Normal;
                    break;
            }
        }

        /// <summary>
        /// Performs the system window change when commanded.
        /// </summary>
        /// <returns>The name of the last executed command.</returns>
        private string PerformSystemWindowChangeWhenCommanded()
        {
            // Maps the stored command name to the matching SystemCommands call and returns the
            // name; an unknown name or no stored args changes nothing and returns empty, or the
            // name.
            var last = string.Empty;
            if (lastExecutedRoutedEventArgs != null && lastExecutedRoutedEventArgs.Command as RoutedCommand is RoutedCommand)
            {
                last = (lastExecutedRoutedEventArgs.Command as RoutedCommand).Name;
                if (last == "MinimizeWindow")
                    SystemCommands.MinimizeWindow(this);
                else if (last == "MaximizeWindow")
                    SystemCommands.MaximizeWindow(this);
                else if (last == "RestoreWindow")
                    SystemCommands.RestoreWindow(this);
            }
            return last;
        }

        #endregion

        #region ShowHide Panel

        /// <summary>
        /// The storyboard key must exist in the window's resources, or sb is null and Begin throws.
        /// A "Show" key swaps the buttons before the animation; a "Hide" key swaps them only when
        /// it completes.
        /// </summary>
        private void ShowHideMenu(string Storyboard, Button btnHide, Button btnShow, StackPanel pnl)
        {
            var sb = Resources.Contains(Storyboard) ? Resources[Storyboard] as Storyboard : null;
            if (Storyboard.Contains("Show"))
            {
                btnHide.Visibility = Visibility.Visible;
                btnShow.Visibility = Visibility.Hidden;
            }
            else if (Storyboard.Contains("Hide"))
            {
                // The handler removes itself, so repeated clicks do not pile up handlers on the
                // shared storyboard.
                EventHandler onCompleted = null;
                onCompleted = (o, s) =>
                {
                    sb.Completed -= onCompleted;
                    btnHide.Visibility = Visibility.Hidden;
                    btnShow.Visibility = Visibility.Visible;
                };
                sb.Completed += onCompleted;
            }
            sb.Begin(pnl);
        }

        private void BtnLeftMenuHide_Click(object sender, RoutedEventArgs e)
        {
            ShowHideMenu("sbHideLeftMenu", btnLeftMenuHide, btnLeftMenuShow, pnlLeftMenu);
        }

        private void BtnLeftMenuShow_Click(object sender, RoutedEventArgs e)
        {
            ShowHideMenu("sbShowLeftMenu", btnLeftMenuHide, btnLeftMenuShow, pnlLeftMenu);
        }

        #endregion

        #region Remove Maximize Menu

        /// <summary>
        /// Both message ids are registered lazily on the first message. RegisterWindowMessage
        /// returns the same id for the same string within a session.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (queryCancelAutoPlay == 0) queryCancelAutoPlay = RegisterWindowMessage("QueryCancelAutoPlay");
            if (queryExitWindow == 0) queryExitWindow = RegisterWindowMessage("CloseWindow");
            // Answering TRUE to the shell's autoplay query cancels autoplay.
            if (msg == queryCancelAutoPlay)
            {
                handled = true;
                queryCancelAutoPlay = 0;
                return new IntPtr(1);
            }
            // handled is left false, so default processing of the close continues after the
            // closing logic, which may already end the process.
            if (msg == WM_SYSCOMMAND && wParam.ToInt32() == SC_CLOSE)
            {
                ClosedByXButtonOrAltF4 = true;
                Window_Closing(this, new CancelEventArgs());
            }
            return new IntPtr(msg);
        }

        #endregion
         
        #region Window_Closing event

        /// <summary>
        ///     Handles Window_Closing Event and Shutsdown Application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The close command and WndProc pass their own args, so a firmware update in progress
            // stops every kind of close.
            if (e != null)
            {
                // Args are cancelled and the method returns while WaitForExistingFWU holds; null
                // args skip the check and go straight to shutdown.
                e.Cancel = _stopExiting;
                if (_stopExiting) return;
            }
            
            // Remove the WndProc handler from shutdown to prevent UI components from updating the Dispatcher shutting down their current Thread
            var handle = new WindowInteropHelper(this).Handle;
            if (handle != IntPtr.Zero)
            {
                var source = HwndSource.FromHwnd(handle);
                source.RemoveHook(WndProc);
            }

            // Cached images are only cleared when the app uses explicit shutdown.
            if (Application.Current.ShutdownMode == ShutdownMode.OnExplicitShutdown)
            {
                DeleteAppFolderContents();
            }

            // Environment.Exit ends the process at once, so code after this call in the caller,
            // such as CloseWindow in the close command, only runs while restarting.
            if (!AppSettings.Default.AppRestarting) Environment.Exit(0);
        }

        /// <summary>
        ///     Deletes the app folder contents.
        /// </summary>
        private void DeleteAppFolderContents()
        {
            // Three places are cleaned: the app folder under roaming AppData, and the same-named
            // folder under Local, found as the roaming folder's parent plus "\Local"
            // (…\AppData\Roaming gives …\AppData\Local). Also the temp folder.
            var strUserAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            strUserAppDataFolder += @"\CortexTools3";
            var strCommonAppDataFolder =
                Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)) +
                @"\Local\CortexTools3";
            // Any exception, such as a locked file or a folder whose name ends in an image
            // extension, stops the rest of the deletions without being reported.
            try
            {
                // Every file in the roaming folder is deleted, whatever its type; subfolders stay.
                if (Directory.Exists(strUserAppDataFolder))
                {
                    var files = Directory.GetFiles(strUserAppDataFolder);
                    foreach (var element in files) File.Delete(element);
                }
                if (Directory.Exists(strCommonAppDataFolder))
                {
                    var files = Directory.GetFileSystemEntries(strCommonAppDataFolder);
                    // Extensions are matched with a case-sensitive Contains, so ".bmp", ".pgm" and
                    // ".jpg" match but ".JPG" does not.
                    foreach (var element in files)
                        if (Path.HasExtension(element) &&
                            (Path.GetExtension(element).Contains("bmp") || Path.GetExtension(element).Contains("pgm") ||
                             Path.GetExtension(element).Contains("jpg")))
                            File.Delete(element);
                }
                strUserAppDataFolder = Path.GetTempPath();
                if (Directory.Exists(strUserAppDataFolder))
                { // Removing temporary images from previous working sessions
                    var files = Directory.GetFileSystemEntries(strUserAppDataFolder).ToList();
                    // In temp, only image files whose name contains "temp" or whose full name,
                    // extension included, is exactly 40 characters are deleted.
                    foreach (var element in files)
                        if (Path.HasExtension(element) &&
                            (Path.GetExtension(element).Contains("bmp") || Path.GetExtension(element).Contains("pgm") ||
                             Path.GetExtension(element).Contains("jpg")))
                            if (Path.GetFileName(element).Contains("temp") ||
                                Path.GetFileName(element).Length == 40)
                            {
                                File.Delete(element);
                            }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion Window_Closing event

        #region ComPort Ui Events
        /// <summary>
        /// Languages the menu click using sender.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LanguageMenu_Click(object sender, RoutedEventArgs e)
        {
            // The button must carry a ContextMenu; it is enabled and opened directly below the
            // button.
            if (sender is Button)
            {
                (sender as Button).ContextMenu.IsEnabled = true;
                (sender as Button).ContextMenu.PlacementTarget = sender as Button;
                (sender as Button).ContextMenu.Placement = PlacementMode.Bottom;
                (sender as Button).ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        ///     Generic button routed event to handle menu item click
        /// </summary>
        /// <param name="sender">the mainmenu button</param>
        /// <param name="e">the click event</param>
        private void MainMenuItemCommand_Click(object sender, RoutedEventArgs e)
        {
            // The click event is raised from the window first; only MenuItem senders with args go
            // on to add menu items.
            var routedEventArgs = new RoutedEventArgs(MainMenuViewModel.ClickEvent);
            RaiseEvent(routedEventArgs);
            if (CheckForUIControlClicked(sender, e))
                MainMenuViewModel_AddMenuItems(sender, e);
        }

        private void MainMenuViewModel_AddMenuItems(object sender, RoutedEventArgs e)
        {
            // The view model is notified first; for MenuItem senders the window's context menu is
            // created if missing, given the sender as DataContext, then handed to the view model.
            CodeDeviceViewModel.MainMenuViewModel.ExecuteChangedHandler(sender, e);
            if (sender is MenuItem)
            {
                if (ContextMenu == null)
                {
                    ContextMenu = new ContextMenu();
                    ContextMenu.DataContext = sender as MenuItem;
                }
                if (ContextMenu != null && ContextMenu.Items != null)
                {
                    ContextMenu.DataContext = sender;
                    CreateNewEventDataContext(sender, ref e);
                }
                // Marking the click handled stops it bubbling further once the menu item has been
                // processed.
                e.Handled = true;
            }
        }

        private void MainListBoxMulti_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The count is stored even for multi-selection, but only with zero or one selected
            // item is the selected CodeDevice flagged IsSelected.
            CodeDeviceViewModel.DownloadViewModel.MultiSelectedDeviceCount = MainListBoxMulti.SelectedItems.Count;
            if (CodeDeviceViewModel.DownloadViewModel.MultiSelectedDeviceCount >= 0 &&
                CodeDeviceViewModel.DownloadViewModel.MultiSelectedDeviceCount <= 1)
            {
                if (sender is System.Windows.Controls.ListBox &&
                    (sender as System.Windows.Controls.ListBox).SelectedItem != null && MainListBoxMulti.SelectedItem is CodeDevice)
                {
                    (MainListBoxMulti.SelectedItem as CodeDevice).IsSelected = true;
                    var myDevice = (MainListBoxMulti.SelectedItem as CodeDevice).ActualCommMode;
                }
            }
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {

        }
    }
}
