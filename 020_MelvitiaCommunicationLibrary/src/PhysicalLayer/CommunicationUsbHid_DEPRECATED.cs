using System;
using System.Linq;
using System.Threading;
using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Configurations;
using HidLibrary;
using System.IO;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    public class CommunicationUsbHid_DEPRECATED : Communication
    {
        #region Constants

        private const int HID_MSG_LEN = 64;
        private const int HID_HEADER_LEN = 2;
        private const int HID_DATA_LEN = HID_MSG_LEN - HID_HEADER_LEN;

        #endregion

        #region Member Variables

        // USB HID operation objects.
        bool isOpen; // default value assigned in constructor
        HidDevice dev;

        // USB HID Connection Ident interface.
        public ConnectionIdentUsbHid ConnIdentUsbHID { get { return (ConnectionIdentUsbHid)currentConnIdent; } }

        // Note: this is used to emulate the previous reading behavior.
        System.IO.MemoryStream readStream = new MemoryStream();

        #endregion

        #region Constructors and methods

        /// <summary>
        /// Constructor - Sets up all of the settings and objects needed to
        ///   communicate with a USB HID device.
        /// </summary>
        public CommunicationUsbHid_DEPRECATED(PhysicalLayerTimeouts timeouts) 
            : base(timeouts)
        {
            // Initialize the isOpen member to false.
            isOpen = false;
        }

        /// <summary>
        /// Returns the maximum size of the read buffer.                   
        /// (Abstract method implementation.
        /// </summary>
        public override int ReadBufferSize
        {
            get { return HID_DATA_LEN; }
        }

        /// <summary>
        /// Returns whether the USB-HID device is currently opened.
        /// (Abstract method implementation.
        /// </summary>
        protected override bool InternalIsOpen()
        {
            return isOpen;
        }

        /// <summary>
        /// Connects to the PC via USB-HID using the SNs specified by the user.
        /// (Abstract method implementation.
        /// </summary>
        protected override void InternalOpen()
        {
            // Query for HID devices.
            var devs = HidDevices.Enumerate( 
                ConnIdentUsbHID.VendorIdInt, 
                ConnIdentUsbHID.ProductIdInt);
            dev = devs.Where(o => o.DeviceSerialNumberAsStr == ConnIdentUsbHID.SerialNumber).FirstOrDefault();
            if (dev == null)
            {
                isOpen = false;
                throw new Exception(String.Format("HID device not found by VID, PID, SN."));
            }
            dev.OpenDevice(DeviceMode.Overlapped, DeviceMode.Overlapped, ShareMode.Exclusive);
            readStream.SetLength(0);
            isOpen = true;
        }

        /// <summary>
        /// Disconnects from the connected PC server USB-HID interface.
        /// (Abstract method implementation.
        /// </summary>
        protected override void InternalClose()
        {
            isOpen = false;
            if (dev != null && dev.IsOpen)
            {
                dev.CloseDevice();
                dev.Dispose();
                dev = null;
            }
            readStream.SetLength(0);
        }

        /// <summary>
        /// Writes multiple bytes to the PC server via USB-HID.
        /// (Abstract method implementation.
        /// </summary>
        protected override void InternalWrite(byte[] aBuffer, int offset, int count)
        {
            // Validate.
            if (count > HID_DATA_LEN)
            {
                throw new ArgumentException("HID write data length exceeded.");
            }
            Flush();

            // Setup the data to send.
            byte[] sendData = new byte[count + HID_HEADER_LEN];
            sendData[0] = HID_MSG_LEN - 1; // -1 because first byte is not counted in byte[].Length
            sendData[1] = (byte)count;
            Array.Copy(aBuffer, offset, sendData, HID_HEADER_LEN, count);

            // Send the data.
            if (!dev.Write(sendData, 1000))
            {
                throw new System.TimeoutException();
            }
        }

        /// <summary>
        /// Reads multiple bytes from USB-HID communications.
        /// (Abstract method implementation.
        /// </summary>
        protected override int InternalRead(byte[] aBuffer, int offset, int count)
        {
            // Setup.
            int currReadCount = 0;
            bool done = false;

            while(currReadCount < count && !done) {
                // Check for remaining data in the currently stored data.
                int nextByte = readStream.ReadByte();
                if (nextByte < 0)
                {
                    // No more data in the currently stored data, read more data.

                    HidDeviceData currData = dev.Read(1);
                    if (currData.Status == HidDeviceData.ReadStatus.Success)
                    {
                        readStream.SetLength(0);
                        readStream.Write(currData.Data, HID_HEADER_LEN, (int)currData.Data[1] /* data size */);
                        readStream.Seek(0, SeekOrigin.Begin);
                    }
                    else
                    {
                        done = true;
                    }
                } else {
                    aBuffer[offset + currReadCount++] = (byte)nextByte;
                }
            } 
            return currReadCount;
        }
        /// <summary>
        /// Removes all data from the internal read buffer.
        /// </summary>
        public void Flush()
        {
            readStream.SetLength(0);
        }

        /// <summary>
        /// Gets the connection ident used by this communciation layer.
        /// </summary>
        protected override Type GetConnectionIdentType()
        {
            return typeof(ConnectionIdentUsbHid);
        }

        /// <summary>
        /// Dispose.              
        /// </summary>
        public override void Dispose()
        {
            InternalClose();
            readStream.Close();
            readStream.Dispose();
        }

        #endregion
    }
}
