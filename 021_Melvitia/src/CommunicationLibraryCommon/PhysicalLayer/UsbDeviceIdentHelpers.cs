using System;
using System.Linq;
using System.Text.RegularExpressions;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.DeviceIdentification;

namespace Melvitia.CommunicationLibraryCommon.PhysicalLayer
{
    /// <summary>
    /// Device identifications of the USB devices seen by the Windows device id of their USB hub node
    /// ("USB\VID_vvvv&amp;PID_pppp\serialnumber") or by their serial number
    /// </summary>
    internal static class UsbDeviceId
    {
        private static readonly Regex DEVICE_ID = new Regex(@"VID_([0-9A-F]{4})&PID_([0-9A-F]{4})\\(.+)$", RegexOptions.IgnoreCase);

        public static bool TryParse(string deviceId, out string vendorId, out string productId, out string serialNumber)
        {
            Match m = deviceId == null ? Match.Empty : DEVICE_ID.Match(deviceId);
            vendorId = m.Success ? m.Groups[1].Value.ToUpperInvariant() : null;
            productId = m.Success ? m.Groups[2].Value.ToUpperInvariant() : null;
            serialNumber = m.Success ? m.Groups[3].Value : null;
            return m.Success;
        }
    }

    /// <summary>
    /// ULoggers behind an FTDI D2XX USB serial chip
    /// </summary>
    public static class FtdiD2xxSerialNumberHelper
    {
        public const string FTDI_VENDOR_ID = "0403";
        public const string FTDI_PRODUCT_ID = "6001";

        /// <summary>
        /// Baud rate of a ULogger on its FTDI chip (assumed; no file of the project names it)
        /// </summary>
        public const int ULOGGER_BAUDRATE = 115200;

        /// <summary>
        /// The ULogger on the FTDI chip with serial number <paramref name="d2xxSerialNumber"/>; null when there is none.
        /// Its own serial number is learnt from its ping.
        /// </summary>
        public static DeviceIdent CreateDeviceIdentFromD2xxSerialNumber(string d2xxSerialNumber)
        {
            if (String.IsNullOrEmpty(d2xxSerialNumber))
            {
                return null;
            }

            return new ULoggerIdent
            {
                ConnIdent = new ConnectionIdentFtdid2xx { VendorId = FTDI_VENDOR_ID, ProductId = FTDI_PRODUCT_ID, SerialNumber = d2xxSerialNumber, Baudrate = ULOGGER_BAUDRATE }
            };
        }

        /// <summary>
        /// The FTDI device of a USB hub device id; null for another device.
        /// </summary>
        public static DeviceIdent CreateDeviceIdentFromWin32UsbHubDeviceId(string deviceId)
        {
            string vid, pid, sn;
            if (!UsbDeviceId.TryParse(deviceId, out vid, out pid, out sn) || vid != FTDI_VENDOR_ID || pid != FTDI_PRODUCT_ID)
            {
                return null;
            }

            return CreateDeviceIdentFromD2xxSerialNumber(sn);
        }
    }

    /// <summary>
    /// ULoggers (VID 0xA600, PID 0xE700) and the MSP430 bootloader (VID 0x2047, PID 0x0200) on USB HID
    /// </summary>
    public static class UsbHIDHelper
    {
        public const string ULOGGER_VENDOR_ID = "A600";
        public const string ULOGGER_PRODUCT_ID = "E700";
        public const string MSP_BOOTLOADER_VENDOR_ID = "2047";
        public const string MSP_BOOTLOADER_PRODUCT_ID = "0200";

        public static DeviceIdent CreateULoggerDeviceIdentFromHidSn(string serialNumber)
        {
            return new ULoggerIdent
            {
                ConnIdent = new ConnectionIdentUsbHid { VendorId = ULOGGER_VENDOR_ID, ProductId = ULOGGER_PRODUCT_ID, SerialNumber = serialNumber }
            };
        }

        public static DeviceIdent CreateMspBootloaderDeviceIdent()
        {
            return new MspBootloaderIdent
            {
                ConnIdent = new ConnectionIdentUsbHid { VendorId = MSP_BOOTLOADER_VENDOR_ID, ProductId = MSP_BOOTLOADER_PRODUCT_ID }
            };
        }

        /// <summary>
        /// The ULogger of a USB hub device id when a HID ULogger with that serial number is attached; else null.
        /// </summary>
        public static DeviceIdent CreateULoggerDeviceIdentFromWin32UsbHubDeviceIdWithEnumerateCheck(string deviceId)
        {
            string vid, pid, sn;
            if (!UsbDeviceId.TryParse(deviceId, out vid, out pid, out sn) || vid != ULOGGER_VENDOR_ID || pid != ULOGGER_PRODUCT_ID)
            {
                return null;
            }

            bool attached = HidLibrary.HidDevices.Enumerate(0xA600, new int[] { 0xE700 }).Any(d => d.DeviceSerialNumberAsStr == sn);

            return attached ? CreateULoggerDeviceIdentFromHidSn(sn) : null;
        }
    }
}
