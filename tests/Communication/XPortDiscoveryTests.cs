/*
 * XPort discovery (030) against the device stand-in, inside two network namespaces joined by a veth
 * pair that the test makes, never on the machine's own adapters: the library runs in one of them (a
 * small probe program, compiled here with mcs and started with `ip netns exec`), the stand-in's
 * discovery in the other. Needs root and iproute2.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using DeviceStandIn;
using Melvitia.XPortInterface;
using Xunit;

namespace Melvitia.Tests.Communication
{
    /// <summary>
    /// Creates two namespaces joined by a veth pair, compiles the probe with mcs, and runs it once
    /// in LibNs while XPortDiscoveryStandIn serves Image in DevNs. Everything the probe prints to
    /// stdout and stderr is kept in Output, which the tests then search. Subclasses replace the
    /// probe through ProbeSource, ProbeReferences and ProbeConfig.
    /// </summary>
    public class XPortDiscoveryFixture : IDisposable
    {
        /// <summary>
        /// Prints one FOUND line per discovered device, then looks up serial args[0] and args[0] +
        /// 1. The second lookup must print nothing.
        /// </summary>
        private const string PROBE = @"
using System;
using Melvitia.XPortInterface;
using Melvitia.XPortInterface.Commands;
using Melvitia.XPortInterfaceDataTypes;
static class Probe
{
    static void Main(string[] args)
    {
        var find = new FindDevice(500);
        find.StartFindDevice();
        foreach (FindDeviceItem d in find.FindDeviceList)
            Console.WriteLine(""FOUND {0} {1} {2} {3} {4}"", d.IPAddress, d.MACAddress, d.SerialNumber, d.Port, d.Description);
        Command0x4EItem item;
        if (new Command0x4E(500).GetDeviceBySN(int.Parse(args[0]), out item))
            Console.WriteLine(""BYSN {0} {1} {2} {3}"", item.IPAddress, item.SerialNumber, item.Port, item.State);
        if (new Command0x4E(500).GetDeviceBySN(int.Parse(args[0]) + 1, out item))
            Console.WriteLine(""BYSN {0} {1}"", item.IPAddress, item.SerialNumber);
    }
}";
        /// <summary>
        /// Set by Build. If Build fails early some stay null, and Dispose tolerates that.
        /// </summary>
        public string LibNs, DevNs, DevAddress, Output;
        /// <summary>
        /// The device data served in DevNs. Tests compare against its serial number and
        /// description.
        /// </summary>
        public readonly MultiloggerImage Image = new MultiloggerImage { SerialNumber = 20261218, Description = "Hall 3" };

        /// <summary>The probe's source, the assemblies it references (beside the tests' own), and its .config.</summary>
        protected virtual string ProbeSource { get { return PROBE; } }
        protected virtual string ProbeReferences { get { return "Melvitia.XPortInterface.dll Melvitia.XPortInterfaceDataTypes.dll"; } }
        /// <summary>
        /// Null means no Probe.exe.config is written.
        /// </summary>
        protected virtual string ProbeConfig { get { return null; } }

        /// <summary>
        /// Counted with Interlocked so that two fixtures in one process get distinct namespace and
        /// interface names.
        /// </summary>
        private static int fixtures;

        public XPortDiscoveryFixture()
        {
            try
            {
                Build();
            }
            catch
            {
                // Removes any namespaces already created before the exception is rethrown.
                Dispose();
                throw;
            }
        }

        private void Build()
        {
            // With process id 4321 and the second fixture, the tag is "4321x2", giving
            // mlvlib4321x2 and mlvdev4321x2 plus the interfaces vl4321x2 and vd4321x2.
            string tag = Process.GetCurrentProcess().Id + "x" + System.Threading.Interlocked.Increment(ref fixtures);
            LibNs = "mlvlib" + tag;
            DevNs = "mlvdev" + tag;
            var rnd = new Random();
            // Picks a random 10.a.b.0/24 net in which the library end is .1 and the device end is
            // .2.
            string net = string.Format("10.{0}.{1}.", rnd.Next(1, 255), rnd.Next(1, 255));
            DevAddress = net + "2";
            Run("ip", "netns add " + LibNs);
            Run("ip", "netns add " + DevNs);
            // Creates the veth pair with one end already placed in each namespace.
            Run("ip", string.Format("link add vl{0} netns {1} type veth peer name vd{0} netns {2}", tag, LibNs, DevNs));
            Run("ip", string.Format("-n {0} addr add {1}1/24 dev vl{2}", LibNs, net, tag));
            Run("ip", string.Format("-n {0} addr add {1}2/24 dev vd{2}", DevNs, net, tag));
            Run("ip", string.Format("-n {0} link set vl{1} up", LibNs, tag));
            Run("ip", string.Format("-n {0} link set vd{1} up", DevNs, tag));
            // Loopback is needed in LibNs for probes that host a service on 127.0.0.1.
            Run("ip", string.Format("-n {0} link set lo up", LibNs));
            // the library broadcasts to 255.255.255.255, which needs a route
            Run("ip", string.Format("-n {0} route add default dev vl{1}", LibNs, tag));

            // the test assemblies may run shadow-copied: CodeBase is where they were built
            string bin = Path.GetDirectoryName(new Uri(typeof(FindDevice).Assembly.CodeBase).LocalPath);
            string dir = Path.Combine(Path.GetTempPath(), "xportprobe" + tag);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Probe.cs"), ProbeSource);
            if (ProbeConfig != null) File.WriteAllText(Path.Combine(dir, "Probe.exe.config"), ProbeConfig);
            // For example, "Melvitia.XPortInterface.dll" becomes
            // "-r:<bin>/Melvitia.XPortInterface.dll", while "System.ServiceModel.dll" stays
            // "-r:System.ServiceModel.dll".
            string refs = string.Join(" ", Array.ConvertAll(ProbeReferences.Split(' '), r => r.StartsWith("Melvitia.") ? "-r:" + bin + "/" + r : "-r:" + r));
            Run("mcs", string.Format("{0} -out:{1}/Probe.exe {1}/Probe.cs", refs, dir));

            // The service listens on all addresses in DevNs and reports TCP port 10123. It is
            // disposed as soon as the probe exits.
            using (new XPortDiscoveryStandIn(Image, IPAddress.Any, DevNs) { TcpPort = 10123 }.Start())
            {
                // MONO_PATH lets mono load the referenced assemblies from the build directory. The
                // serial number becomes the probe's args[0].
                Output = Run("ip", string.Format("netns exec {0} env MONO_PATH={1} mono {2}/Probe.exe {3}", LibNs, bin, dir, Image.SerialNumber));
            }
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Returns stdout followed by stderr. A non-zero exit code throws with the command and its
        /// output.
        /// </summary>
        public static string Run(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException(file + " " + args + ": " + output);
                return output;
            }
        }

        public void Dispose()
        {
            // deleting the namespaces removes the veth pair too
            foreach (string ns in new[] { LibNs, DevNs })
            {
                // Errors are ignored so that one failed or never-created namespace does not stop
                // the other from being deleted.
                try { Run("ip", "netns del " + ns); } catch (Exception) { }
            }
        }
    }

    public class XPortDiscoveryTests : IClassFixture<XPortDiscoveryFixture>
    {
        private readonly XPortDiscoveryFixture fx;

        public XPortDiscoveryTests(XPortDiscoveryFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void FindDeviceFindsTheDeviceWithItsDetails()
        {
            // The MAC address must match the one XPortDiscoveryStandIn reports, along with the
            // serial number, the port 10123 and the description.
            Assert.Contains(string.Format("FOUND {0} 00-20-4A-12-34-56 20261218 10123 Hall 3", fx.DevAddress), fx.Output);
        }

        [Fact]
        public void GetDeviceBySNFindsOnlyTheDeviceWithThatNumber()
        {
            // The trailing 2 is item.State. A single BYSN line shows that the lookup of serial + 1
            // found nothing.
            Assert.Contains(string.Format("BYSN {0} 20261218 10123 2", fx.DevAddress), fx.Output);
            Assert.Single(fx.Output.Split('\n'), l => l.StartsWith("BYSN"));
        }
    }
}
