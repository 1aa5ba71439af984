using System;
using System.IO;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Certs;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    /// <summary>
    /// TCP/IP communication implementation
    /// </summary>
    public class CommunicationTCPIP : Communication
    {
        private TcpClient tcp;
        private Stream stream;
        private bool isOpen;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="timeouts"></param>
        public CommunicationTCPIP(PhysicalLayerTimeouts timeouts) : base(timeouts)
        {
            tcp = null;
            stream = null;
        }

        /// <summary>
        /// Return true if interface is opened
        /// </summary>
        /// <returns></returns>
        protected override Boolean InternalIsOpen() { return isOpen; }

        /// <summary>
        /// Open interface
        /// </summary>
        protected override void InternalOpen()
        {
            var ifaceConn = (ConnectionIdentTCPIP)currentConnIdent;
            var address = System.Net.Dns.GetHostAddresses(ifaceConn.Address)[0];
            tcp = new TcpClient(AddressFamily.InterNetworkV6);
            tcp.Client.DualMode = true;

            // A blocking connect on its own thread, waited for with the timeout. Under Mono the
            // completion of BeginConnect runs on the thread pool, which a process serving WCF keeps
            // busy for seconds, so the wait timed out although the device had accepted.
            Exception connectException = null;
            var connect = new System.Threading.Thread(() =>
            {
                try { tcp.Connect(address, ifaceConn.Port); }
                catch (Exception ex) { connectException = ex; }
            }) { IsBackground = true };
            connect.Start();
            if (!connect.Join(timeouts.ConnectTimeout))
            {
                tcp.Close();
                throw new TimeoutException();
            }
            if (connectException != null)
            {
                tcp.Close();
                throw connectException;
            }

            var ns = tcp.GetStream();

            if (!ifaceConn.UseTls)
            {
                stream = ns;
            }
            else
            {
                RemoteCertificateValidationCallback verfCallback = DeviceTlsValidation.TrustOnlyThisRootCa(CertsStore.GetCert(CertsStore.Cert.MelvitiaRootCA));

                SslStream sslStream = new SslStream(ns, false, verfCallback);
                sslStream.AuthenticateAsClient(ifaceConn.Address, null, System.Security.Authentication.SslProtocols.Tls12, false);

                stream = sslStream;
            }

            isOpen = true;

            stream.ReadTimeout = 1; // We must empty communication buffer if there is remained some 
            stream.WriteTimeout = 3000;
        }

        /// <summary>
        /// Close interface
        /// </summary>
        protected override void InternalClose()
        {
            if (stream != null)
            {
                stream.Close();
            }

            if (tcp != null)
            {
                tcp.Close();
            }

            stream = null;
            tcp = null;
            isOpen = false;
        }

        /// <summary>
        /// Write bytes to interface
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        protected override void InternalWrite(Byte[] buffer, Int32 offset, Int32 count)
        {
            stream.Flush();

            stream.Write(buffer, offset, count);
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
                return stream.Read(buffer, offset, count);
            }
            catch (IOException ioe) when (ioe.InnerException is SocketException sockEx && (sockEx.SocketErrorCode == SocketError.TimedOut || sockEx.SocketErrorCode == SocketError.WouldBlock))
            {
                return 0;
            }
        }

        /// <summary>
        /// Dispose allocated resources (unmanaged)
        /// </summary>
        public override void Dispose()
        {
            if (IsOpen())
            {
                Close();
            }

            stream?.Dispose();
            stream = null;
            tcp = null;
        }

        protected override Type GetConnectionIdentType()
        {
            return typeof(ConnectionIdentTCPIP);
        }

        protected override void CheckNewConnIdent(ConnectionIdent newConnIdent)
        {
            ConnectionIdentTCPIP newIface = (ConnectionIdentTCPIP)newConnIdent;

            if (newIface.Address == null
                || newIface.Port == 0)
            {
                throw new ArgumentNullException("Some argument of connectionIdent is null.");
            }
        }
    }
}
