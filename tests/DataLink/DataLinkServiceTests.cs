using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using DeviceStandIn;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.DataLinkBusiness;
using Melvitia.DataLinkCommon;
using Melvitia.ObtaZa;
using Melvitia.ServiceUtils;
using Melvitia.Tests.Database;
using Melvitia.Tests.Records;
using Melvitia.Tests.CommService;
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
        internal static T WaitFor<T>(Func<T> what, TimeSpan timeout) where T : class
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
        /// 3 seconds and a record download every minute when recordDownload.
        /// </summary>
        internal static byte[] DataLinkConfigImage(int sn, bool recordDownload)
        {
            var conf = new ConfigurationMultiLogger();
            new ConfigurationBuilderMultilogger().Decode(RecordMemory.MultiloggerConfig(), 0, conf, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT,
                new Melvitia.Types.FirmwareMelvitiaType(new byte[] { 2, 0x10 }), out _);
            conf.SerialNumber.Data = MultiloggerImage.SnToBcd(sn);
            conf.XPort.DataLink.Interval = 3;
            conf.XPort.DataLink.RecordDownloadInterval = recordDownload ? 1 : 0;
            byte[] image = new byte[EepromSectionPagesHelper.EEPROM_LENGTH];
            new ConfigurationBuilderMultilogger().Encode(conf, image, 0, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT);
            return image;
        }

        /// <summary>
        /// A copy of a part's build output, with the program's own .exe.config
        /// </summary>
        internal static string CopyBuildOutput(string part)
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "Melvitia.sln")))
                repo = Path.GetDirectoryName(repo.TrimEnd(Path.DirectorySeparatorChar));
            string dir = Path.Combine(Path.GetTempPath(), part + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Path.Combine(repo, part, "bin", "Debug", "net48")))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            return dir;
        }

        /// <summary>
        /// Starts the service in dir (a copy of CopyBuildOutput) under mono-service, in this process's environment
        /// </summary>
        internal static void StartService(string dir, string exe, string name)
        {
            Process.Start(new ProcessStartInfo("mono-service", string.Format("-l:{0} -m:{1} {2}", Path.Combine(dir, "svc.lock"), name, exe))
            {
                WorkingDirectory = dir,
                UseShellExecute = false
            }).WaitForExit();
        }

        internal static void StopService(string dir)
        {
            string lockFile = Path.Combine(dir, "svc.lock");
            if (File.Exists(lockFile))
            {
                Process svc = Process.GetProcessById(int.Parse(File.ReadAllText(lockFile).Trim()));
                Process.Start("kill", svc.Id.ToString()).WaitForExit();
                svc.WaitForExit(10000);
            }
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The business layer the service starts (BusinessManagerWrapper.Create) with the communication service
        /// hosted here, and the device stand-in, holding a configuration and a record, connected in to the tunnel.
        /// </summary>
        /// <param name="configurationCached">the service holds the device's configuration from an earlier connection</param>
        /// <param name="monoService">the service is started under mono-service from its build output, with its own .exe.config
        /// and settings file (the ports and folders of the test in it), instead of in this process</param>
        private static void RunWithTunnelledMultilogger(Action<int, ConnPars, string, MultiloggerStandIn> check, bool configurationCached, bool monoService = false)
        {
            string root = Path.Combine(Path.GetTempPath(), "datalink-" + Guid.NewGuid().ToString("N"));
            int sn = 30000000 + Math.Abs(Environment.TickCount % 1000000);
            ConnPars db = CdbTests.LoadConnPars();
            DataLinkConfig.Instance.DeviceServerPort = CommServiceFixture.FreePort();
            DataLinkConfig.Instance.ProgramServerPortRangeFrom = DataLinkConfig.Instance.ProgramServerPortRangeTo = CommServiceFixture.FreePort();
            DataLinkConfig.Instance.ConnPars = db;
            DataLinkConfig.Instance.DataFilesRootDir = root;
            DataLinkConfig.Instance.DiagPort = CommServiceFixture.FreePort();
            BusinessLog.Instance.WhatTypesToAppend = new[] { LogTypeEnum.Info, LogTypeEnum.Debug, LogTypeEnum.Error };
            BusinessLog.Instance.FilePath = Path.Combine(Path.GetTempPath(), "datalink-" + Guid.NewGuid().ToString("N") + ".log");
            string dir = monoService ? CopyBuildOutput("026_MelvitiaDataLinkService") : null;
            if (monoService)
            {
                string file = Path.Combine(dir, "DataLinkConfig.xml");
                XElement settings = XDocument.Load(file).Root;
                foreach (string name in new[] { "DiagPort", "DeviceServerPort", "ProgramServerPortRangeFrom", "ProgramServerPortRangeTo", "DataFilesRootDir" })
                    settings.Element(name).Value = typeof(DataLinkConfig).GetProperty(name).GetValue(DataLinkConfig.Instance).ToString();
                settings.Document.Save(file);
                BusinessLog.Instance.FilePath = Path.Combine(dir, "business.log");   // the LogCfg setting of the service's .config
            }

            var host = new Autodownloader.CommServiceAtConfigAddress.Host();
            var device = new MultiloggerStandIn();
            device.Image.SerialNumber = sn;
            byte[] conf = DataLinkConfigImage(sn, !configurationCached);
            Array.Copy(conf, device.Image.Eeprom, conf.Length);
            byte[] record = RecordMemory.MultiloggerRecord();
            Array.Copy(record, device.Image.DataFlash, record.Length);
            device.Image.RecordPointer = (uint)record.Length;
            device.Image.MeasuredData[1] = device.Image.NConf;
            RecordMemory.Time(new DateTime(2026, 12, 18, 10, 0, 0)).CopyTo(device.Image.MeasuredData, 6);
            RecordMemory.Value(21.5f).CopyTo(device.Image.MeasuredData, 14);     // channel 1
            if (configurationCached)
            {
                MultiloggerCache cache = CacheTables.Instance.GetMultiloggerCacheAndLockItForProcessing(sn);
                cache.SetConfig(new MultiloggerReadConfResponseData { ConfData = conf, FwVerArr = device.Image.Firmware });
                CacheTables.Instance.UnlockForProcessing(sn);
            }
            BusinessManagerWrapper service = null;
            if (monoService)
                StartService(dir, "Melvitia.DataLinkService.exe", "DataLinkSvc");
            else
                service = BusinessManagerWrapper.Create();
            try
            {
                Assert.NotNull(WaitFor(() => device.ConnectTo("127.0.0.1", DataLinkConfig.Instance.DeviceServerPort), TimeSpan.FromSeconds(10)));
                check(sn, db, root, device);
            }
            finally
            {
                if (monoService)
                    StopService(dir);
                else
                    service.Stop();
                device.Dispose();
                host.Dispose();
                if (Directory.Exists(root)) Directory.Delete(root, true);
                if (!monoService) File.Delete(BusinessLog.Instance.FilePath);
                BusinessLog.Instance.FilePath = null;
                BusinessLog.Instance.WhatTypesToAppend = Log.LOG_STANDARD;
            }
        }

        /// <summary>
        /// What found gives once the device's round has ended (or a minute passed). The service ends a device's connection
        /// after its round; a Multilogger connects again at its DataLink interval. A round that failed (Mono's listener
        /// can drop or miss the service's connection to the communication service) is followed to the next connection's
        /// round, as the device would, up to three connections.
        /// </summary>
        private static string FollowConnections(MultiloggerStandIn standIn, Func<string> found)
        {
            string got = null;
            for (int connection = 1; got == null && connection <= 3; connection++)
            {
                if (connection > 1) standIn.ConnectTo("127.0.0.1", DataLinkConfig.Instance.DeviceServerPort);
                WaitFor(() => standIn.ConnectionsEnded >= connection ? standIn : null, TimeSpan.FromSeconds(60));
                got = WaitFor(found, TimeSpan.FromSeconds(1));
            }
            return got;
        }

        [Fact]
        public void TunnelledMultiloggerIsIdentifiedAndItsOnlineValuesAreStored()
        {
            RunWithTunnelledMultilogger((sn, db, root, standIn) =>
            {
                string device = string.Format("(SELECT IdDevice FROM Device WHERE DevFamily = 1 AND SerialNumber = {0})", sn);
                // the round of online values, at the device time, with the DataLink interval of the configuration
                string stored = FollowConnections(standIn, () => File.ReadAllLines(BusinessLog.Instance.FilePath)
                    .FirstOrDefault(l => l.EndsWith("OnlineStorer successfully finished.")));
                Assert.True(stored != null, File.ReadAllText(BusinessLog.Instance.FilePath));
                Assert.True(File.ReadAllLines(BusinessLog.Instance.FilePath).Any(l => l.EndsWith("Multilogger detected. SN = " + sn)),
                    File.ReadAllText(BusinessLog.Instance.FilePath));
                Assert.Equal(3, (int)CdbTests.Query(db, "SELECT OnlineInterval FROM DataLinkMul WHERE IdDevice = " + device));
                Assert.Equal(21.5, (double)CdbTests.Query(db, "SELECT Value FROM DataAnalog a JOIN VirtChannel c ON c.IdVirtCh = a.IdVirtCh WHERE c.PhysicalNumber = 1 AND a.Dt = '2026-12-18 10:00:00' AND c.IdDevice = " + device));
            }, true);
        }

        [Fact]
        public void ServiceUnderMonoServiceAnswersItsDiagPageReadsATunnelledMultiloggersConfigurationAndRecordAndStoresTheRecord()
        {
            RunWithTunnelledMultilogger((sn, db, root, standIn) =>
            {
                string page = WaitFor(() => new WebClient().DownloadString(string.Format("http://127.0.0.1:{0}/diag/", DataLinkConfig.Instance.DiagPort)), TimeSpan.FromSeconds(20));
                Assert.Contains("Started (UTC)", page);
                string device = string.Format("(SELECT IdDevice FROM Device WHERE DevFamily = 1 AND SerialNumber = {0})", sn);
                string msx = FollowConnections(standIn, () => Directory.GetFiles(root, "*.msx", SearchOption.AllDirectories).SingleOrDefault());
                Assert.True(msx != null, File.ReadAllText(BusinessLog.Instance.FilePath));
                Assert.Contains(sn.ToString(), msx);
                Assert.NotNull(WaitFor(() => File.ReadAllLines(BusinessLog.Instance.FilePath)
                    .FirstOrDefault(l => l.EndsWith("Data memory successfully exported to database.")), TimeSpan.FromSeconds(30)));
                Assert.Equal(4L, CdbTests.Query(db, "SELECT COUNT(*) FROM DataAnalog a JOIN VirtChannel c ON c.IdVirtCh = a.IdVirtCh WHERE c.PhysicalNumber = 1 AND a.Dt < '2026-03-03' AND c.IdDevice = " + device));
            }, false, true);
        }
    }
}
