using System;
using System.IO.Ports;
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// Medical simulator device identification
    /// </summary>
    [DataContract]
    public class MSIdent : DeviceIdent
    {
        public override DevType DevType
        {
            get { return DevType.MS; }
        }

        public override ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort
        {
            // This device type has no default serial port settings; reading the property always
            // throws NotSupportedException.
            get { throw new System.NotSupportedException(); }
        }
    }
}
