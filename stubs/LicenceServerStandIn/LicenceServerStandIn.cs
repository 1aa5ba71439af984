/*
 * Stand-in for the licence server (activation and deactivation over HTTP) that the desktop program's
 * AppCwlHelper calls. The real server is not here. This one answers on 127.0.0.1 and always refuses:
 * every activation is answered "licence key does not exist" (-10), every deactivation "machine not
 * found" (5). It answers the ping (any other page) with an empty 200.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LicenceServerStandIn
{
    public sealed class RefusingLicenceServer : IDisposable
    {
        private const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener listener = new HttpListener();

        public int Port { get; private set; }

        /// <summary>Number of activation and deactivation requests answered</summary>
        public int Requests { get; private set; }

        public RefusingLicenceServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "RefusingLicenceServer" }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }

                string path = ctx.Request.Url.AbsolutePath;
                string body = "";
                if (path.StartsWith("/Activate", StringComparison.OrdinalIgnoreCase))
                {
                    Requests++;
                    body = Envelope("ActivateFullRegistrationResponse", "http://meldavia.cz/schemas/CwlActivateFullRegistrationResponse.xsd",
                        "ActivationResult", "-10", "ActivationKey");
                }
                else if (path.StartsWith("/Deactivate", StringComparison.OrdinalIgnoreCase))
                {
                    Requests++;
                    body = Envelope("DeactivateFullRegistrationResponse", "http://meldavia.cz/schemas/CwlDeactivateFullRegistrationResponse.xsd",
                        "DeactivationResult", "5", "DeactivationKey");
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.ContentType = "text/xml";
                ctx.Response.ContentLength64 = bytes.Length;
                using (Stream s = ctx.Response.OutputStream)
                    s.Write(bytes, 0, bytes.Length);
            }
        }

        private static string Envelope(string response, string ns, string resultName, string result, string keyName)
        {
            return string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{0}\"><soap:Body>" +
                "<{1} xmlns=\"{2}\"><{3}>{4}</{3}><{5}></{5}></{1}></soap:Body></soap:Envelope>",
                SOAP, response, ns, resultName, result, keyName);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
