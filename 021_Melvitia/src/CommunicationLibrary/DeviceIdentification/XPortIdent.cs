using System;
using System.IO.Ports;
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// XPort device identification
    /// </summary>
    [DataContract]
    public class XPortIdent : DeviceIdent
    {
        public override DevType DevType
        {
            get
            {
                return DevType.XPORT;
            }
        }

        public override ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort
        {
            // Reading this always throws InvalidOperationException, unlike MSIdent which throws
            // NotSupportedException.
            get { throw new System.InvalidOperationException(); }
        }

        public XPortIdent()
            : base()
        {
            // Set after base() so it overrides any protocol chosen by the base constructor.
            this.ProtocolType = ProtocolTypesEnum.XPortFlash;
        }
    }
}
