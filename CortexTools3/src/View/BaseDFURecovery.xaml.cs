/*
 * Runs a recovery firmware download to a port reported by the native layer, inside a WPF window
 * whose data context is DeviceDFUViewModel. The view model lists ports through NativeMethods,
 * extracts the chosen zip package into a temp folder, and then runs the native recovery on a
 * thread-pool task. Each DeviceDFU wraps one port and passes its downloadprogress method to the
 * native call as the progress callback. That callback updates bound progress properties and sends
 * a status flag back to the view model.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Aspen.Mvvm.ViewModel;
using System.Collections.ObjectModel;
using System.Text;
using Aspen.Mvvm.Domain;
using System.Collections.Specialized;
using System.Collections.Generic;
using static CortexTools3.View.BaseDFURecovery.DeviceDFU;
using Aspen;
using Ionic.Zip;
using System.Threading.Tasks;
using System.IO;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for BaseDFURecovery.xaml
    /// </summary>
    public partial class BaseDFURecovery : Window
    {
        /// <summary>
        /// Bindable state for one port. The progress callback is created once in the constructor
        /// and held in a field, so the delegate lives as long as this object.
        /// </summary>
        public class DeviceDFU : NotifyPropertyChanged
        {
            private int _Progress = 0;
            /// <summary>
            /// The owning device is the sender. downloadprogress always passes true, and the view
            /// model passes false itself when recovery ends.
            /// </summary>
            public delegate void DownloadStatusHandler(object sender, bool DownloadStatus);
            public DownloadStatusHandler OnDownloadStatusHandler { get; set; }
            public string PortName { get; set; }
            public downloadProgressNotification downloadProgressNotification;
            private Visibility _ProgressVisibility = Visibility.Collapsed;

            public DeviceDFU(string portName)
            {
                PortName = portName;
                downloadProgressNotification = downloadprogress;
            }

            public int Progress
            {
                get
                {
                    return _Progress;
                }
                set
                {
                    // PropertyChanged is raised only when the value changes, so repeated callbacks
                    // with the same percentage don't refresh the binding.
                    if (value != _Progress)
                    {
                        _Progress = value;
                        OnPropertyChanged("Progress");
                    }
                }
            }
            public Visibility ProgressVisibility
            {
                get
                {
                    return _ProgressVisibility;
                }
                set
                {
                    if (value != _ProgressVisibility)
                    {
                        _ProgressVisibility = value;
                        OnPropertyChanged("ProgressVisibility");
                    }
                }
            }

            /// <summary>
            /// Native progress callback. Failure statuses (not applicable, auth failure, response
            /// timeout, software version check) hide the progress bar, DOWNLOAD_INIT shows it, and
            /// any other status leaves visibility as it is. The progress argument is stored for
            /// every status, then the owner is told a download is active, and 0 is returned in all
            /// cases.
            /// </summary>
            private int downloadprogress(IntPtr handle, CodeFileDownloadStatus status, int progress)
            {
                switch (status)
                {
                    case CodeFileDownloadStatus.DOWNLOAD_NOT_APPLICABLE:
                    case CodeFileDownloadStatus.DOWNLOAD_AUTH_FAILED:
                    case CodeFileDownloadStatus.DOWNLOAD_FAIL_RESP_TIMEOUT:
                    case CodeFileDownloadStatus.DOWNLOAD_ERR_MFG_SW_VER_CHECK:
                        ProgressVisibility = Visibility.Collapsed;
                        break;

                    case CodeFileDownloadStatus.DOWNLOAD_INIT:
                        ProgressVisibility = Visibility.Visible;
                        break;
                    case CodeFileDownloadStatus.DOWNLOAD_IN_PROG:
                        break;

                    case CodeFileDownloadStatus.DOWNLOAD_SUCCESS:
                        break;
                }
                Progress = progress;

                OnDownloadStatusHandler?.Invoke(this, true);
                return 0;

            }
        }

        /// <summary>
        /// Backs the window: holds the port list, the selected port and the package path, and works
        /// out the download button's enabled state from them.
        /// </summary>
        public class DeviceDFUViewModel : NotifyPropertyChanged
        {
            private string _DownloadFileNameText = string.Empty;
            private bool _DownloadProgress = false;
            private DeviceDFU _SelectedDFUDevice;

            public ObservableCollection<DeviceDFU> DFUDevices { get; private set; }
            public DeviceDFU SelectedDFUDevice { get; set; }
            public ICommand DownloadDFUCommand { get; set; }
            public bool IsEnabledDownloadBtn { get; set; }

            public DeviceDFUViewModel()
            {
                DFUDevices = new ObservableCollection<DeviceDFU>();
                // Subscribed before LoadDFUDevices runs, so the first load triggers the
                // auto-selection and the button update.
                DFUDevices.CollectionChanged += DFUDevices_CollectionChanged;

                DownloadDFUCommand = new RelayCommand(OnDownloadDFUCommand);

                LoadDFUDevices();
            }

            private void DFUDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                // The selection is filled only when none exists. Clear raises a Reset with zero
                // items, which just refreshes the button state.
                if (SelectedDFUDevice == null && DFUDevices.Count > 0)
                    SelectedDFUDevice = DFUDevices[0];

                EnabledDownloadButton();
            }

            public string DownloadFileNameText
            {
                get
                {
                    return _DownloadFileNameText;
                }
                // Each change of path checks the button again, since enabling it depends on the
                // file existing.
                set
                {
                    if (value != _DownloadFileNameText)
                    {
                        _DownloadFileNameText = value;
                        OnPropertyChanged("DownloadFileNameText");
                        EnabledDownloadButton();
                    }
                }
            }

            public bool DownloadProgress
            {
                get
                {
                    return _DownloadProgress;
                }
                set
                {
                    if (value != _DownloadProgress)
                    {
                        _DownloadProgress = value;
                        OnPropertyChanged("DownloadProgress");
                    }
                }
            }

            private void LoadDFUDevices()
            {
                // The native call writes port names into this buffer and takes its capacity, 1000
                // characters, as the size limit.
                var comPortBuilder = new StringBuilder(1000);

                int noOfDevices = NativeMethods.Code_GetDFUDevices(comPortBuilder, ((uint)comPortBuilder.Capacity));

                string str = comPortBuilder.ToString();
                // Names arrive run together. Splitting on "COM" and dropping empty pieces turns
                // "COM3COM12" into "3" and "12", which the loop prefixes again to make "COM3" and
                // "COM12".
                string[] strData = str.Split(new string[] { "COM" }, StringSplitOptions.RemoveEmptyEntries);

                // Cleared first, so a reload after recovery replaces the list instead of adding
                // the same ports twice.
                DFUDevices.Clear();
                foreach (var data in strData)
                {
                    DeviceDFU deviceData = new DeviceDFU("COM" + data);
                    // Every device reports its status back through this view model's handler.
                    deviceData.OnDownloadStatusHandler += OnDownloadStatusHandler;

                    DFUDevices.Add(deviceData);
                }
            }

            private async void OnDownloadDFUCommand()
            {
                string cortexTempDirectory = System.IO.Path.GetTempPath() + "CortexTools3\\BSRecovery\\";
                List<string> unZippedFiles = new List<string>();
                // The folder is deleted recursively first, so files from an earlier package are
                // not handed to the native recovery along with the new ones.
                if (Directory.Exists(cortexTempDirectory))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(cortexTempDirectory);
                    dirInfo.Delete(true);
                }

                using (ZipFile zip = ZipFile.Read(DownloadFileNameText))
                {
                    foreach (ZipEntry file in zip)
                    {
                        // .json entries are left out of the extracted set.
                        if (System.IO.Path.GetExtension(file.FileName) == ".json")
                            continue;

                        // Entries whose names resolve to a path outside the temp folder are
                        // skipped.
                        if (!IsInsideDirectory(cortexTempDirectory, file.FileName))
                            continue;

                        // OverwriteSilently lets an entry replace an existing file at the same
                        // path without prompting.
                        file.Extract(cortexTempDirectory, ExtractExistingFileAction.OverwriteSilently);
                        unZippedFiles.Add(cortexTempDirectory + file.FileName);
                    }
                }

                // The native call runs on the thread pool so the UI thread stays free. The port
                // name and the folder go in as StringBuilders, and the device's callback reports
                // progress while the call runs.
                await Task.Run(() =>
                {
                    NativeMethods.Code_PerformDFURecovery(new StringBuilder(SelectedDFUDevice.PortName),
                                                                            new StringBuilder(cortexTempDirectory),
                                                                            SelectedDFUDevice.downloadProgressNotification);
                });

                // Once the await completes, the device list is reloaded and the progress flag is
                // set to false.
                LoadDFUDevices();
                OnDownloadStatusHandler(this, false);
            }

            /// <summary>
            /// Both paths are resolved to full form and compared by prefix, ignoring case. The
            /// trailing separator matters: without it, a sibling folder such as BSRecovery2 would
            /// match the BSRecovery prefix. Example: base C:\Temp\CortexTools3\BSRecovery\ with
            /// entry ..\x.bin resolves to C:\Temp\CortexTools3\x.bin, which lacks the prefix, so
            /// the result is false.
            /// </summary>
            private static bool IsInsideDirectory(string baseDirectory, string entryName)
            {
                string basePath = System.IO.Path.GetFullPath(baseDirectory);
                if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    basePath += System.IO.Path.DirectorySeparatorChar;

                string targetPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, entryName));
                return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }

            private void OnDownloadStatusHandler(object sender, bool DownloadStatus)
            {
                // The callback is called from inside the Task.Run native call, so it may run off
                // the UI thread. The bound flag is therefore set through the application
                // dispatcher.
                var _uiDispatcher = System.Windows.Application.Current.Dispatcher;
                _uiDispatcher.Invoke(new Action(() =>
                {
                    DownloadProgress = DownloadStatus;
                }));
            }

            private void EnabledDownloadButton()
            {
                // The property is auto-implemented, so the change notification is raised by hand
                // below.
                IsEnabledDownloadBtn = DFUDevices.Count > 0 &&
                                                !string.IsNullOrEmpty(DownloadFileNameText) &&
                                                File.Exists(DownloadFileNameText);

                OnPropertyChanged("IsEnabledDownloadBtn");
            }

        }

        public BaseDFURecovery()
        {
            InitializeComponent();

            // Every binding in the window resolves against this view model, which lists devices as
            // it is constructed.
            DataContext = new DeviceDFUViewModel();
        }

        /// <summary>
        /// Closes the window, the same as the cancel button.
        /// </summary>
        private void DownloadOpen_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
