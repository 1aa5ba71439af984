using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using DeviceStandIn;
using Melvitia.AutodownloaderBusiness;
using Melvitia.AutodownloaderConf;
using Melvitia.CommService.Common;
using Melvitia.CommService.Wcf;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.ObtaZa;
using Melvitia.Tests.Database;
using Melvitia.Tests.DataLink;
using Melvitia.Tests.Records;
using Melvitia.VisionCommon;
using Xunit;

namespace Melvitia.Tests.Autodownloader
{
    /// <summary>
    /// Tests whose programs reach the communication service through the default CommServiceClient of
    /// the tests' .config share one host at that address (two hosts cannot share the port). The other
    /// classes hosting the service run in it too: Mono's ServiceHost.Open fails when hosts open in parallel.
    /// </summary>
    [CollectionDefinition(NAME)]
    public class CommServiceAtConfigAddress : ICollectionFixture<CommServiceAtConfigAddress.Host>
    {
        public const string NAME = "Communication service at the tests' .config address";

        public sealed class Host : IDisposable
        {
            private readonly ServiceHost host = new ServiceHost(typeof(CommServiceWcf));

            public Host()
            {
                host.AddServiceEndpoint(typeof(ICommServiceWcf), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:9411/CommService");
                host.Open();
                // Mono's ServiceHost.Open leaves an ambient transaction on this thread: the tests' queries would enlist in it and hold their locks
                System.Transactions.Transaction.Current = null;
            }

            public void Dispose()
            {
                host.Close();
            }
        }
    }

    /// <summary>
    /// The business layer the Autodownloader service starts (BusinessManagerWrapper.Create), with
    /// its configuration in the app data folder (XDG_CONFIG_HOME points Mono's ApplicationData at a
    /// temporary folder) and the communication service hosted in this process at the address of the
    /// tests' .config, which OperationProcessor's CommServiceClient takes; the record download by the service
    /// under mono-service from its build output, with its own .exe.config.
    /// </summary>
    [Collection(CommServiceAtConfigAddress.NAME)]
    public class AutodownloaderServiceTests
    {
        private static Result WaitForResult(string resultsFile, DeviceIdent ident, Func<Result, bool> what, TimeSpan timeout)
        {
            // the service may be writing the file while it is read
            return DataLinkServiceTests.WaitFor(() =>
            {
                Result r = ResultsController.Load(resultsFile).GetResult(ident);
                return r != null && what(r) ? r : null;
            }, timeout);
        }

        [Fact]
        public void DeviceThatDoesNotAnswerRecordsAFailureAndIsRetried()
        {
            string oldXdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string tmp = Path.Combine(Path.GetTempPath(), "autodl-" + Guid.NewGuid().ToString("N"));
            BusinessManagerWrapper service = null;
            try
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", tmp);
                Directory.CreateDirectory(TurtleConsts.Instance.AppDataFolder);

                var ident = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = 1 }, SerialNumber = 4242 };
                var conf = new AutodownloaderConfiguration();
                conf.FileStorerConf.DestFolder = Path.Combine(tmp, "records");
                conf.DeviceConfs.Add(new DeviceConf(ident, new ScheduleConf { OnceDayTimeOfDay = DateTime.Now.AddSeconds(2), DwnlAsSoonAsPosAfterFailOrSvcOff = true }));
                AutodownloaderConfiguration.SaveConf(conf, Path.Combine(TurtleConsts.Instance.AppDataFolder, AutodownloaderConfiguration.CONF_FILENAME));
                string resultsFile = Path.Combine(TurtleConsts.Instance.AppDataFolder, ResultsController.RESULTS_FILENAME);

                service = BusinessManagerWrapper.Create();

                Result failed = WaitForResult(resultsFile, ident, r => !r.Success, TimeSpan.FromSeconds(30));
                Assert.NotNull(failed);
                // after a failure the device is planned as soon as possible: at the next whole minute
                Result retried = WaitForResult(resultsFile, ident, r => r.DT > failed.DT, TimeSpan.FromSeconds(75));
                Assert.NotNull(retried);
                Assert.False(retried.Success);
                Assert.False(Directory.Exists(conf.FileStorerConf.DestFolder));
            }
            finally
            {
                if (service != null) service.Stop();
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldXdg);
                if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
            }
        }

        [Fact]
        public void DevicePlannedAsSoonAsPossibleIsDownloadedSavedExportedAndStored()
        {
            string oldXdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string tmp = Path.Combine(Path.GetTempPath(), "autodl-" + Guid.NewGuid().ToString("N"));
            int sn = 40000000 + Math.Abs(Environment.TickCount % 1000000);
            var device = new MultiloggerStandIn().Listen();
            device.Image.SerialNumber = sn;
            byte[] image = DataLinkServiceTests.DataLinkConfigImage(sn, false);
            Array.Copy(image, device.Image.Eeprom, image.Length);
            byte[] record = RecordMemory.MultiloggerRecord();
            Array.Copy(record, device.Image.DataFlash, record.Length);
            device.Image.RecordPointer = (uint)record.Length;
            string dir = DataLinkServiceTests.CopyBuildOutput("049_MelvitiaAutodownloaderService");
            try
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", tmp);
                Directory.CreateDirectory(TurtleConsts.Instance.AppDataFolder);

                var ident = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = device.Port }, SerialNumber = sn };
                var conf = new AutodownloaderConfiguration();
                conf.SetAllNotAssignedToDefault();
                conf.FileStorerConf.DestFolder = Path.Combine(tmp, "records");
                conf.FileStorerConf.SubfolderBy = FileStorerSubfolderByEnum.SN;
                conf.AdvacedConf.ExportToCSVConf.IsEnabled = true;
                conf.AdvacedConf.ExportToCSVConf.ValueSeparator = null;   // a file without it: the default comes on load
                ConnPars db = CdbTests.LoadConnPars();
                conf.ConnPars.CopyFrom(db);
                // a download failed an hour ago: planned as soon as possible, at the next whole minute
                conf.DeviceConfs.Add(new DeviceConf(ident, new ScheduleConf { OnceDayTimeOfDay = DateTime.Now.AddHours(-2), DwnlAsSoonAsPosAfterFailOrSvcOff = true }));
                AutodownloaderConfiguration.SaveConf(conf, Path.Combine(TurtleConsts.Instance.AppDataFolder, AutodownloaderConfiguration.CONF_FILENAME));
                string resultsFile = Path.Combine(TurtleConsts.Instance.AppDataFolder, ResultsController.RESULTS_FILENAME);
                DateTime failedAt = DateTime.Now.AddHours(-1);
                ResultsController.CreateEmpty(resultsFile).SetResult(ident, new Result(failedAt, false));

                // the service as it is started, with its own .exe.config (the communication service's address is this host's)
                DataLinkServiceTests.StartService(dir, "Melvitia.AutodownloaderService.exe", "MeasDataAutodownloaderSvc");

                Result done = WaitForResult(resultsFile, ident, r => r.DT > failedAt, TimeSpan.FromSeconds(100));
                Assert.NotNull(done);
                // Mono's net.tcp listener now and then drops a connection it has just accepted (seen on a busy machine):
                // the service then records a failure and downloads again at the next whole minute
                Result first = done;
                if (!first.Success)
                    done = WaitForResult(resultsFile, ident, r => r.DT > first.DT, TimeSpan.FromSeconds(75));
                Assert.NotNull(done);
                Assert.True(done.Success);
                string msx = Directory.GetFiles(conf.FileStorerConf.DestFolder, "*.msx", SearchOption.AllDirectories).Single();
                Assert.Contains(sn.ToString(), Path.GetFileName(Path.GetDirectoryName(msx)));
                Assert.Contains(";Door Contact;", File.ReadLines(Path.ChangeExtension(msx, "csv")).First());   // ExportToCSVConf.ValueSeparator
                Assert.Equal(4L, CdbTests.Query(db, string.Format("SELECT COUNT(*) FROM DataAnalog a JOIN VirtChannel c ON c.IdVirtCh = a.IdVirtCh " +
                    "WHERE c.PhysicalNumber = 1 AND a.Dt < '2026-03-03' AND c.IdDevice = (SELECT IdDevice FROM Device WHERE DevFamily = 1 AND SerialNumber = {0})", sn)));
            }
            finally
            {
                DataLinkServiceTests.StopService(dir);
                device.Dispose();
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldXdg);
                if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
            }
        }
    }
}
