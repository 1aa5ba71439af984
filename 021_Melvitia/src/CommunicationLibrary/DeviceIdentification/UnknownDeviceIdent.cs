using System.IO.Ports;
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// Unknown device identification
    /// </summary>
    [DataContract]
    public class UnknownDeviceIdent : DeviceIdent
    {
        public override DevType DevType
        {
            get { return DevType.Unknown; }
        }

        public override ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort
        {
            get
            {
                // A new instance is built on every read, so callers may change the returned
                // settings without affecting later reads.
                var result = new ConnectionIdentSerialPort()
                             {
                                 NameSerialPort = "Com1",
                                 Baudrate = 38400,
                                 Address = 1,
                                 Databits = 8,
                                 StopBits = System.IO.Ports.StopBits.One,
                                 Parity = System.IO.Ports.Parity.None
                             };

                return result;
            }
        }
    }
    }
