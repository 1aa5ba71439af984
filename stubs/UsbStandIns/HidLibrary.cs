/*
 * Stand-in for HidLibrary (a fork with HidDevice.DeviceSerialNumberAsStr), which reaches USB HID devices
 * through the Windows HID API. Only the members the communication library calls are here. No USB device
 * is attached on this machine, so enumeration finds none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HidLibrary
{
    public enum DeviceMode
    {
        NonOverlapped = 0,
        Overlapped = 1
    }

    public enum ShareMode
    {
        Exclusive = 0,
        ShareRead = 1,
        ShareWrite = 2
    }

    public class HidDeviceData
    {
        public enum ReadStatus
        {
            Success = 0,
            WaitTimedOut = 1,
            WaitFail = 2,
            NoDataRead = 3,
            ReadError = 4,
            NotConnected = 5
        }

        public HidDeviceData(byte[] data, ReadStatus status)
        {
            Data = data;
            Status = status;
        }

        public byte[] Data { get; private set; }

        public ReadStatus Status { get; private set; }
    }

    public class HidDevice : IDisposable
    {
        internal HidDevice(string devicePath, string serialNumber)
        {
            DevicePath = devicePath;
            DeviceSerialNumberAsStr = serialNumber;
        }

        public string DevicePath { get; private set; }

        public string DeviceSerialNumberAsStr { get; private set; }

        public bool IsOpen { get; private set; }

        public void OpenDevice(DeviceMode readMode, DeviceMode writeMode, ShareMode shareMode)
        {
            IsOpen = true;
        }

        public void CloseDevice()
        {
            IsOpen = false;
        }

        /// <summary>
        /// Writes one report; false when it is not written
        /// </summary>
        public bool Write(byte[] data, int timeout)
        {
            return false;
        }

        public HidDeviceData Read(int timeout)
        {
            return new HidDeviceData(new byte[0], IsOpen ? HidDeviceData.ReadStatus.WaitTimedOut : HidDeviceData.ReadStatus.NotConnected);
        }

        public void Dispose()
        {
            CloseDevice();
        }
    }

    public static class HidDevices
    {
        /// <summary>
        /// Attached HID devices: none here
        /// </summary>
        private static readonly List<HidDevice> attached = new List<HidDevice>();

        public static IEnumerable<HidDevice> Enumerate(int vendorId, params int[] productIds)
        {
            return attached.ToList();
        }
    }
}
