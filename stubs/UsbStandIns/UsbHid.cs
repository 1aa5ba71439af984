/*
 * Stand-in for the UsbHid library (namespaces UsbHid, UsbHid.USB.Classes, UsbHid.USB.Classes.Messaging),
 * which reaches USB HID devices through the Windows HID API. Only the members the communication library
 * calls are here. No USB device is attached on this machine: discovery finds none and a device never
 * connects, so nothing is ever received.
 */
using System;

namespace UsbHid
{
    using UsbHid.USB.Classes.Messaging;

    public class UsbHidDevice : IDisposable
    {
        public delegate void DataReceivedDelegate(byte[] data);

        public event DataReceivedDelegate DataReceived;

        public string DevicePath { get; private set; }

        public int VendorId { get; private set; }

        public int ProductId { get; private set; }

        public string SerialNumber { get; private set; }

        public bool IsDeviceConnected { get; private set; }

        public UsbHidDevice(int vid, int pid, string serialNumber)
        {
            VendorId = vid;
            ProductId = pid;
            SerialNumber = serialNumber;
        }

        public UsbHidDevice(string devicePath, ushort vid, ushort pid)
        {
            DevicePath = devicePath;
            VendorId = vid;
            ProductId = pid;
        }

        /// <summary>
        /// Connects to the device; false when it is not attached (always here)
        /// </summary>
        public bool Connect()
        {
            IsDeviceConnected = false;
            return IsDeviceConnected;
        }

        public void Disconnect()
        {
            IsDeviceConnected = false;
        }

        /// <summary>
        /// Sends one report; false when the device is not connected
        /// </summary>
        public bool SendMessage(CommandMessage message)
        {
            return IsDeviceConnected;
        }

        public void Dispose()
        {
            Disconnect();
            DataReceived = null;
        }
    }
}

namespace UsbHid.USB.Classes
{
    public static class DeviceDiscovery
    {
        /// <summary>
        /// Fills device paths of attached HID devices: none here
        /// </summary>
        public static bool FindHidDevices(ref string[] listOfDevicePathNames, ref int numberOfDevicesFound)
        {
            numberOfDevicesFound = 0;
            return false;
        }
    }
}

namespace UsbHid.USB.Classes.Messaging
{
    public class CommandMessage
    {
        public byte[] MessageData { get; private set; }

        public CommandMessage(byte[] data)
        {
            MessageData = data;
        }
    }
}
