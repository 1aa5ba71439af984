/*
 * Implements the Communication transport over a USB HID device, turning the input reports it
 * pushes into a byte stream that callers pull. The device's DataReceived event appends each
 * report's payload to a MemoryStream at writePosition, and InternalRead consumes from
 * readPosition. Both positions and the stream are guarded by bufferLocker, because the event and
 * reads can run on different threads. Each write or Flush empties the stream first, so bytes
 * received before a command are dropped and only later data can be read.
 */
using System;
using System.Threading;
using System.IO;
using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using UsbHid;
using UsbHid.USB.Classes.Messaging;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    public class CommunicationUsbHid : Communication
    {
        #region CommunicationUsbHid implementation

        private UsbHidDevice usbHidDevice;
        private bool isOpen;
        private MemoryStream buffer;
        /// <summary>
        /// Separate read and write cursors are kept because the MemoryStream has a single Position
        /// shared by the event handler and readers.
        /// </summary>
        private long readPosition;
        private long writePosition;
        private Object bufferLocker;

        public ConnectionIdentUsbHid ConnIdentUsbHID => (ConnectionIdentUsbHid)currentConnIdent;

        public CommunicationUsbHid(PhysicalLayerTimeouts timeouts) : base(timeouts)
        {
            isOpen = false;
            bufferLocker = new Object();
        }

        private void initBuffer()
        {
            if (buffer != null)
                buffer.Dispose();
            buffer = new MemoryStream();
            readPosition = 0;
            writePosition = 0;
        }

        /// <summary>
        /// Counts the bytes received but not yet read.
        /// </summary>
        public override int ReadBufferSize => (int)(buffer.Length - readPosition);

        protected override bool InternalIsOpen()
        {
            return isOpen;
        }

        protected override void InternalOpen()
        {
            lock (bufferLocker)
            {
                // Starting each open with an empty stream discards anything left from an earlier
                // session.
                initBuffer();
            }
            usbHidDevice = new UsbHidDevice(
                (int)ConnIdentUsbHID.VendorIdInt,
                (int)ConnIdentUsbHID.ProductIdInt,
                ConnIdentUsbHID.SerialNumber);
            // The handler is attached before Connect so that reports arriving right after
            // connecting are captured.
            usbHidDevice.DataReceived += new UsbHidDevice.DataReceivedDelegate(usbHidDevice_DataReceived);
            usbHidDevice.Connect();
            isOpen = true;
        }

        private void usbHidDevice_DataReceived(byte[] data)
        {
            // Byte 1 of each report gives the payload length and the payload starts at byte 2; for
            // example, a report with data[1] = 3 contributes data[2] through data[4].
            int actualSize = data[1];
            byte[] bytes = new byte[actualSize];
            Array.Copy(data, 2, bytes, 0, actualSize);
            lock (bufferLocker)
            {
                // Seeks to the append point, because reads may have moved Position.
                buffer.Position = writePosition;
                buffer.Write(bytes, 0, bytes.Length);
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
            if (aBuffer.Length < count + offset)
                throw new ArgumentException();
            lock (bufferLocker)
            {
                // Resetting the stream here, inside the same lock as the send, clears unread data
                // before the command goes out.
                initBuffer();
                byte[] bytes = new byte[count];
                Array.Copy(aBuffer, offset, bytes, 0, count);
                usbHidDevice.SendMessage(new CommandMessage(bytes));
            }
            // Waits 5 ms after each send before returning.
            Thread.Sleep(5);
        }

        protected override int InternalRead(byte[] aBuffer, int offset, int count)
        {
            if (aBuffer.Length < count + offset)
            {
                throw new ArgumentException();
            }
            int actualReadCount = 0;
            lock (bufferLocker)
            {
                buffer.Position = readPosition;
                long availableCount = buffer.Length - buffer.Position;
                // Reads at most what is available: with 10 bytes stored, readPosition 4 and count
                // 8, only 6 bytes are copied and 6 is returned, and 0 means nothing new has
                // arrived.
                if (availableCount >= count)
                {
                    actualReadCount = count;
                }
                else
                {
                    actualReadCount = (int)availableCount;
                }
                buffer.Read(aBuffer, offset, actualReadCount);
                readPosition = buffer.Position;
            }
            return actualReadCount;

        }

        /// <summary>
        /// Discards all received bytes that have not yet been read.
        /// </summary>
        public void Flush()
        {
            lock (bufferLocker)
            {
                initBuffer();
            }
        }

        protected override Type GetConnectionIdentType()
        {
            return typeof(ConnectionIdentUsbHid);
        }

        public override void Dispose()
        {
            isOpen = false;
            usbHidDevice?.Dispose();
            buffer?.Dispose();
        }

        #endregion
    }
}
