/*
 * Adapts an FTDI driver object to Communication, opening a device by serial number and applying
 * its baud rate. The driver object is created lazily by InitFtdiIfNeeded, which the overrides call
 * before using it, and Dispose drops it so that a later use creates a new one. Driver status codes
 * other than FT_OK become plain exceptions, which the base class retries on open and wraps on
 * close. Nonzero offsets are handled by copying through temporary arrays, because the driver calls
 * used here take no offset.
 */
using System;
using System.Threading;

using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.ExternalLibrary;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    /// <summary>
    /// Wraper for FTDID2xx library
    /// </summary>
    public class CommunicationFTDID2xx : Communication
    {
        /// <summary>
        /// Null until first needed, and null again after Dispose.
        /// </summary>
        private FTDI ft;

        private void InitFtdiIfNeeded()
        {
            if (ft == null)
            {
                ft = new FTDI();
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="timeouts"></param>
        public CommunicationFTDID2xx(PhysicalLayerTimeouts timeouts): base(timeouts)
        {
        }

        /// <summary>
        /// Return true if interface is opened
        /// </summary>
        /// <returns></returns>
        protected override Boolean InternalIsOpen()
        {
            InitFtdiIfNeeded();
            return ft.IsOpen;
        }

        /// <summary>
        /// Open interface
        /// </summary>
        protected override void InternalOpen()
        {
            InitFtdiIfNeeded();

            // An already open device needs nothing more. The base IsOpen also needs the stored
            // identity, which is present because Open checks for it first.
            if (IsOpen())
            {
                return;
            }

            // The cast holds because SetCommunicationParam stores only identities of the type
            // GetConnectionIdentType returns.
            var connIdent = (currentConnIdent as ConnectionIdentFtdid2xx);

            FTDI.FT_STATUS status;

            status = ft.OpenBySerialNumber(connIdent.SerialNumber);

            if (status != FTDI.FT_STATUS.FT_OK)
            {
                throw new Exception("FTDID2xx failed to open, internal status: " + status.ToString());
            }

            // Timeouts are set only if setting the baud rate succeeded. Either failure closes the
            // device again before throwing, so the next attempt in the base retry loop starts from
            // a closed device.
            status = ft.SetBaudRate(connIdent.Baudrate);

            if (status == FTDI.FT_STATUS.FT_OK)
            {
                status = ft.SetTimeouts(1, 3000);
            }

            if (status != FTDI.FT_STATUS.FT_OK)
            {
                ft.Close();
                throw new Exception("FTDID2xx failed to configure, internal status: " + status.ToString());
            }
        }

        /// <summary>
        /// Close interface
        /// </summary>
        protected override void InternalClose()
        {
            InitFtdiIfNeeded();

            // Pauses for WaitBeforeClose milliseconds only when it is positive.
            if (timeouts.WaitBeforeClose > 0)
            {
                Thread.Sleep(timeouts.WaitBeforeClose);
            }

            FTDI.FT_STATUS status;

            status = ft.Close();

            if (status != FTDI.FT_STATUS.FT_OK)
            {
                throw new Exception("FTDID2xx failed to close, internal status: " + status.ToString());
            }
        }

        /// <summary>
        /// Write bytes to interface
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        protected override void InternalWrite(Byte[] buffer, Int32 offset, Int32 count)
        {
            InitFtdiIfNeeded();

            Byte[] bufferForFTDI;
            FTDI.FT_STATUS status;

            // The driver write starts at index 0, so a nonzero offset copies the range first.
            // Example: offset 4 and count 10 send a new 10-byte array holding buffer[4] through
            // buffer[13].
            if (offset == 0)
            {
                bufferForFTDI = buffer;
            }
            else
            {
                bufferForFTDI = new Byte[count];
                Array.Copy(buffer, offset, bufferForFTDI, 0, count);
            }

            UInt32 bytesWritten = 0;
            status = ft.Write(bufferForFTDI, count, ref bytesWritten);

            if (status != FTDI.FT_STATUS.FT_OK)
            {
                throw new Exception("Fail FTDID2xx written, internal status: " + status.ToString());
            }

            // A short write counts as a failure even when the driver status is OK.
            if (bytesWritten != count)
            {
                throw new Exception("Not all bytes written.");
            }
        }

        /// <summary>
        /// Read bytes from interface
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override Int32 InternalRead(Byte[] buffer, Int32 offset, Int32 count)
        {
            InitFtdiIfNeeded();

            FTDI.FT_STATUS status;

            UInt32 bytesRead = 0;

            // With offset 0 the driver reads straight into the caller's buffer; otherwise it reads
            // into a count-sized temporary, and only the bytesRead bytes received are copied to
            // offset.
            if (offset == 0)
            {
                status = ft.Read(buffer, (uint)count, ref bytesRead);

                if (status != FTDI.FT_STATUS.FT_OK)
                {
                    throw new Exception("Fail FTDID2xx read, internal status: " + status.ToString());
                }
            }
            else
            {
                Byte[] bufferRead = new Byte[count];

                status = ft.Read(bufferRead, (uint)count, ref bytesRead);

                if (status != FTDI.FT_STATUS.FT_OK)
                {
                    throw new Exception("Fail FTDID2xx read, internal status: " + status.ToString());
                }

                Array.Copy(bufferRead, 0, buffer, offset, bytesRead);
            }

            // May be fewer than count, including 0.
            return (int)bytesRead;
        }

        /// <summary>
        /// Interface read buffer size
        /// </summary>
        public override int ReadBufferSize
        {
            get
            {
                return 4096;
            }
        }

        /// <summary>
        /// Dispose unmanaged resources 
        /// </summary>
        public override void Dispose()
        {
            if (IsOpen())
            {
                Close();
            }
            ft = null;
        }

        protected override Type GetConnectionIdentType()
        {
            return typeof(ConnectionIdentFtdid2xx);
        }

        protected override void CheckNewConnIdent(ConnectionIdent newConnIdent)
        {
            var connIdent = (newConnIdent as ConnectionIdentFtdid2xx);
            // A null or empty serial number, or a zero baud rate, is rejected before the identity
            // is stored.
            if (connIdent.SerialNumber == null
                || connIdent.SerialNumber == ""
                || connIdent.Baudrate == 0)
            {
                throw new ArgumentNullException("Some argument of ConnectionIdent is null or not defined.");
            }
        }

        /// <summary>
        /// No closed-only hook is needed: the base closes the device when the comparer reports a
        /// change, and InternalOpen reads the serial number on the next open.
        /// </summary>
        protected override void ApplyNewConnIdent()
        {
            InitFtdiIfNeeded();

            var connIdent = (currentConnIdent as ConnectionIdentFtdid2xx);

            // The baud rate is sent to the driver even while the device is closed. A failure then
            // is ignored, because InternalOpen sets the baud rate again; only a failure while open
            // throws.
            FTDI.FT_STATUS status = ft.SetBaudRate(connIdent.Baudrate);

            if (status != FTDI.FT_STATUS.FT_OK && IsOpen())
            {
                throw new Exception("FTDID2xx failed to configure, internal status: " + status.ToString());
            }
        }
    }
}
