/*
 * Identifies a device by its kind, its protocol, an optional serial number and the ConnectionIdent
 * used to reach it, serialized as a DataContract whose KnownType list restores the concrete
 * subclass. Each subclass fixes DevType in code and sets ProtocolType in its constructor; the Info
 * properties give display text with fallbacks for missing values.
 */
using System;
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// The identification of a device: its type, the protocol it speaks, its serial number and
    /// the connection over which it is reached
    /// </summary>
    [DataContract]
    [KnownType(typeof(MultiLoggerIdent))]
    [KnownType(typeof(ULoggerIdent))]
    [KnownType(typeof(RSLoggerIdent))]
    [KnownType(typeof(UnknownDeviceIdent))]
    [KnownType(typeof(MSIdent))]
    [KnownType(typeof(XPortIdent))]
    [KnownType(typeof(MspBootloaderIdent))]
    public abstract class DeviceIdent : ICloneable
    {
        /// <summary>
        /// DevType is not a DataMember: it comes from the runtime type, so after deserialization it
        /// is right only because KnownType restores that type.
        /// </summary>
        public abstract DevType DevType { get; }

        public abstract ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort { get; }

        [DataMember]
        public ConnectionIdent ConnIdent { get; set; }

        [DataMember]
        public ProtocolTypesEnum ProtocolType { get; set; }

        [DataMember]
        public Int32? SerialNumber { get; set; }

        public String SerialNumberInfo
        {
            get
            {
                // A serial number not yet known is null and shows as "unknown".
                return SerialNumber.HasValue ? SerialNumber.Value.ToString() : "unknown";
            }
        }

        public String DeviceTypeInfo
        {
            get
            {
                return DevType.ToString();
            }
        }

        public String ConnectionInfo
        {
            get
            {
                return ConnIdent != null ? ConnIdent.ConnToString() : "NULL";
            }
        }

        public virtual Object Clone()
        {
            DeviceIdent ident = (DeviceIdent)this.MemberwiseClone();
            // ConnIdent is cloned too, so the copy can change its connection without touching the
            // original; a null ConnIdent stays null.
            ident.ConnIdent = (ConnectionIdent)this.ConnIdent?.Clone();
            return ident;
        }

        public override String ToString()
        {
            return String.Format("DevType: {0}, SerialNumber: {1}, ProtocolType: {2}, Connection: {3}",
                DevType, SerialNumberInfo, ProtocolType, ConnIdent != null ? ConnIdent.ConnToString() : "NULL");
        }
    }

    /// <summary>
    /// Multilogger device identification
    /// </summary>
    [DataContract]
    public class MultiLoggerIdent : DeviceIdent
    {
        public override DevType DevType
        {
            get { return DevType.Multilogger; }
        }

        public override ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort
        {
            // A Multilogger has no default serial-port connection; reading this property throws.
            get { throw new System.NotSupportedException(); }
        }

        public MultiLoggerIdent()
        {
            this.ProtocolType = ProtocolTypesEnum.Multilogger;
        }
    }

    /// <summary>
    /// ULogger device identification (reached over USB: FTDI D2XX or HID)
    /// </summary>
    [DataContract]
    public class ULoggerIdent : DeviceIdent
    {
        public override DevType DevType
        {
            get { return DevType.ULogger; }
        }

        public override ConnectionIdentSerialPort GetDefaultConnectionIdentSerialPort
        {
            // As with the Multilogger, a ULogger offers no default serial-port connection.
            get { throw new System.NotSupportedException(); }
        }

        public ULoggerIdent()
        {
            this.ProtocolType = ProtocolTypesEnum.ULogger;
        }
    }
}
