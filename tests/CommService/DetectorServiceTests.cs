/*
 * The detector service (013) and its client wrapper (015) inside a network namespace (see
 * XPortDiscoveryTests): a probe hosts DetectorService on loopback, subscribes through
 * DetectorServiceClientWrapper, starts the Ethernet search and prints what the callback and
 * GetDeviceBySN report of the device stand-in's XPort discovery in the other namespace.
 */
using Melvitia.Tests.Communication;
using Xunit;

namespace Melvitia.Tests.CommService
{
    /// <summary>
    /// Reuses the base fixture's namespaces, compilation and single probe run, but swaps in a probe
    /// that hosts DetectorService on loopback inside the library namespace and reads results
    /// through DetectorServiceClientWrapper. The probe gets the Image's serial number as args[0],
    /// and its printed lines end up in Output.
    /// </summary>
    public class DetectorSearchFixture : XPortDiscoveryFixture
    {
        /// <summary>
        /// Spliced into both the probe's service endpoint and the client endpoint in ProbeConfig,
        /// so the two always agree.
        /// </summary>
        private const string ADDRESS = "net.tcp://127.0.0.1:9412/DetectorService";

        protected override string ProbeSource
        {
            get
            {
                // The probe waits up to 10 seconds for a callback flagged IsLastResult and prints
                // SEARCH TIMED OUT if none arrives. Doubled quotes are the verbatim-string escape
                // for one quote.
                return @"
using System;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Wcf;
using Melvitia.XPortInterfaceDataTypes;
static class Probe
{
    static void Main(string[] args)
    {
        var host = new ServiceHost(new DetectorService());
        host.AddServiceEndpoint(typeof(IDetectorService), new NetTcpBinding(SecurityMode.None), """ + ADDRESS + @""");
        host.Open();
        var detector = new DetectorServiceClientWrapper();
        var last = new ManualResetEvent(false);
        detector.EthernetSearchResultArived += (s, e) =>
        {
            foreach (XPortInterfaceItem d in e.DeviceItemList)
                Console.WriteLine(""FOUND {0} {1} {2} {3}"", d.IPAddress, d.SerialNumber, d.Description, e.IsLastResult);
            if (e.IsLastResult) last.Set();
        };
        detector.StartEthernetSearcher(false);
        Console.WriteLine(last.WaitOne(10000) ? ""SEARCH ENDED"" : ""SEARCH TIMED OUT"");
        Command0x4EItem item;
        if (detector.GetDeviceBySN(int.Parse(args[0]), out item))
            Console.WriteLine(""BYSN {0} {1} {2}"", item.IPAddress, item.SerialNumber, item.Port);
        detector.Dispose();
        host.Close();
    }
}";
            }
        }

        protected override string ProbeReferences
        {
            // The base fixture resolves names starting with "Melvitia." in the tests' build
            // directory and passes the others to mcs as they are.
            get { return "Melvitia.CommService.Wcf.dll Melvitia.CommService.Common.dll Melvitia.XPortInterfaceDataTypes.dll Melvitia.CommunicationLibrary.dll System.ServiceModel.dll"; }
        }

        protected override string ProbeConfig
        {
            get
            {
                // The client endpoint repeats the host's address and security mode None. A
                // mismatch in either would stop the wrapper from reaching the hosted service.
                return @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration><system.serviceModel>
  <bindings><netTcpBinding><binding name=""tcpNoSec""><security mode=""None"" /></binding></netTcpBinding></bindings>
  <client><endpoint address=""" + ADDRESS + @""" binding=""netTcpBinding"" bindingConfiguration=""tcpNoSec""
    contract=""Melvitia.CommService.Common.IDetectorService, Melvitia.CommService.Common"" /></client>
</system.serviceModel></configuration>";
            }
        }
    }

    [Collection(Autodownloader.CommServiceAtConfigAddress.NAME)]   // its classes open their hosts one after another
    public class DetectorServiceTests : IClassFixture<DetectorSearchFixture>
    {
        private readonly DetectorSearchFixture fx;

        public DetectorServiceTests(DetectorSearchFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void EthernetSearchReportsTheStandInThroughTheCallbackAndBySerialNumber()
        {
            // Serial 20261218 and "Hall 3" come from the base fixture's Image. The trailing True
            // is IsLastResult, so the device must be reported in the final batch.
            Assert.Contains(string.Format("FOUND {0} 20261218 Hall 3 True", fx.DevAddress), fx.Output);
            Assert.Contains("SEARCH ENDED", fx.Output);
            // 10123 is the TcpPort given to XPortDiscoveryStandIn in the base fixture's Build.
            Assert.Contains(string.Format("BYSN {0} 20261218 10123", fx.DevAddress), fx.Output);
        }
    }
}
