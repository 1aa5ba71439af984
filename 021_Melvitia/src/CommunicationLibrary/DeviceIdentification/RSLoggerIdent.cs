using System.IO.Ports;
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// RSLogger device identification
    /// </summary>
    [DataContract]
    public class RSLoggerIdent : DeviceIdent
    {
        public override DevType DevType
        {
            get
            {
                return DevType.RSLogger;
            }
        }

        public override ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort
        {
            get
            {
                // Same defaults as UnknownDeviceIdent: Com1, 38400 baud, 8 data bits, no parity,
                // one stop bit, address 1; a fresh object on each read.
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

        public RSLoggerIdent()
            : base()
        {
            // Runs after the base constructor, so this protocol replaces whatever the base
            // assigned.
            this.ProtocolType = ProtocolTypesEnum.RSLogger;
        }
    }
}
