/*
 * Adapts System.IO.Ports.SerialPort to Communication. The port object is created once in the
 * constructor and set up through the parameter hooks: the port name only through the closed-only
 * hook, and the line settings on every change. RTS and DTR are raised on open and lowered on
 * close, each write first drops pending data in both directions, and a read with nothing pending
 * returns 0 instead of timing out.
 */
using System;
using System.IO.Ports;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    /// <summary>
    /// Wraper for SerialPort class
    /// </summary>
    public class CommunicationSerialPort : Communication
    {
        private SerialPort sp;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="timeouts"></param>
        public CommunicationSerialPort(PhysicalLayerTimeouts timeouts)
            : base(timeouts)
        {
            sp = new SerialPort();
            // With ReadTimeout 0, a read with no buffered bytes throws TimeoutException at once,
            // which InternalRead turns into 0. WriteTimeout -1 is SerialPort.InfiniteTimeout, so a
            // write blocks until it completes.
            sp.ReadTimeout = 0;
            sp.WriteTimeout = -1;
        }

        /// <summary>
        /// Return true if interface is opened
        /// </summary>
        /// <returns></returns>
        protected override Boolean InternalIsOpen()
        {
            return sp.IsOpen;
        }

        /// <summary>
        /// Open interface
        /// </summary>
        protected override void InternalOpen()
        {
            if (IsOpen())
            {
                return;
            }

            // RTS and DTR are raised before opening and lowered again if opening throws; the
            // exception then goes on to the base retry loop.
            sp.RtsEnable = true;
            sp.DtrEnable = true;

            try
            {
                sp.Open();
            }
            catch
            {
                sp.RtsEnable = false;
                sp.DtrEnable = false;
                throw;
            }
        }

        /// <summary>
        /// Close interface
        /// </summary>
        protected override void InternalClose()
        {
            // The lines are lowered before the optional WaitBeforeClose pause and before the
            // close.
            sp.RtsEnable = false;
            sp.DtrEnable = false;

            if (timeouts.WaitBeforeClose > 0)
            {
                System.Threading.Thread.Sleep(timeouts.WaitBeforeClose);
            }

            sp.Close();
        }

        /// <summary>
        /// Write bytes to interface
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        protected override void InternalWrite(Byte[] buffer, Int32 offset, Int32 count)
        {
            // discard old communication
            sp.DiscardOutBuffer();
            // Dropping input here means the next Read sees only bytes that arrive after this
            // write, not leftovers from an earlier exchange.
            sp.DiscardInBuffer();

            sp.Write(buffer, offset, count);
        }

        /// <summary>
        /// Interface read buffer size
        /// </summary>
        public override int ReadBufferSize
        {
            get
            {
                return sp.ReadBufferSize;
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
            try
            {
                return sp.Read(buffer, offset, count);
            }
            catch (TimeoutException)
            {
                return 0;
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
            sp.Dispose();
            sp = null;
        }

        protected override Type GetConnectionIdentType()
        {
            return typeof(ConnectionIdentSerialPort);
        }

        protected override void CheckNewConnIdent(ConnectionIdent newConnIdent)
        {
            var connIdent = (newConnIdent as ConnectionIdentSerialPort);
            if (connIdent.NameSerialPort == null
                || connIdent.Baudrate == 0)
            {
                throw new ArgumentNullException("Some argument of new ConnectionIdent is null.");
            }
        }

        protected override void ApplyNewConnIdentClosedCommNeeded()
        {
            // SerialPort refuses a new PortName while open. The base calls this hook only on the
            // first set, or after closing the port when the comparer reports a change.
            sp.PortName = (currentConnIdent as ConnectionIdentSerialPort).NameSerialPort;
        }

        protected override void ApplyNewConnIdent()
        {
            var connIdent = (currentConnIdent as ConnectionIdentSerialPort);
            // These four settings are applied on every accepted change and may be set while the
            // port is open.
            sp.BaudRate = connIdent.Baudrate;
            sp.DataBits = connIdent.Databits;
            sp.Parity = connIdent.Parity;
            sp.StopBits = connIdent.StopBits;
        }
    }
}
