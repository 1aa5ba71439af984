using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using DeviceStandIn;
using Melvitia.CommService.Common;
using Melvitia.CommService.Wcf;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.DataLinkBusiness;
using Melvitia.DataLinkCommon;
using Melvitia.ObtaZa;
using Melvitia.Tests.Database;
using Melvitia.Tests.Records;
using Xunit;

namespace Melvitia.Tests.DataLink
{
    /// <summary>
    /// Runs alone: the communication service at the address of the tests' .config, and the ObtaZa database.
    /// </summary>
    [CollectionDefinition("DataLink service", DisableParallelization = true)]
    public class DataLinkServiceCollection
    {
    }

    [Collection("DataLink service")]
    public class DataLinkServiceTests
    {
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static T WaitFor<T>(Func<T> what, TimeSpan timeout) where T : class
        {
            DateTime end = DateTime.Now + timeout;
            T got = null;
            while (got == null && DateTime.Now < end)
            {
                Thread.Sleep(200);
                try { got = what(); }
                catch (Exception) { }
            }
            return got;
        }

        /// <summary>
        /// RecordMemory's Multilogger configuration under serial number sn, with DataLink online values every
        /// intervalSec seconds and a record download every minute.
        /// </summary>
        private static byte[] DataLinkConfigImage(int sn, int intervalSec)
        {
            var conf = new ConfigurationMultiLogger();
            new ConfigurationBuilderMultilogger().Decode(RecordMemory.MultiloggerConfig(), 0, conf, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT,
                new Melvitia.Types.FirmwareMelvitiaType(new byte[] { 2, 0x10 }), out _);
            conf.SerialNumber.Data = MultiloggerImage.SnToBcd(sn);
            conf.XPort.DataLink.Interval = intervalSec;
            conf.XPort.DataLink.RecordDownloadInterval = 1;
            byte[] image = new byte[EepromSectionPagesHelper.EEPROM_LENGTH];
            new ConfigurationBuilderMultilogger().Encode(conf, image, 0, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT);
            return image;
        }

        [Fact]
        public void TunnelledMultiloggerIsIdentifiedAndItsOnlineValuesAndRecordAreStored()
        {
            string root = Path.Combine(Path.GetTempPath(), "datalink-" + Guid.NewGuid().ToString("N"));
            int sn = 30000000 + Math.Abs(Environment.TickCount % 1000000);
            ConnPars db = CdbTests.LoadConnPars();
            DataLinkConfig.Instance.DeviceServerPort = FreePort();
            DataLinkConfig.Instance.ProgramServerPortRangeFrom = DataLinkConfig.Instance.ProgramServerPortRangeTo = FreePort();
            DataLinkConfig.Instance.ConnPars = db;
            DataLinkConfig.Instance.DataFilesRootDir = root;

            var host = new ServiceHost(typeof(CommServiceWcf));
            host.AddServiceEndpoint(typeof(ICommServiceWcf), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:9411/CommService");
            host.Open();
            var device = new MultiloggerStandIn();
            device.Image.SerialNumber = sn;
            byte[] conf = DataLinkConfigImage(sn, 3);
            Array.Copy(conf, device.Image.Eeprom, conf.Length);
            byte[] record = RecordMemory.MultiloggerRecord();
            Array.Copy(record, device.Image.DataFlash, record.Length);
            device.Image.RecordPointer = (uint)record.Length;
            device.Image.MeasuredData[1] = device.Image.NConf;
            RecordMemory.Time(new DateTime(2026, 12, 18, 10, 0, 0)).CopyTo(device.Image.MeasuredData, 6);
            RecordMemory.Value(21.5f).CopyTo(device.Image.MeasuredData, 14);     // channel 1
            BusinessManagerWrapper service = BusinessManagerWrapper.Create();
            try
            {
                WaitFor(() => device.ConnectTo("127.0.0.1", DataLinkConfig.Instance.DeviceServerPort), TimeSpan.FromSeconds(10));
                string device_ = string.Format("(SELECT IdDevice FROM Device WHERE DevFamily = 1 AND SerialNumber = {0})", sn);

                // online values, stored at the device time, round after round at the configured interval
                object first = WaitFor(() => CdbTests.Query(db, "SELECT LastPcDtUtc FROM DataLinkMul WHERE IdDevice = " + device_), TimeSpan.FromSeconds(30));
                Assert.NotNull(first);
                Assert.Equal(21.5, (double)CdbTests.Query(db, "SELECT Value FROM DataAnalog a JOIN VirtChannel c ON c.IdVirtCh = a.IdVirtCh WHERE c.PhysicalNumber = 1 AND a.Dt = '2026-12-18 10:00:00' AND c.IdDevice = " + device_));
                object next = WaitFor(() => CdbTests.Query(db, string.Format("SELECT LastPcDtUtc FROM DataLinkMul WHERE LastPcDtUtc > '{0:yyyy-MM-dd HH:mm:ss.fff}' AND IdDevice = {1}", first, device_)), TimeSpan.FromSeconds(15));
                Assert.NotNull(next);
                Assert.InRange(((DateTime)next - (DateTime)first).TotalSeconds, 2.5, 8);

                // the record, downloaded, saved as .msx under the serial number and stored
                string msx = WaitFor(() => Directory.GetFiles(root, "*.msx", SearchOption.AllDirectories).SingleOrDefault(), TimeSpan.FromSeconds(30));
                Assert.NotNull(msx);
                Assert.Contains(sn.ToString(), msx);
                Assert.NotNull(WaitFor(() => CdbTests.Query(db, "SELECT c.IdVirtCh FROM VirtChannel c WHERE c.PhysicalNumber = 1 AND c.IdDevice = " + device_
                    + " AND (SELECT COUNT(*) FROM DataAnalog a WHERE a.IdVirtCh = c.IdVirtCh AND a.Dt < '2026-03-03') = 4"), TimeSpan.FromSeconds(15)));
            }
            finally
            {
                service.Stop();
                device.Dispose();
                host.Abort();
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ServiceStartedByMonoServiceAnswersItsDiagPage()
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "Melvitia.sln")))
                repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
            string dir = Path.Combine(Path.GetTempPath(), "datalinksvc-" + Guid.NewGuid().ToString("N"));
            foreach (string f in Directory.GetFiles(Path.Combine(repo, "026_MelvitiaDataLinkService", "bin", "Debug", "net48")))
            {
                Directory.CreateDirectory(dir);
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            }
            int diagPort = FreePort();
            File.WriteAllText(Path.Combine(dir, "DataLinkConfig.xml"), string.Format(
                "<DataLinkConfig><DiagPort>{0}</DiagPort><DeviceServerPort>{1}</DeviceServerPort><DataFilesRootDir>{2}</DataFilesRootDir></DataLinkConfig>",
                diagPort, FreePort(), dir));
            string lockFile = Path.Combine(dir, "svc.lock");
            Process.Start(new ProcessStartInfo("mono-service", string.Format("-l:{0} -m:DataLinkSvc Melvitia.DataLinkService.exe", lockFile))
            {
                WorkingDirectory = dir,
                UseShellExecute = false
            }).WaitForExit();
            try
            {
                string page = WaitFor(() => new WebClient().DownloadString(string.Format("http://127.0.0.1:{0}/diag/", diagPort)), TimeSpan.FromSeconds(20));
                Assert.NotNull(page);
                Assert.Contains("Started (UTC)", page);
                // the business log as the app.config's LogCfg setting configures it
                Assert.Contains("BusinessManager thread starting", File.ReadAllText(Path.Combine(dir, "business.log")));
            }
            finally
            {
                if (File.Exists(lockFile))
                {
                    Process svc = Process.GetProcessById(int.Parse(File.ReadAllText(lockFile).Trim()));
                    Process.Start("kill", svc.Id.ToString()).WaitForExit();
                    svc.WaitForExit(10000);
                }
                Directory.Delete(dir, true);
            }
        }
    }
}
