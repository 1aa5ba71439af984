/*
 * Communication over a USB HID device opened by its device path. Open resets a shared MemoryStream
 * and attaches a handler that appends every received report at writePosition, while reads consume
 * it from readPosition, so data arriving on the event thread queues until read. bufferLocker
 * guards the stream and both positions. Each write first discards all unread data, so a following
 * read returns only what arrived after that command. A static method lists attached HID devices
 * with vendor id 8263.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using UsbHid.USB.Classes;
using UsbHid.USB.Classes.Messaging;
using UsbHid;
using System.IO;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    public class CommunicationUsbHID : Communication
    {
        private UsbHidDevice usbHidDevice;
        private bool isOpen;

        /// <summary>
        /// The stream only grows; data is dropped only when initBuffer replaces it on Open, Write
        /// or Flush.
        /// </summary>
        private MemoryStream buffer;
        private long readPosition;
        private long writePosition;

        private Object bufferLocker;

        #region Properties

        public ConnectionIdentUsbHID_DEPRECATED ConnIdentUsbHID { get { return (ConnectionIdentUsbHID_DEPRECATED)currentConnIdent; } }

        #endregion

        public CommunicationUsbHID(PhysicalLayerTimeouts timeouts)
            : base(timeouts)
        {
            isOpen = false;
            bufferLocker = new Object();
        }

        private void initBuffer()
        {
            if (buffer != null)
            {
                buffer.Dispose();
            }
            buffer = new MemoryStream();
            readPosition = 0;
            writePosition = 0;
        }

        /// <summary>
        /// Bytes received but not yet read; before the first Open the buffer is null.
        /// </summary>
        public override int ReadBufferSize { get { return (int)(buffer.Length - readPosition); } }

        #region Public Methods implementing the IDevice interface


        protected override bool InternalIsOpen()
        {
            return isOpen;
        }

        protected override void InternalOpen()
        {
            lock (bufferLocker)
            {
                // The buffer is replaced before the handler is attached, so the handler never
                // finds it null.
                initBuffer();
            } 

            usbHidDevice = new UsbHidDevice(ConnIdentUsbHID.DevicePath, ConnIdentUsbHID.VendorIdInt, ConnIdentUsbHID.ProductIdInt);
            usbHidDevice.DataReceived += new UsbHidDevice.DataReceivedDelegate(usbHidDevice_DataReceived);
            usbHidDevice.Connect();

            isOpen = true;
        }


        private void usbHidDevice_DataReceived(Byte[] data)
        {
            lock (bufferLocker)
            {
                // InternalRead moves Position, so it is set back to writePosition; without this,
                // new data would overwrite unread bytes.
                buffer.Position = writePosition;
                buffer.Write(data, 0, data.Length);
                writePosition = buffer.Position;
            }
        }

        protected override void InternalClose()
        {
            isOpen = false;
            usbHidDevice.Disconnect();
            usbHidDevice.Dispose();
        }


        protected override void InternalWrite(byte[] aBuffer, int offset, int count)
        {
            // Only checks that offset plus count fits in the array.
            if (aBuffer.Length < count + offset)
            {
                throw new ArgumentException();
            }

            lock (bufferLocker)
            {
                // The lock also holds back the receive handler until the command is sent, so a
                // reply arriving meanwhile goes into the new buffer.
                initBuffer();

                byte[] newBuffer = new byte[count];
                Array.Copy(aBuffer, offset, newBuffer, 0, count);
                usbHidDevice.SendMessage(new CommandMessage(newBuffer));
            }

            // The 5 ms pause runs outside the lock, so the receive handler can store data during
            // it.
            Thread.Sleep(5);
        }

        protected override int InternalRead(byte[] aBuffer, int offset, int count)
        {
            if (aBuffer.Length < count + offset)
            {
                throw new ArgumentException();
            }

            int numOfReadBytes = 0;
            lock (bufferLocker)
            {
                // Returns at once with what is queued, possibly 0; for example, with 10 bytes
                // buffered, readPosition 4 and count 8, it copies 6 bytes and readPosition becomes
                // 10.
                buffer.Position = readPosition;
                long numOfBytesLeft = buffer.Length - buffer.Position;
                if (numOfBytesLeft >= count)
                {
                    numOfReadBytes = count;
                }
                else
                {
                    numOfReadBytes = (int)numOfBytesLeft;
                }

                buffer.Read(aBuffer, offset, numOfReadBytes);
                readPosition = buffer.Position;
            }

            return numOfReadBytes;
        }

        /// <summary>
        /// Discards all received data not yet read.
        /// </summary>
        public void Flush()
        {
            lock (bufferLocker)
            {
                initBuffer();
            } 
        }

        #endregion

        #region Protected and private Methods

        protected override Type GetConnectionIdentType()
        {
            return typeof(ConnectionIdentUsbHID_DEPRECATED);
        }

        #endregion

        #region Disposable implementation

        /// <summary>
        /// Unlike InternalClose, the device is disposed here without Disconnect.
        /// </summary>
        public override void Dispose()
        {
            isOpen = false;
            if (usbHidDevice != null)
            {
                usbHidDevice.Dispose();
            }

            if (buffer != null)
            {
                buffer.Dispose();
            }
        }

        #endregion

        /**
         * Returns true if number of devices is more than 0
         * 
         **/
        public static bool FindHidMelvitiaDevices(out List<ConnectionIdentUsbHID_DEPRECATED> listUsbHIDDevices)
        {

            listUsbHIDDevices = new List<ConnectionIdentUsbHID_DEPRECATED>();
            // Discovery fills up to this array of paths and sets the count found.
            string[] devices = new string[128];
            Int32 numOfDevicesfound = 0;
            DeviceDiscovery.FindHidDevices(ref devices, ref numOfDevicesfound);

            for (Int32 ind = 0; ind < numOfDevicesfound; ++ind)
            {
                ConnectionIdentUsbHID_DEPRECATED ci = new ConnectionIdentUsbHID_DEPRECATED(devices[ind]);
                if (ci.VendorIdInt == 8263)
                {
                    listUsbHIDDevices.Add(ci);
                }
            }

            // True when at least one device with that vendor id was found.
            return listUsbHIDDevices.Count > 0 ? true : false;
        }



    }
}
