/*
 * Starts the WPF application in two passes. The process's default AppDomain creates a child domain
 * and runs this same entry point inside it. That second run allows only the first instance to
 * build and run the application. A later instance shows a warning instead. Startup handlers read
 * the command-line flags, report session data to App Center analytics and show a timed splash
 * screen. Unhandled dispatcher exceptions are written to a crash file and the app log before
 * shutdown. On exit, a result line is appended and Properties are saved to per-user isolated
 * storage, and a failure in either step changes the exit code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CortexTools3.View;
using CortexTools3.Settings;
using Aspen.Mvvm.Domain;
using ResourceLibrary.Brand;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Globalization;
using System.Management;
using System.IO;
using System.IO.IsolatedStorage;
using CortexTools3.Services;
using ResourceLibrary;
using System.Security.Policy;
using System.Security.Permissions;
using static CortexTools3.CortexTools;
using Microsoft.Shell;
using System.Security;
using System.Runtime.ExceptionServices;

namespace CortexTools3
{
    public partial class CortexTools : Application, ISingleInstanceApp
    {
        // Unique identifier for our application (used when identifying the first instance
        // of our application, and subsequent instances).
        const string Unique = "92E0F1E5-93AB-4755-BCB6-052514283ADC";
        /// <summary>
        /// Holds the same value as Unique, so the Id comparison in Application_Startup matches for
        /// this application.
        /// </summary>
        readonly string Id = "92E0F1E5-93AB-4755-BCB6-052514283ADC";

        /// <summary>
        /// Used as the splash duration in milliseconds, so startup shows the splash for 1750 ms.
        /// </summary>
        private const int MINIMUM_SPLASH_TIME = 1750;
        private const int MAXIMUM_SPLASH_TIME = 5000;

        /// <summary>
        /// The crash log sits next to the executable and is appended to, so entries from earlier
        /// crashes remain.
        /// </summary>
        private String CrashLogFile = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\CortexToolsCrashError.txt";

        /// <summary>
        /// Failure is 1, CantWriteToApplicationLog is 2 and CantPersistApplicationState is 3,
        /// following on from Success = 0.
        /// </summary>
        public enum ApplicationExitCode
        {
            Success = 0,
            Failure,
            CantWriteToApplicationLog,
            CantPersistApplicationState,
        }
        /// <summary>
        /// Set only when the first command-line argument is exactly "AUTestRun".
        /// </summary>
        public static bool AUTestRun = false;

        /// <summary>
        ///     Application entry point.
        /// </summary>
        [STAThread]
        [HandleProcessCorruptedStateExceptions]
        static int Main(string[] args)
        {
            // These lines run in both the default domain and the child domain, because the child
            // executes this same Main again.
            CortexConfigurationManager UserSettingManager = new Accessor().Manager;
            CurrentDeviceSingleton.CortexConfig = UserSettingManager.CortexConfiguration;
            Utility.SetCurrentLanguage();
            // Make an new Domain for all other code
            if (AppDomain.CurrentDomain.IsDefaultAppDomain())
            {
                AppDomainSetup setup = new AppDomainSetup();
                setup.ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

                
                StrongName[] strongNames = new StrongName[0];

                // The child domain gets the current domain's setup information and an unrestricted
                // permission set. Its name comes from a brand resource string.
                AppDomain domain = AppDomain.CreateDomain(
                    ResourceLibrary.Brand.Properties.Resources.AppDomain,  
                    null,
                    AppDomain.CurrentDomain.SetupInformation,
                    new PermissionSet(PermissionState.Unrestricted),
                    strongNames);

                // Runs this assembly's entry point inside the child domain and blocks until it
                // returns. There IsDefaultAppDomain is false, so the else branch below does the
                // real work.
                int ret = domain.ExecuteAssembly(System.Reflection.Assembly.GetExecutingAssembly().Location);

                // Unloading happens only after the child's Main has returned, so all application
                // code has finished. The child's return value becomes the process result.
                AppDomain.Unload(domain);

                return ret;
            }
            else
            {

                // Check for current application instance
                if (SingleInstance<CortexTools>.InitializeAsFirstInstance(Unique))
                {
                    CortexTools application = new CortexTools();

                    // Keep reference to app Domain
                    CortexToolsSingleton.Context = AppDomain.CurrentDomain;

                    // Loads the App.xaml definitions before Run starts the dispatcher loop. Run
                    // blocks until the application shuts down, so Cleanup runs only after exit.
                    application.InitializeComponent();
                    application.Run();
                    
                    // Allow single instance code to perform cleanup operations
                    SingleInstance<CortexTools>.Cleanup();

                }
                else
                {
                    // A modal, centered dialog with the warning image and OK panel tells the user
                    // another instance is running. Main then returns 0.
                    CTDialog form = new CTDialog()
                                     {
                                         WindowStartupLocation = WindowStartupLocation.CenterScreen
                                     };
                    form.txBlkMessage.Text = ResourceLibrary.Brand.Properties.Resources.AnotherInstanceIsRunningWarning;
                    form.ImageWarning.Visibility = Visibility.Visible;
                    form.OkPanel.Visibility = Visibility.Visible;
                    form.ShowDialog();
                }
                return 0;
            }
        }

        /// <summary>
        /// Command-line arguments forwarded by a later instance are accepted and ignored.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }

        /// <summary>
        /// The two steps have separate try blocks, so a failed log write does not skip saving
        /// state. If both fail, the later assignment wins and the exit code becomes 3.
        /// </summary>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                if (e.ApplicationExitCode != (int)ApplicationExitCode.Success)
                {
                    WriteApplicationLogEntry("Failure", e.ApplicationExitCode);
                }
                else
                {
                    WriteApplicationLogEntry("Success", e.ApplicationExitCode);
                }
            }
            catch
            {
                e.ApplicationExitCode = (int)ApplicationExitCode.CantWriteToApplicationLog;
            }

            try
            {
                PersistApplicationState();
            }
            catch
            {
                e.ApplicationExitCode = (int)ApplicationExitCode.CantPersistApplicationState;
            }
        }

        /// <summary>
        /// Appends one line per exit to log.txt in the user's isolated store for this assembly, for
        /// example "Failure: 1 - " followed by the current local time.
        /// </summary>
        private void WriteApplicationLogEntry(string message, int exitCode)
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();

            using (Stream stream = new IsolatedStorageFileStream("log.txt", FileMode.Append, FileAccess.Write, isoStore))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    string logEntry = string.Format("{0}: {1} - {2}", message, exitCode, DateTime.Now);

                    writer.WriteLine(logEntry);
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates state.txt, so it holds only the latest Properties. One value
        /// is written per line and the keys are not written.
        /// </summary>
        private void PersistApplicationState()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForAssembly();

            using (Stream stream = new IsolatedStorageFileStream("state.txt", FileMode.Create, isoStore))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    foreach (System.Collections.DictionaryEntry entry in Properties)
                    {
                        writer.WriteLine(entry.Value);
                    }
                }
            }
        }


        /// <summary>
        /// Logs an unhandled exception
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Without an exception there is nothing to log, so the app shuts down without marking
            // the exception handled.
            if(e == null || e.Exception == null)
            {
                AppLog.WriteLog($"Dispatcher error, the exception or one of the event arguments at App_DispatcherUnhandledException is null @ {DateTime.Now}");
                Current.Shutdown();
                return;
            }
            Exception ecurrent = e.Exception;
            // Writes a timestamp, then each exception in the InnerException chain from outermost
            // to innermost.
            using (TextWriter tw = new StreamWriter(CrashLogFile, true))
            {
                DateTime d = DateTime.Now;
                tw.WriteLine("Error time: " + d.ToShortDateString() + " " + d.ToShortTimeString());
                Exception logged = ecurrent;
                while (logged != null)
                {
                    tw.WriteLine("Exception: " + logged.ToString());
                    logged = logged.InnerException;
                }
            }
            if(ecurrent == null)
                AppLog.WriteLog($"Exception at the application level probably having to do with the Main window class at this date and time : {DateTime.Now}");
            else
            {
                // The app log receives only the outer exception and its first inner exception,
                // while the crash file above holds the whole chain.
                AppLog.WriteLog("\n\rexception details: " + ecurrent.Message + ";\n\r stack trace : " + ecurrent.StackTrace + "\n\r");
                if (ecurrent.InnerException != null)
                    AppLog.WriteLog("\n\rinner exception details: " + ecurrent.InnerException.Message + ";\n\r stack trace : " + ecurrent.InnerException.StackTrace + "\n\r");
            }
            
            // The crash file path is appended to the localized message so the user can find the
            // details.
            MessageBox.Show(ResourceLibrary.Brand.Properties.Resources.CortexTools3HasCrashedError + CrashLogFile, ResourceLibrary.Brand.Properties.Resources.WindowTitle, MessageBoxButton.OK, MessageBoxImage.Error); 

            // Marking the exception handled stops WPF's default crash handling. The app then shuts
            // down through the normal exit path, which runs App_Exit.
            e.Handled = true;
            Current.Shutdown();
        }
        /// <summary>
        /// Handles the Startup event of the Application control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.StartupEventArgs"/> instance containing the event data.</param>
        public void Application_Startup(object sender, StartupEventArgs e)
        {
            // Only the first argument is examined. "AUTestRun" turns on the test flags, and any
            // other value, including "StartUp", is logged as the session location.
            if (e.Args.Length != 0)
            {
                if (e.Args[0].Equals("AUTestRun"))
                {
                    ResourceLibrary.AppSettings.Default.AUTest = true;
                    AppLog.WriteLog($"Doing automated test run");
                    AUTestRun = true;
                }
                else
                    AppLog.WriteLog($"New work session : {DateTime.Now}\n\rlocation : {e.Args[0]}");
   
                // When the sender is this application and the argument is "StartUp", a console
                // line is written in addition to the session log entry.
                if (sender is CortexTools ct)
                {

                    if (ct.Id == Unique)
                    {
                        if (e.Args[0].Equals("StartUp"))
                        {
                            Console.WriteLine($"Doing a Special StartUp run for {Environment.UserName} @ {DateTime.Now}");   
                        }
                    }
                }
                
            }
            // Runs whatever the arguments are, clearing the restart flag and saving it.
            ResourceLibrary.AppSettings.Default.AppRestarting = false;
            ResourceLibrary.AppSettings.Default.Save();
        }


        /// <summary>
        /// Because this is async void, the await below hands control back to the dispatcher after
        /// the synchronous setup. Startup continues while the splash shows, and only the splash
        /// closing waits for the delay.
        /// </summary>
        protected override async void OnStartup(StartupEventArgs e)
        {
            int SplashTimeOut = MINIMUM_SPLASH_TIME;

            base.OnStartup(e);
            // App Center must be started with the Analytics and Crashes services before the events
            // below are tracked.
            AppCenter.Start("<AppCenter app secret>", typeof(Analytics), typeof(Crashes));

            // Default set country code using device locale region
            string countryCode = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
            AppCenter.SetCountryCode(countryCode);

            // Capture session data
            AnalyticsHelper.AnalyticsHelper.TrackEvent("System", "Language", System.Globalization.CultureInfo.CurrentUICulture.Name);
            AnalyticsHelper.AnalyticsHelper.TrackEvent("System", "CortexTools Version", System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString());

            // Formatted as width "x" height of the primary screen, for example "1920x1080".
            string screenBounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width + "x" + System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Height;
            AnalyticsHelper.AnalyticsHelper.TrackEvent("System", "Resolution", screenBounds);

            string version = "Unknown";
            string model = "Unknown";

            // If a query finds no rows, FirstOrDefault yields null and ToString throws. The catch
            // then leaves "Unknown" for that value and any later one, for example the model when
            // the OS query throws.
            try
            {
                using (var osSearcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
                using (var osResults = osSearcher.Get())
                    version = osResults.Cast<ManagementObject>().Select(x => x.GetPropertyValue("Caption")).FirstOrDefault().ToString();
                using (var modelSearcher = new ManagementObjectSearcher("SELECT Name FROM Win32_ComputerSystemProduct"))
                using (var modelResults = modelSearcher.Get())
                    model = modelResults.Cast<ManagementObject>().Select(x => x.GetPropertyValue("Name")).FirstOrDefault().ToString();
            }
            catch (Exception)
            {
                
            }

            AnalyticsHelper.AnalyticsHelper.TrackEvent("System", "OS", version);
            AnalyticsHelper.AnalyticsHelper.TrackEvent("System", "Device", model);
            // Reports "True" or "False" depending on whether the user's domain name contains
            // "CODE", matched case-sensitively.
            AnalyticsHelper.AnalyticsHelper.TrackEvent("System", "RensaNor Employee", Environment.UserDomainName.Contains("CODE").ToString());

            var timer = new System.Diagnostics.Stopwatch();


            timer.Start();

            // The splash image is a resource in the ResourceLibrary assembly, so that assembly is
            // loaded to locate it.
            var asm = System.Reflection.Assembly.Load("ResourceLibrary");

            var splash = new SplashScreen(asm, "/Brand/Images/Splash Screen.png");
            splash.Show(false, TimeSpan.FromMilliseconds(SplashTimeOut));

            // Waits 1750 ms and then closes the splash explicitly.
            await Task.Delay(SplashTimeOut);
            
            splash.Close();
            timer.Stop();
        }
    }
}
