/*
 * Checks that CodeDeviceFactory builds its devices from the pipe-separated entries in
 * NativeMethods.Readers. Reader name, ID and code come from separate fields, and
 * ResetModemFromVcomBulk moves only readers back to HID. The device collection is static and
 * shared, so the finally block clears the list and reloads. Other tests then start from an empty
 * collection.
 */
using System.Linq;
using Aspen.Mvvm.Device;
using Aspen.Mvvm.Domain;
using Xunit;

namespace CortexTools3.Tests
{
    public class DeviceTests
    {
        private const string Reader = "CR8200|CR8200|00001234|A1B2|USB_HID";
        private const string BaseStation = "USB HID|A271||C3D4|USB_KEYBOARD_BASE_STATION";

        [Fact]
        public void FactoryHoldsTheReadersTheDriverReports()
        {
            // The static list is cleared first so entries left by earlier tests don't add keys.
            NativeMethods.Readers.Clear();
            NativeMethods.Readers.AddRange(new[] { Reader, BaseStation });
            try
            {
                CodeDeviceFactory.LoadDevices();

                Assert.Equal(new[] { Reader, BaseStation }, CodeDeviceFactory.GetDeviceCollection.Keys);
                CodeDevice reader = CodeDeviceFactory.GetDeviceCollection[Reader];
                // The name joins the first field with the third after "ID:"; the base station's
                // empty third field leaves "USB HID ID:".
                Assert.Equal("CR8200 ID:00001234", reader.DeviceName);
                Assert.Equal("A1B2", reader.DeviceCode);
                Assert.True(reader.InUse);
                // Lookup by the full entry string returns the same instance, and an unknown key
                // gives null.
                Assert.Same(reader, CodeDeviceFactory.GetCodeExistingDeviceCommObj(Reader));
                Assert.Null(CodeDeviceFactory.GetCodeExistingDeviceCommObj("gone"));
                Assert.Equal("USB HID ID:", CodeDeviceFactory.GetDeviceCollection[BaseStation].DeviceName);
                Assert.Equal(1, new DefaultDeviceFactory().GetFakeItemsCommModeUSBKeyboardCount());

                // A reader switched to VCOM goes back to HID; a base station keeps its mode.
                reader.DeviceType = CommunicationMode.USB_VCOM;
                new HardwareDetector().ResetModemFromVcomBulk();
                Assert.Equal(CommunicationMode.USB_HID, reader.DeviceType);
                Assert.Equal(CommunicationMode.USB_KEYBOARD_BASE_STATION, CodeDeviceFactory.GetDeviceCollection[BaseStation].DeviceType);

                // Unplugged: the driver no longer lists it.
                NativeMethods.Readers.Remove(Reader);
                // After the entry is removed, refreshing marks the device as no longer in use.
                reader.RefreshReaderInfo();
                Assert.False(reader.InUse);
            }
            finally
            {
                NativeMethods.Readers.Clear();
                CodeDeviceFactory.LoadDevices();
            }
            // After reloading from the empty list, the collection holds no devices.
            Assert.Empty(CodeDeviceFactory.GetDeviceCollection);
        }
    }
}
