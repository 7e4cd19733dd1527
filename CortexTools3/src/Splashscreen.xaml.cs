/*
 * Shows the start-up splash window after first making sure none of three named processes is
 * running. The check runs inside the constructor, before the XAML is loaded, and either closes
 * those processes with the user's consent or ends the whole application. Show then either closes
 * this window or displays it. When the device factory reports more than two of its counted items,
 * Show also displays a WPF system splash image taken from the configured assembly and resource
 * location.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;


namespace CortexTools3
{
    /// <summary>
    /// Interaction logic for Splashscreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        /// <summary>
        /// The resource assembly and image location used for the system splash; the two-argument
        /// constructor replaces both only after the chained constructor has already run the process
        /// check.
        /// </summary>
        Assembly assemblyToUse = Assembly.GetAssembly(typeof(CortexTools));
        string locationOfBackground = string.Empty;

        /// <summary>
        /// Standard Win32 message that asks a window to close.
        /// </summary>
        const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string className, string windowTitle);

        public SplashScreen()
        {
            // Running the check first means a user who declines to close the other process exits
            // before any window is built.
            CheckForConflictApplications();
            
            InitializeComponent();
        }

        public SplashScreen(Assembly resourceAssembly, string resourceLocation) : this()
        {
            assemblyToUse = resourceAssembly;
            locationOfBackground = resourceLocation;
        }

        private void CheckForConflictApplications()
        {

            string[] conflictNames = new string[] { "CortexWedge", "Cortex_Manufacturing", "CortexTools2" };
            string windowTitle = ResourceLibrary.Brand.Properties.Resources.WindowTitle;
            string keyboardServiceError = ResourceLibrary.LocalResources.MainWindowRes.KeyboardServiceWarning;

            foreach (string app in conflictNames)
            {

                // Matches the process name without its extension and returns an empty array when
                // nothing by that name is running.
                var processByName = Process.GetProcessesByName(app);

                if (processByName == null)
                {
                    continue;
                }
                else if (processByName.Length > 0)
                {
                    if (app == "Cortex_Manufacturing")
                    {
                        // The warning text is rewritten so it names the process that is actually
                        // running instead of the default name.
                        keyboardServiceError = keyboardServiceError.Replace("CortexTools2", "Cortex Manufacturing Software");
                    }
                    else if (app == "CortexWedge")
                    {
                        keyboardServiceError = keyboardServiceError.Replace("CortexTools2", "CortexWedge");
                    }


                    // Yes is the default button; Yes closes every matching process, and No exits
                    // this application.
                    MessageBoxResult runningResult = MessageBox.Show(keyboardServiceError, windowTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes);
                    if (runningResult == MessageBoxResult.Yes)
                    {
                        try
                        {
                            foreach (var p in processByName)
                            {

                                if (app == "CortexWedge")
                                {
                                    // This process is first asked to close through its own window,
                                    // found by class and title; then every 2 s wait that times out
                                    // is followed by a Kill, looping until the process exits.
                                    IntPtr window = FindWindow("CODEKEYBOARDSERVICE", "CortexWedge");
                                    SendMessage(window, WM_CLOSE, 0, 0);

                                    while (!p.WaitForExit(2000))
                                    {
                                        p.Kill();
                                    }
                                }
                                else
                                    p.Kill();

                            }

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("There was a problem closing one of the processes that cannot be running parallel to this application, so this application is being forced to close itself down.\n\r\nHere is the error message : " + ex.Message + "\r\n", "Closing CortexTools2");
                            // The application cannot run beside that process, so it ends here; closing
                            // only this window would make the later Show throw.
                            Environment.Exit(0);
                        }
                    
                    }
                    else
                    {
                        Environment.Exit(0);
                    }

                }

                // Releases the Process handles for every name, whether or not any of them was
                // running.
                foreach (Process p in processByName)
                    p.Dispose();
            }
        }

        public void Show(bool alreadyOpenFinish, TimeSpan waitForTime)
        {

            // Passing true closes the window and forces a garbage collection instead of showing
            // anything.
            if (alreadyOpenFinish)
            {
                this.Close();
                GC.Collect();

            }
            else
            {
                this.Show();

                // The timer runs at background priority on the application's dispatcher, using
                // waitForTime as its interval.
                DispatcherTimer aTimer = new DispatcherTimer(DispatcherPriority.Background, Application.Current.Dispatcher);

                aTimer.Interval = waitForTime;
                aTimer.Start();



                var aDeviceFactory = new Aspen.Mvvm.Device.DefaultDeviceFactory();
                var fakeCount = aDeviceFactory.GetFakeItemsCommModeUSBKeyboardCount();

                // With more than two counted items, the calling thread pauses 1500 ms, then the
                // system splash is shown topmost without auto-close and fades out over
                // waitForTime.
                if (fakeCount > 2)
                {
                    System.Threading.Thread.Sleep(1500);

                    System.Windows.SplashScreen newScreen = new System.Windows.SplashScreen(assemblyToUse, locationOfBackground);
                    newScreen.Show(false, true);
                    newScreen.Close(TimeSpan.FromMilliseconds(waitForTime.TotalMilliseconds));
                }

            }
        }

    }
}
