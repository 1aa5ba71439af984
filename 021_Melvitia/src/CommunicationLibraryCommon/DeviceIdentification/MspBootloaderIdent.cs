/*
 * Identifies a bootloader-mode device through fixed overrides; only the protocol is set per
 * instance, in the constructor.
 */
using System.Runtime.Serialization;
using System;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary;
using Melvitia.Exceptions;
using Melvitia.Types;

namespace Melvitia.CommunicationLibraryCommon.DeviceIdentification
{
    [DataContract]
    public class MspBootloaderIdent : DeviceIdent
    {
        public override Melvitia.Types.DevType DevType { get { return Types.DevType.MspBootLoader; } }
        /// <summary>
        /// Any read of this property throws, so callers must check the device type before asking
        /// for a serial default.
        /// </summary>
        public override ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort { get { throw new System.InvalidOperationException(); } }

        public MspBootloaderIdent()
        {
            // Assigned here so every new instance reports the bootloader protocol without further
            // setup.
            ProtocolType = ProtocolTypesEnum.MspBootloader;
        }
    }
}
