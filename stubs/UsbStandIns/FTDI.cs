/*
 * Stand-in for the FTDI D2XX driver wrapper (Melvitia.CommunicationLibraryCommon.ExternalLibrary.FTDI),
 * which needs the native ftd2xx library and an FTDI USB device. Only the members the communication
 * library and the communication service call are here. No USB device is attached on this machine,
 * so the device list is empty and opening any serial number answers FT_DEVICE_NOT_FOUND.
 */
using System;

namespace Melvitia.CommunicationLibraryCommon.ExternalLibrary
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_OTHER_ERROR = 18
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;

            public string Description;
        }

        /// <summary>
        /// Failure to load the native D2XX library
        /// </summary>
        public class DllLoadFTD2xxException : Exception
        {
            public DllLoadFTD2xxException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Serial numbers of the attached devices: none here
        /// </summary>
        private static readonly string[] attachedSerialNumbers = new string[0];

        private string openedSerialNumber;

        public bool IsOpen
        {
            get { return openedSerialNumber != null; }
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)attachedSerialNumbers.Length;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            if (devicelist == null || devicelist.Length < attachedSerialNumbers.Length)
            {
                return FT_STATUS.FT_INVALID_PARAMETER;
            }

            for (int i = 0; i < attachedSerialNumbers.Length; i++)
            {
                devicelist[i] = new FT_DEVICE_INFO_NODE { SerialNumber = attachedSerialNumbers[i] };
            }

            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            if (Array.IndexOf(attachedSerialNumbers, serialnumber) < 0)
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }

            openedSerialNumber = serialnumber;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBaudRate(int baudRate)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetTimeouts(uint readTimeout, uint writeTimeout)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            return IsOpen ? FT_STATUS.FT_IO_ERROR : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            return IsOpen ? FT_STATUS.FT_IO_ERROR : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Close()
        {
            if (!IsOpen)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }

            openedSerialNumber = null;
            return FT_STATUS.FT_OK;
        }
    }
}
