/*
 * Base for device protocols that talk over a shared Communication object. Send and Receive call
 * the subclass's InternalSend and InternalReceive. They turn any exception that is not already a
 * DevCommException into one with a send or receive error code, so callers retry on a single
 * exception type. The virtual hooks for after-send work, device error checks, expected-response
 * checks and repeat decisions do nothing or refuse by default. ReadByte gives subclasses a byte
 * reader that serves buffered bytes first and polls the link until a timeout.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.Exceptions;
using System;
using System.IO;
using System.Threading;
using ServiceUtils = Melvitia.ServiceUtils;

namespace Melvitia.CommunicationLibrary.Protocols
{
    public abstract class Protocol
    {
        private ProtocolConfigration configuration;

        protected PacketBuilder packetBuilder;
        protected Communication comm;

        public Protocol(Communication communication, ProtocolConfigration configuration)
        {
            comm = communication;
            this.Configuration = configuration;
        }

        public ProtocolConfigration Configuration
        {
            get
            {
                return configuration;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                // The type must match GetProtocolConfigurationType exactly, so even a subclass of
                // the expected configuration type is refused.
                if (value.GetType() != GetProtocolConfigurationType())
                {
                    throw new InvalidOperationException("Invalid type");

                }

                configuration = value;
            }
        }

        protected abstract Type GetProtocolConfigurationType();

        public void Send(Request request)
        {
            try
            {
                InternalSend(request);
            }
            catch (DevCommException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw DevCommException.Create(ex.Message, ex, DevCommErrorEnum.SendRequestFailedErrorNotSpecified);
            }
        }

        protected abstract void InternalSend(Request request);
        
        public void Receive(Response response)
        {
            try
            {
                InternalReceive(response);
            }
            catch (DevCommException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw DevCommException.Create(ex.Message, ex, DevCommErrorEnum.ReceiveResponseFailedErrorNotSpecified);
            }
        }

        protected abstract void InternalReceive(Response response);
        
        public virtual void AfterSendHandler(Request request, Response response)
        {
        }

        public void ResetCommunication()
        {
            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, "Protocol.ResetCommunication: Before");

            comm.Reset();

            CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug, "Protocol.ResetCommunication: After");
        }

        public virtual void CheckDeviceResponsedError(Response response)
        {
        }
        
        /// <summary>
        /// Valid only for DeviceRespondedError; the base answer is false, so such errors are not
        /// repeated unless a subclass decides otherwise.
        /// </summary>
        public virtual bool CanRepeatAfterDeviceRespondedError(Response response, DevCommException ex)
        {
            if (ex.Error != DevCommErrorEnum.DeviceRespondedError)
            {
                throw new ArgumentException($"{nameof(CanRepeatAfterDeviceRespondedError)} accepts as 'ex' parameter only CommunicationException with error = DeviceRespondedError");
            }
 
            return false;
        }
        
        public virtual void CheckIfResponseExpected(Response response)
        {
        }

        
        protected byte ReadByte(MemoryStream mem, int timeout)
        {
            return ReadByte(mem, timeout, DevCommErrorEnum.DevNotRespondTimeouted);
        }

        /// <summary>
        /// Only the four no-response timeout codes may be raised; any other value throws before
        /// anything is read.
        /// </summary>
        protected byte ReadByte(MemoryStream mem, int timeout, DevCommErrorEnum timeoutType)
        {
            //check if parameter is valid
            if (timeoutType != DevCommErrorEnum.DevNotRespondTimeouted &&
                timeoutType != DevCommErrorEnum.DevNotRespondFrameDetectNoCharTimeouted &&
                timeoutType != DevCommErrorEnum.DevNotRespondFrameDetectCharToCharTimeouted &&
                timeoutType != DevCommErrorEnum.DevNotRespondInFrameTimeouted)
            {
                throw new InvalidOperationException($"Invalid value of parameter {nameof(timeoutType)}");
            }


            // Bytes already in mem past its position are used first, with no link access.
            int num = mem.ReadByte();

            //there is unread byte in mem, return it
            if (num >= 0)
            {
                return (byte)num;
            }

            // Start of the polling window; timeout is compared with the elapsed TickCount
            // milliseconds.
            int tc = Environment.TickCount; //start

            do
            {
                //allocate buffer for communication
                byte[] data = new byte[comm.ReadBufferSize];

                // Each poll reads up to ReadBufferSize bytes into a fresh buffer.
                int nBytesRead = comm.Read(data, 0, comm.ReadBufferSize);

                // Example: mem holds 3 bytes, all read, so its position is 3. A poll returning 5
                // bytes appends them at offsets 3 to 7 and the position goes back to 3. The byte
                // at offset 3 is returned, and the other 4 serve later calls without polling.
                if (nBytesRead > 0)
                {
                    //read something

                    //remember position in mem
                    long memPos = mem.Position;

                    //goto end of mem
                    mem.Seek(0, SeekOrigin.End);

                    //write read bytes to mem
                    mem.Write(data, 0, nBytesRead);

                    //restore previous position
                    mem.Position = memPos;

                    //read value from restored position
                    return (byte)mem.ReadByte();
                }

                // Pauses 1 ms between empty polls. The condition is checked after the body, so at
                // least one poll happens even when timeout is zero or negative.
                Thread.Sleep(1);
            }
            while ((timeout - Communication.GetElapsedTime(Environment.TickCount, tc)) > 0);

            //timeout
            throw DevCommException.Create(timeoutType);
        }
    }
}
