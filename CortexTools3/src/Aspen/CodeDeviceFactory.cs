using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace Aspen.Mvvm.Domain
{
    /// <summary>
    /// Keeps the readers the driver reports, keyed by their DeviceInfo.
    /// </summary>
    public static class CodeDeviceFactory
    {
        public static Dictionary<string, CodeDevice> GetDeviceCollection { get; } = new Dictionary<string, CodeDevice>();

        /// <summary>
        /// Numbers the serials given to base stations that report none.
        /// </summary>
        public static int temporalCounter = 1;

        /// <summary>
        /// Fills the collection with the readers the driver reports now.
        /// </summary>
        public static void LoadDevices()
        {
            GetDeviceCollection.Clear();
            foreach (string info in ReadDriverDevices())
            {
                GetDeviceCollection[info] = new CodeDevice(info);
            }
        }

        public static ICodeDeviceComm GetCodeExistingDeviceCommObj(string deviceInfo)
        {
            return GetDeviceCollection.Values.FirstOrDefault(device => device.DeviceInfo == deviceInfo);
        }

        internal static string[] ReadDriverDevices()
        {
            var deviceInfos = new StringBuilder(4096);
            NativeMethods.Code_GetDevices(deviceInfos, (uint)deviceInfos.Capacity);
            return deviceInfos.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    public static class CurrentDeviceSingleton
    {
        public static CodeDevice Single { get; set; }
        public static IntPtr ShellPtr { get; set; }
        public static System.Configuration.Configuration CortexConfig { get; set; }
    }

    public class HardwareDetector
    {
        /// <summary>
        /// Puts readers that were switched to VCOM back into HID mode.
        /// </summary>
        public void ResetModemFromVcomBulk()
        {
            foreach (CodeDevice device in CodeDeviceFactory.GetDeviceCollection.Values)
            {
                if (device.DeviceType == CommunicationMode.USB_VCOM)
                {
                    device.DeviceType = CommunicationMode.USB_HID;
                }
            }
        }

        /// <summary>
        /// Returns the serial ports present now.
        /// </summary>
        public string[] UpdateComPorts()
        {
            return SerialPort.GetPortNames();
        }
    }
}

namespace Aspen.Mvvm.Device
{
    using Aspen.Mvvm.Domain;

    public class DefaultDeviceFactory
    {
        /// <summary>
        /// Counts the attached readers that are in USB keyboard mode.
        /// </summary>
        public int GetFakeItemsCommModeUSBKeyboardCount()
        {
            return CodeDeviceFactory.ReadDriverDevices().Count(info => new CodeDevice(info).DeviceType == CommunicationMode.USB_KEYBOARD_BASE_STATION);
        }
    }
}
