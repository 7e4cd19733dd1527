/*
 * Represents one attached reader, built from a single pipe-separated description line from the
 * driver. The constructor stores that line unchanged in DeviceInfo and parses it with ReadInfo.
 * RefreshReaderInfo later asks CodeDeviceFactory.ReadDriverDevices for the current lines and
 * parses again only on an exact match, which also sets InUse. Setting DeviceStatus raises
 * OnDeviceStatusUpdate, and SwitchMode only changes DeviceType in memory.
 */
using System;
using System.Text;

namespace Aspen.Mvvm.Domain
{
    /// <summary>
    /// ReadInfo parses the fifth description field with Enum.Parse, which is case-sensitive here,
    /// so the text must equal a member name such as "USB_HID". Any other text throws
    /// ArgumentException.
    /// </summary>
    public enum CommunicationMode
    {
        USB_HID,
        USB_VCOM,
        USB_KEYBOARD_BASE_STATION,
    }

    public enum DeviceStatusOptions
    {
        Unknown,
        Ready,
    }

    /// <summary>
    /// Communication object of a reader, as handed out by the device factory.
    /// </summary>
    public interface ICodeDeviceComm
    {
    }

    /// <summary>
    /// One attached reader, read from the driver's description of it:
    /// "RawDeviceName|ModelName|SerialNumber|DeviceCode|CommunicationMode".
    /// </summary>
    public class CodeDevice : ICodeDeviceComm
    {
        public class DeviceStatusArgs : EventArgs
        {
        }

        public delegate void UploadImageCompletedHandler(object sender, IntPtr imageData, uint imageDataLength, string imageType);

        public event EventHandler<DeviceStatusArgs> OnDeviceStatusUpdate;
        public event UploadImageCompletedHandler OnUploadImageCompleted;

        private DeviceStatusOptions deviceStatus = DeviceStatusOptions.Unknown;

        /// <summary>
        /// An empty description splits into one field, so ReadInfo blanks every name. InUse stays
        /// false and DeviceType keeps its default, USB_HID.
        /// </summary>
        public CodeDevice() : this(string.Empty)
        {
        }

        public CodeDevice(string deviceInfo)
        {
            // Stored before parsing and never changed afterwards, because RefreshReaderInfo and
            // the factory lookup match devices by this exact string.
            DeviceInfo = deviceInfo;
            ReadInfo(deviceInfo);
        }

        public static string GetDriverVersion()
        {
            var version = new StringBuilder(64);
            // The buffer's capacity, 64, is passed as the length limit, and the returned text is
            // whatever the native call wrote into it.
            NativeMethods.Code_GetDriverVersion(version, (uint)version.Capacity);
            return version.ToString();
        }

        public string DeviceInfo { get; }
        public string DeviceName { get; set; }
        public string ModelName { get; private set; }
        public string RawDeviceName { get; private set; }
        public string SerialNumber { get; set; }
        public string DeviceCode { get; private set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// True while the driver still lists this reader.
        /// </summary>
        public bool InUse { get; private set; }
        public CommunicationMode DeviceType { get; set; }
        /// <summary>
        /// Mirrors DeviceType, so SwitchMode and ReadInfo change this value too.
        /// </summary>
        public CommunicationMode ActualCommMode => DeviceType;

        public DeviceStatusOptions DeviceStatus
        {
            get { return deviceStatus; }
            set
            {
                deviceStatus = value;
                // The event fires on every set, even when the new status equals the old one.
                OnDeviceStatusUpdate?.Invoke(this, new DeviceStatusArgs());
            }
        }

        /// <summary>
        /// Switches a keyboard base station between keyboard (true) and HID (false) mode.
        /// </summary>
        public void SwitchMode(bool keyboardMode)
        {
            // Only the in-memory type changes here. A later RefreshReaderInfo that matches this
            // reader parses the mode from DeviceInfo again, which overwrites this value.
            DeviceType = keyboardMode ? CommunicationMode.USB_KEYBOARD_BASE_STATION : CommunicationMode.USB_HID;
        }

        /// <summary>
        /// Reads this reader's description from the driver again.
        /// </summary>
        public void RefreshReaderInfo()
        {
            // InUse is cleared first, so it stays false unless some driver line equals DeviceInfo
            // character for character. A reader whose description changed in any field counts as
            // gone.
            InUse = false;
            foreach (string info in CodeDeviceFactory.ReadDriverDevices())
            {
                if (info == DeviceInfo)
                {
                    ReadInfo(info);
                }
            }
        }

        private void ReadInfo(string info)
        {
            string[] fields = info.Split('|');
            // A description with fewer than five fields blanks the strings and returns without
            // touching DeviceType or InUse. Fields after the fifth are ignored.
            if (fields.Length < 5)
            {
                DeviceName = ModelName = RawDeviceName = SerialNumber = DeviceCode = string.Empty;
                return;
            }
            RawDeviceName = fields[0];
            ModelName = fields[1];
            SerialNumber = fields[2];
            DeviceCode = fields[3];
            // If this parse throws, fields 0 to 3 have already been assigned, while DeviceName and
            // InUse have not.
            DeviceType = (CommunicationMode)Enum.Parse(typeof(CommunicationMode), fields[4]);
            // For example, "R1|M5|123|C9|USB_HID" gives the DeviceName "R1 ID:123".
            DeviceName = RawDeviceName + " ID:" + SerialNumber;
            InUse = true;
        }
    }
}
