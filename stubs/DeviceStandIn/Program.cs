/*
 * Stand-in device (stubs/, not shipped): stands in for a Multilogger data logger with its XPort LAN
 * module, which is not here. Tests start it in-process (MultiloggerStandIn, XPortDiscoveryStandIn);
 * this Main runs it alone:
 *   mono DeviceStandIn.exe [--port N] [--connect HOST:PORT] [--discovery ADDRESS] [--sn N]
 * --port listens on 127.0.0.1:N, --connect dials a DataLink device server, --discovery answers XPort
 * discovery on ADDRESS:30718 (meant for a network namespace made for a test).
 */
using System;
using System.Net;
using System.Threading;

namespace DeviceStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var device = new MultiloggerStandIn();
            XPortDiscoveryStandIn discovery = null;
            ushort port = 10001;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--sn":
                        device.Image.SerialNumber = int.Parse(args[i + 1]);
                        break;
                    case "--port":
                        device.Listen(int.Parse(args[i + 1]));
                        port = (ushort)device.Port;
                        Console.WriteLine("listening on 127.0.0.1:" + port);
                        break;
                    case "--connect":
                        string[] hp = args[i + 1].Split(':');
                        device.ConnectTo(hp[0], int.Parse(hp[1]));
                        break;
                    case "--discovery":
                        discovery = new XPortDiscoveryStandIn(device.Image, IPAddress.Parse(args[i + 1])) { TcpPort = port }.Start();
                        Console.WriteLine("answering discovery on " + args[i + 1] + ":" + XPortDiscoveryStandIn.PORT);
                        break;
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
