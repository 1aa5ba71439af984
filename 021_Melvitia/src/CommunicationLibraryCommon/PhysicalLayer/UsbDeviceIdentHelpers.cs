/*
 * DeviceIdents of the USB devices the communication service lists and reports: FTDI D2XX devices by
 * their serial number, USB HID loggers (VID 0xA600, PID 0xE700) by their HID serial number, and the
 * MSP430 bootloader (VID 0x2047, PID 0x0200). The device type of an FTDI or HID logger is found by
 * AutodetectPing, so its ident is an UnknownDeviceIdent on that connection. A Windows USB device ID
 * reads "USB\VID_xxxx&PID_xxxx\serial".
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols;

namespace Melvitia.CommunicationLibraryCommon.PhysicalLayer
{
    internal static class Win32UsbDeviceId
    {
        private static readonly Regex idRegex = new Regex(@"VID_([0-9A-F]{4})&PID_([0-9A-F]{4})\\+([^\\]+)$", RegexOptions.IgnoreCase);

        public static bool TryParse(string deviceId, out string vid, out string pid, out string serialNumber)
        {
            vid = pid = serialNumber = null;
            Match m = deviceId == null ? Match.Empty : idRegex.Match(deviceId);
            if (!m.Success)
                return false;
            vid = m.Groups[1].Value.ToUpperInvariant();
            pid = m.Groups[2].Value.ToUpperInvariant();
            serialNumber = m.Groups[3].Value;
            return true;
        }
    }

    public static class FtdiD2xxSerialNumberHelper
    {
        public const string FTDI_VENDOR_ID = "0403";

        /// <summary>
        /// Null for an empty serial number
        /// </summary>
        public static DeviceIdent CreateDeviceIdentFromD2xxSerialNumber(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
                return null;
            return new UnknownDeviceIdent { ConnIdent = new ConnectionIdentFtdid2xx { SerialNumber = serialNumber } };
        }

        /// <summary>
        /// Null when the ID is not an FTDI device's
        /// </summary>
        public static DeviceIdent CreateDeviceIdentFromWin32UsbHubDeviceId(string deviceId)
        {
            string vid, pid, serialNumber;
            if (!Win32UsbDeviceId.TryParse(deviceId, out vid, out pid, out serialNumber) || vid != FTDI_VENDOR_ID)
                return null;
            return CreateDeviceIdentFromD2xxSerialNumber(serialNumber);
        }
    }

    public static class UsbHIDHelper
    {
        public const int ULOGGER_VID = 0xA600;
        public const int ULOGGER_PID = 0xE700;
        public const int MSP_BOOTLOADER_VID = 0x2047;
        public const int MSP_BOOTLOADER_PID = 0x0200;

        public static DeviceIdent CreateULoggerDeviceIdentFromHidSn(string hidSerialNumber)
        {
            return new UnknownDeviceIdent
            {
                ProtocolType = ProtocolTypesEnum.ULogger,
                ConnIdent = new ConnectionIdentUsbHid { VendorId = ULOGGER_VID.ToString("X4"), ProductId = ULOGGER_PID.ToString("X4"), SerialNumber = hidSerialNumber }
            };
        }

        public static DeviceIdent CreateMspBootloaderDeviceIdent()
        {
            return new MspBootloaderIdent
            {
                ConnIdent = new ConnectionIdentUsbHid { VendorId = MSP_BOOTLOADER_VID.ToString("X4"), ProductId = MSP_BOOTLOADER_PID.ToString("X4") }
            };
        }

        /// <summary>
        /// Null when the ID is not a HID logger's, or no such logger is attached
        /// </summary>
        public static DeviceIdent CreateULoggerDeviceIdentFromWin32UsbHubDeviceIdWithEnumerateCheck(string deviceId)
        {
            string vid, pid, serialNumber;
            if (!Win32UsbDeviceId.TryParse(deviceId, out vid, out pid, out serialNumber)
                || vid != ULOGGER_VID.ToString("X4") || pid != ULOGGER_PID.ToString("X4"))
                return null;
            if (!HidLibrary.HidDevices.Enumerate(ULOGGER_VID, ULOGGER_PID).Any(d => d.DeviceSerialNumberAsStr == serialNumber))
                return null;
            return CreateULoggerDeviceIdentFromHidSn(serialNumber);
        }
    }
}
