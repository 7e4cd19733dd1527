/*
 * Hosts an image inside a user control and reports changes as routed events. Setting
 * ImageDisplayed runs OnImageChanged, which, once a pending counter reaches zero, places the image
 * in ImageBox and raises the bubbling DisplayImage event through ImageAddedDisplay and
 * RaiseAddImageEvent. The constructor subscribes to the device from CurrentDeviceSingleton, and
 * its two callbacks decrement the same counter and detach handlers from that device.
 * OnSelectionChanged raises SelectionChanging on the application dispatcher and restarts a 500 ms
 * timer whose tick calls it again.
 */
using Aspen.Mvvm.Domain;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CortexTools3.View
{
    /// <summary>
    /// Interaction logic for ImageViewCtrl.xaml
    /// </summary>
    public partial class ImageViewCtrl : UserControl
    {
        /// <summary>
        /// Direct routing means only handlers attached to this control itself receive
        /// SelectionChanging; it does not travel up or down the element tree.
        /// </summary>
        public static readonly RoutedEvent SelectionChangingEvent =
            EventManager.RegisterRoutedEvent("SelectionChanging", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ImageViewCtrl));

        /// <summary>
        /// Registered under the name ImageDisplayed to match the CLR wrapper below; WPF calls
        /// OnImageChanged only when the new value differs from the old one.
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("ImageDisplayed", typeof(System.Windows.Controls.Image), typeof(ImageViewCtrl),
            new PropertyMetadata(new PropertyChangedCallback(OnImageChanged)));

        /// <summary>
        /// The registered name is DisplayImage while the field is ImageAddedEvent; bubbling routing
        /// passes the event from this control up through its ancestors.
        /// </summary>
        public static readonly RoutedEvent ImageAddedEvent =
           EventManager.RegisterRoutedEvent("DisplayImage", RoutingStrategy.Bubble,
              typeof(RoutedEventHandler), typeof(ImageViewCtrl));

        /// <summary>
        /// Holds the one repeat timer made by OnSelectionChanged; StopTimer clears it before a new
        /// one is created.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Counts image changes to skip: OnImageChanged ignores changes while it is above zero, and
        /// both device callbacks also decrement it. With no device callbacks, the first two
        /// ImageDisplayed changes take it from 2 to 1 to 0, and only the third reaches ImageBox.
        /// </summary>
        private int m_InternalUpdatePending = 2;

        /// <summary>
        /// Starts as a fixed label and is overwritten with the sender's DeviceName by the status
        /// callback, then compared with the selected device's name.
        /// </summary>
        private string nameInternal = "ImageViewCtrl.ImageBox";

        /// <summary>
        /// Empty until the upload callback records the sender's DeviceName.
        /// </summary>
        private string nameOfDevice = string.Empty;

        private CodeDevice deviceSelected = null;

        public ImageViewCtrl()
        {
            InitializeComponent();
            // When there is no current device, neither callback is attached, so only
            // ImageDisplayed changes can lower the counter.
            deviceSelected = CurrentDeviceSingleton.Single;
            if (deviceSelected is null)
                return;
            deviceSelected.OnDeviceStatusUpdate += DeviceSelected_OnDeviceStatusUpdate;
            deviceSelected.OnUploadImageCompleted += DeviceSelected_OnUploadImageCompleted;
        }

        /// <summary>
        /// Called by the device. Detaches itself when the sending device's name matches the
        /// selected device; otherwise it detaches from both events and drops the selected device.
        /// </summary>
        private void DeviceSelected_OnUploadImageCompleted(
            object sender, IntPtr imageData, uint imageDataLength, string imageType)
        {
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, so this
            // check passes on whatever thread raises the event.
            if (Dispatcher.CurrentDispatcher.CheckAccess()) {
                if (sender is CodeDevice device)
                    nameOfDevice = device.DeviceName;
                m_InternalUpdatePending--;
            }
            // The match uses nameOfDevice, which stays empty if the sender is not a CodeDevice.
            if (deviceSelected != null && deviceSelected.DeviceName == nameOfDevice)
                deviceSelected.OnUploadImageCompleted -= DeviceSelected_OnUploadImageCompleted;
            else if (deviceSelected != null)
            {
                deviceSelected.OnUploadImageCompleted -= DeviceSelected_OnUploadImageCompleted;
                deviceSelected.OnDeviceStatusUpdate -= DeviceSelected_OnDeviceStatusUpdate;
                deviceSelected = null;
            }
            SelectionChanging += ImageViewCtrl_SelectionChanging;
        }

        private void ImageViewCtrl_SelectionChanging(object sender, RoutedEventArgs e)
        {
        }

        private void DeviceSelected_OnDeviceStatusUpdate(object sender, CodeDevice.DeviceStatusArgs e)
        {
            if (Dispatcher.CurrentDispatcher.CheckAccess())
            {
                if (sender is CodeDevice device)
                    nameInternal = device.DeviceName;
                m_InternalUpdatePending--;
            }
            // After this branch the selected device is dropped in every case, so a second status
            // update has nothing to detach.
            if (deviceSelected != null && deviceSelected.DeviceName == nameInternal) {
                deviceSelected.OnUploadImageCompleted -= DeviceSelected_OnUploadImageCompleted;
                deviceSelected.OnDeviceStatusUpdate -= DeviceSelected_OnDeviceStatusUpdate;
            }
            deviceSelected = null;
        }

        public Image ImageDisplayed
        {
            get { return (Image)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public event RoutedEventHandler DisplayImage
        {
            add { AddHandler(ImageAddedEvent, value); }
            remove { RemoveHandler(ImageAddedEvent, value); }
        }

        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageViewCtrl imageCtrl = (ImageViewCtrl)d;
            // A negative counter, which is possible after both device callbacks run, also falls
            // through to the else branch.
            if (imageCtrl.m_InternalUpdatePending > 0)
            {
                imageCtrl.m_InternalUpdatePending--;
            }
            else
            {
                // A null value is replaced with a new empty Image, so ImageBox and the event
                // source are never null here.
                imageCtrl.ImageBox = (e.NewValue == null) ? new Image() : (Image)e.NewValue;
                // Runs ImageAddedDisplay at once with the new image as source, so it raises
                // DisplayImage to the stored subscribers.
                ImageAddedDisplay(imageCtrl, new RoutedEventArgs(ImageAddedEvent, imageCtrl.ImageBox));
            }
        }

        private static void ImageAddedDisplay(object sender, RoutedEventArgs e)
        {
            ImageViewCtrl usrCtrl = (ImageViewCtrl)sender;
            // The args built in OnImageChanged start unhandled, so this guard only matters for
            // other callers.
            if (usrCtrl != null && e.Handled == false)
            {
                if (e.Source == null)
                    return;
                if (e.Source is Image)
                    usrCtrl.RaiseAddImageEvent(e.Source as Image, e);
            }
        }

        protected virtual void RaiseAddImageEvent(Image added, RoutedEventArgs e)
        {
            // Marks the incoming args handled; the raised event uses fresh args that carry the
            // same image as Source.
            e.Handled = true;
            try
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(
                    ImageViewCtrl.ImageAddedEvent, added);
                RaiseEvent(newEventArgs);
            }
            catch (StackOverflowException)
            {
            }
        }

        public event RoutedEventHandler SelectionChanging
        {
            add { AddHandler(SelectionChangingEvent, value); }
            remove { RemoveHandler(SelectionChangingEvent, value); }
        }

        /// <summary>
        /// Hides UIElement.AddHandler here and forwards to the base method, which stores the
        /// handler.
        /// </summary>
        private void AddHandler(RoutedEvent selectionChangingEvent, RoutedEventHandler value)
        {
            base.AddHandler(selectionChangingEvent, value);
        }

        /// <summary>
        /// Hides UIElement.RemoveHandler here and forwards to the base method unchanged.
        /// </summary>
        private void RemoveHandler(RoutedEvent selectionChangingEvent, RoutedEventHandler value)
        {
            base.RemoveHandler(selectionChangingEvent, value);
        }

        protected void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Queued on the application dispatcher, so the event and the timer are set up on the
            // UI thread after the caller returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                RaiseSelectionChangingEvent();
                StopTimer();
                // Each tick stops this timer and calls OnSelectionChanged with the same args, so
                // SelectionChanging is raised again about every 500 ms.
                timer = new DispatcherTimer {
                    Interval = new TimeSpan(0, 0, 0, 0, 500)
                };
                EventHandler handler = null;
                handler = delegate (object sender, EventArgs args) {
                    StopTimer();
                    OnSelectionChanged(e);
                };
                timer.Tick += handler;
                timer.Start();
            }));
        }

        private void RaiseSelectionChangingEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(SelectionChangingEvent);
            RaiseEvent(newEventArgs);
        }

        private void RaiseEvent(RoutedEventArgs args)
        {
            base.RaiseEvent(args);
        }

        private void StopTimer()
        {
            if (timer != null) {
                timer.Stop();
                // Clearing the field makes a repeated call do nothing.
                timer = null;
            }
        }

        internal class ImageDataCMDs
        {
            /// <summary>
            /// Command name strings grouped as constants.
            /// </summary>
            public const string OpenViewer = "OpenViewerDisplay";
            public const string Clear = "Clear";
            public const string Save = "Save";
        }

        internal class ImageViewArgs
        {
            public string Data;
            public bool IsXMLFormattingMsgsEnabled;

            /// <summary>
            /// Defaults to empty data with the formatting flag on.
            /// </summary>
            public ImageViewArgs()
            {
                Data = string.Empty;
                IsXMLFormattingMsgsEnabled = true;
            }
        }
    }
}
