/*
 * Provides the transport-independent half of a physical link: the public Open, Close, Reset,
 * Write, Read and SetCommunicationParam methods check state and arguments, log traffic, and then
 * call the protected Internal* members that each transport overrides. Open, Close, Write and Read
 * all require that SetCommunicationParam has first stored a connection identity. Open retries a
 * failing InternalOpen with a pause between attempts, and Close rethrows transport failures as
 * DevCommException. A change of parameters may close the interface and then runs two override
 * hooks in a fixed order; reopening is left to the caller.
 */
using System;
using System.Linq;
using System.Threading;
using Melvitia.ServiceUtils;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    /// <summary>
    /// Represent communication with device
    /// </summary>
    public abstract class Communication : IDisposable
    {
        /// <summary>
        /// Null until the first accepted SetCommunicationParam call; after that it holds a clone of
        /// the caller's identity, which each transport casts to its own identity type.
        /// </summary>
        protected ConnectionIdent currentConnIdent;
        /// <summary>
        /// Supplies the retry limit and pause used by Open; transports also read their own waits
        /// from it, such as the pause before closing.
        /// </summary>
        protected PhysicalLayerTimeouts timeouts;

        private IntfEqualityComparer intfEqC;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="timeouts"></param>
        public Communication(PhysicalLayerTimeouts timeouts)
        {
            intfEqC = new IntfEqualityComparer();
            currentConnIdent = null;
            this.timeouts = timeouts;
        }

        /// <summary>
        /// Return true if interface is opened
        /// </summary>
        /// <returns></returns>
        public Boolean IsOpen()
        {
            // an interface whose parameters were never set was never opened
            return currentConnIdent != null && InternalIsOpen();
        }

        /// <summary>
        /// Open interface if needed
        /// </summary>
        public void Open()
        {
            // Opening without parameters fails here with InvalidOperationException, before any
            // attempt is counted.
            CheckCommParsSet();

            int attempts = 0;
            bool success = false;

            // Retries until InternalOpen returns without throwing. With OpenCommMaxAttempts = 3,
            // failures one and two each sleep OpenCommWaitBeforeNextAttempt, and the third throws
            // at once with the last exception as inner cause; a limit of 0 or 1 gives up on the
            // first failure.
            while (!success)
            {
                try
                {
                    InternalOpen();
                    success = true;
                }
                catch (Exception ex)
                {
                    attempts++;

                    if (attempts >= timeouts.OpenCommMaxAttempts)
                        throw DevCommException.Create(
                            string.Format("Attemping to open communication interface interrupted after ({0}) attempt(s).", attempts),
                            ex, DevCommErrorEnum.CannotOpenCommIntf);

                    Thread.Sleep(timeouts.OpenCommWaitBeforeNextAttempt);
                }
            }
        }

        /// <summary>
        /// Close interface if needed
        /// </summary>
        public void Close()
        {
            CheckCommParsSet();

            // Any exception from the transport, including its own status errors, is rethrown as
            // DevCommException with CannotCloseCommIntf.
            try
            {
                InternalClose();
            }
            catch (Exception ex)
            {
                throw DevCommException.Create(ex, DevCommErrorEnum.CannotCloseCommIntf);
            }
        }

        /// <summary>
        /// Closes only when open, so resetting a closed interface just opens it; without parameters
        /// IsOpen is false and Open then throws InvalidOperationException.
        /// </summary>
        public void Reset()
        {
            if (IsOpen())
            {
                Close();
            }

            Open();
        }

        /// <summary>
        /// Write bytes to interface (synchronously)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public void Write(Byte[] buffer, Int32 offset, Int32 count)
        {
            CheckCommParsSet();

            if (!IsOpen())
            {
                throw new InvalidOperationException("Interface is closed.");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("Parameter buffer is null.");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("Parameter offset is negative.");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("Parameter count is negative.");
            }

            // Rejects ranges that run past the end of the buffer. Example: Length 10, offset 6,
            // count 5 gives 10 - 6 = 4 < 5 and throws, while count 4 passes. A count of zero is
            // allowed and reaches the transport.
            if (buffer.Length - offset < count)
            {
                throw new ArgumentException("Buffer is not enought large to store count bytes from offset.");
            }

            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, string.Format(
                    "Communication.Write: Before calling InternalWrite: buffer.length = {0}, offset = {1}, count = {2}",
                    buffer.Length, offset, count));

            InternalWrite(buffer, offset, count);

            // Logs only the bytes written, buffer[offset] through buffer[offset + count - 1], and
            // only if InternalWrite returned without throwing.
            CommunicationLog.AppendData(string.Format(
                    "Communication.Write: After calling InternalWrite: write bytes count: {0}",
                    count), buffer.Skip(offset).Take(count).ToArray());
        }

        /// <summary>
        /// Read bytes from interface (synchronously)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
        {
            CheckCommParsSet();

            if (!IsOpen())
            {
                throw new InvalidOperationException("Interface is closed.");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("Parameter buffer is null.");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("Parameter offset is negative.");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("Parameter count is negative.");
            }

            if (buffer.Length - offset < count)
            {
                throw new ArgumentException("Buffer is not enought large to store count bytes from offset.");
            }

            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, string.Format(
                "Communication.Read: Before calling InternalRead: buffer.length = {0}, offset = {1}, count = {2}",
                buffer.Length, offset, count));

            // readCount may be less than count, including 0 when a transport reports that nothing
            // arrived. The copy for the log relies on InternalRead storing its bytes at offset and
            // returning no more than count.
            int readCount = InternalRead(buffer, offset, count);
            byte[] readByte = new byte[readCount];

            Array.Copy(buffer, offset, readByte, 0, readCount);

            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, string.Format(
                    "Communication.Read: After calling InternalRead: read bytes count: {0}", readCount));

            CommunicationLog.AppendData(string.Format(
                "Communication.Read: After calling InternalRead: read bytes count: {0}", readCount), readByte);           

            return readCount;
        }

        /// <summary>
        /// Set communication parameters
        /// </summary>
        /// <param name="newConnIdent"></param>
        public void SetCommunicationParam(ConnectionIdent newConnIdent)
        {
            if (newConnIdent == null)
            {
                throw new ArgumentNullException("ConnectionIdent must not be null.");
            }

            // The runtime type must equal GetConnectionIdentType exactly, so a subclass of the
            // expected identity type is rejected as well.
            if (newConnIdent.GetType() != GetConnectionIdentType())
            {
                throw new ArgumentException("ConnectionIdent is of illegal type");
            }

            // An identity equal to the stored one changes nothing: no validation, no close and no
            // hook runs.
            if (currentConnIdent != null && currentConnIdent.Equals(newConnIdent))
            {
                return;
            }

            // Transport validation runs before anything is stored, so a rejected identity leaves
            // the old identity and the open state as they were.
            CheckNewConnIdent(newConnIdent);

            // On the first call nothing can be open yet, so both hooks run after the clone is
            // stored.
            if (currentConnIdent == null)
            {
                currentConnIdent = (ConnectionIdent)newConnIdent.Clone();

                ApplyNewConnIdentClosedCommNeeded();
                ApplyNewConnIdent();
            }
            else
            {
                bool ifNeedToClose = false;

                // When the comparer reports a difference, the interface is closed before the new
                // identity is stored, so the closed-only hook runs on a closed interface. It is
                // not reopened here; the caller must call Open again.
                ifNeedToClose = !intfEqC.Equals(currentConnIdent, newConnIdent);

                if (ifNeedToClose)
                {
                    if (IsOpen())
                    {
                        Close();
                    }
                }

                currentConnIdent = (ConnectionIdent)newConnIdent.Clone();

                if (ifNeedToClose)
                {
                    ApplyNewConnIdentClosedCommNeeded();
                }

                ApplyNewConnIdent();
            }
        }

        /// <summary>
        /// Interface read buffer size
        /// </summary>
        public abstract Int32 ReadBufferSize { get; }

        /// <summary>
        /// Dispose allocated resources (unmanaged)
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Get TickCount ellapsed time 
        /// </summary>
        /// <param name="currentTickCount"></param>
        /// <param name="startTickCount"></param>
        /// <returns></returns>
        public static Int32 GetElapsedTime(Int32 currentTickCount, Int32 startTickCount)
        {
            // Gives the milliseconds between two tick readings. Example: start 1000 and current
            // 1500 give 500; current 900 gives a negative difference, which is returned as
            // Int32.MaxValue so that any timeout comparison treats it as expired.
            Int32 comp = currentTickCount - startTickCount;

            if (comp < 0)
            {
                return Int32.MaxValue;
            }

            return comp;
        }

        /// <summary>
        /// Validation hook for a new identity, called before it is stored; the default accepts
        /// anything.
        /// </summary>
        protected virtual void CheckNewConnIdent(ConnectionIdent newConnIdent)
        {

        }

        /// <summary>
        /// Hook for settings that the transport can change only while closed; currentConnIdent
        /// already holds the new identity when it runs.
        /// </summary>
        protected virtual void ApplyNewConnIdentClosedCommNeeded()
        {

        }

        protected virtual void ApplyNewConnIdent()
        {

        }

        protected void CheckCommParsSet()
        {
            if (currentConnIdent == null)
            {
                throw new InvalidOperationException("Communication parameters was not set yet.");
            }
        }

        /// <summary>
        /// InternalRead returns the number of bytes it stored at offset; the serial and TCP/IP
        /// transports return 0 when nothing arrived in time.
        /// </summary>
        protected abstract Boolean InternalIsOpen();
        protected abstract void InternalOpen();
        protected abstract void InternalClose();
        protected abstract void InternalWrite(Byte[] buffer, Int32 offset, Int32 count);
        protected abstract Int32 InternalRead(Byte[] buffer, Int32 offset, Int32 count);
        protected abstract Type GetConnectionIdentType();
    }
}
