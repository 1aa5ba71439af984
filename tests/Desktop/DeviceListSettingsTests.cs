using System.IO.Ports;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.Models;
using Xunit;

namespace Melvitia.Tests.Desktop
{
    /// <summary>
    /// The desktop program's device list, kept from run to run in the user settings (ConnectionOptions): the program
    /// saves its devices and groups as connection points on exit and makes its devices from them at start.
    /// </summary>
    [Collection("UserSettings")]
    public class DeviceListSettingsTests
    {
        [Fact]
        public void DeviceListIsSavedAndLoaded()
        {
            var tcpIp = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = 10001 }, SerialNumber = 12345678 };
            var serial = new MultiLoggerIdent { ConnIdent = new ConnectionIdentSerialPort { NameSerialPort = "COM3", Baudrate = 115200, Databits = 8, StopBits = StopBits.Two, Parity = Parity.Even, Address = 2 } };
            var group = new GroupConnectionPoint { Name = "hall" };
            group.Connections.Add(ConnectionPoint.FromIdent(serial, "boiler"));
            var options = new ConnectionOptions();
            options.Connections.Add(ConnectionPoint.FromIdent(tcpIp, "store"));
            options.Connections.Add(group);

            // Under Mono a user.config beside the tests hides the WCF client endpoints of the tests' .config: it is removed afterwards.
            ConnectionOptions loaded;
            try
            {
                var settings = DesktopTests.UserSettings;
                settings["ConnectionOptions"] = options;
                settings.Save();
                settings.Reload();
                loaded = (ConnectionOptions)settings["ConnectionOptions"];
            }
            finally
            {
                string local = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                foreach (string userConfig in System.IO.Directory.GetFiles(local, "user.config", System.IO.SearchOption.AllDirectories))
                    if (userConfig.Contains("Melvitia.Tests"))
                        System.IO.File.Delete(userConfig);
            }

            Assert.NotSame(options, loaded);
            Assert.Equal("store", loaded.Connections[0].DeviceDesc);
            DeviceIdent tcpIpLoaded = loaded.Connections[0].ToIdent();
            Assert.True(tcpIpLoaded.ConnIdent.EqualsConn(tcpIp.ConnIdent));
            Assert.Equal(12345678, tcpIpLoaded.SerialNumber);
            var groupLoaded = Assert.IsType<GroupConnectionPoint>(loaded.Connections[1]);
            Assert.Equal("hall", groupLoaded.Name);
            Assert.Null(groupLoaded.ToIdent());
            DeviceIdent serialLoaded = groupLoaded.Connections[0].ToIdent();
            Assert.True(serialLoaded.ConnIdent.EqualsConn(serial.ConnIdent));
            Assert.Null(serialLoaded.SerialNumber);
        }
    }
}
