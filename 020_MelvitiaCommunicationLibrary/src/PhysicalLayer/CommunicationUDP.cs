/*
 * Implements the Communication transport over a connected UDP socket. InternalOpen builds the
 * socket from the current connection ident. Each write sends one datagram, and reads poll the
 * socket without waiting, returning 0 when nothing has arrived. The isOpen flag is set only after
 * Connect succeeds and is cleared on close.
 */
using System;
using System.Net.Sockets;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    public class CommunicationUDP : Communication
    {
        #region CommunicationUDP implementation

        private UdpClient udp;
        private bool isOpen;

        public CommunicationUDP(PhysicalLayerTimeouts timeouts) : base(timeouts)
        {
            udp = null;
        }

        protected override bool InternalIsOpen()
        {
            return isOpen;
        }

        protected override void InternalOpen()
        {
            udp = new UdpClient();             
            try
            {
                // The 1 ms receive timeout keeps any receive short, while a send may wait up to 3
                // seconds.
                udp.Client.ReceiveTimeout = 1;
                udp.Client.SendTimeout = 3000;
                // The cast assumes currentConnIdent is a ConnectionIdentUDP, the type that
                // GetConnectionIdentType reports.
                var connIdentUdp = (ConnectionIdentUDP)currentConnIdent;
                udp.Connect(connIdentUdp.Address, connIdentUdp.Port);
            }
            catch
            {
                // On any failure the half-built socket is released so the instance stays closed,
                // and then the exception is rethrown.
                udp.Close();
                udp = null;
                throw;
            }
            isOpen = true;
        }

        protected override void InternalClose()
        {
            if (udp != null)
                udp.Close();
            udp = null;
            isOpen = false;
        }

        protected override void InternalWrite(byte[] buffer, int offset, int count)
        {
            byte[] bytes;
            // A nonzero offset needs a copy because Send takes bytes from index 0; with offset 0
            // the first count bytes of buffer are sent directly.
            if (offset > 0)
            {
                bytes = new byte[count];
                Array.Copy(buffer, offset, bytes, 0, count);
            }
            else
            {
                bytes = buffer;
            }
            udp.Send(bytes, count);
        }

        public override int ReadBufferSize => 512;

        protected override int InternalRead(byte[] buffer, int offset, int count)
        {
            // Checking Available first makes the call return 0 at once instead of blocking when no
            // datagram is queued.
            if (udp.Client.Available == 0)
            {
                return 0;
            }
            else
            {
                return udp.Client.Receive(buffer, offset, count, SocketFlags.None);
            }
        }

        public override void Dispose()
        {
            if (IsOpen())
                Close();
            udp = null;
        }

        protected override Type GetConnectionIdentType()
        {
            return typeof(ConnectionIdentUDP);
        }

        protected override void CheckNewConnIdent(ConnectionIdent newConnIdent)
        {
            var newConnIdentUdp = (ConnectionIdentUDP)newConnIdent;
            // Port 0 is rejected along with a null address.
            if (newConnIdentUdp.Address == null || newConnIdentUdp.Port == 0)
                throw new ArgumentNullException("Some argument of connectionIdent is null.");
        }

        #endregion
    }
}
