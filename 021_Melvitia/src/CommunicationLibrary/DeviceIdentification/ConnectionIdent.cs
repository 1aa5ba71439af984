/*
 * Describes how a device is reached: an abstract identification whose equality, hash and text work
 * at two levels, the interface alone (which port or which USB chip) and the interface plus its
 * connection parameters. Each subclass extends the base EqualsIntf and GetIntfHashCode with its
 * own interface field, then EqualsConn adds the parameters on top. Equals, GetHashCode and
 * ToString go to the connection level, while IntfEqualityComparer gives collections the interface
 * level. DataContract with its KnownType list lets a serialized identification come back as its
 * concrete subclass.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.PhysicalLayer;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// The identification of the interface and of the connection parameters over which a device
    /// is reached
    /// </summary>
    [DataContract]
    [KnownType(typeof(ConnectionIdentSerialPort))]
    [KnownType(typeof(ConnectionIdentTCPIP))]
    [KnownType(typeof(ConnectionIdentUDP))]
    [KnownType(typeof(ConnectionIdentFtdid2xx))]
    [KnownType(typeof(ConnectionIdentUsbHid))]
    [KnownType(typeof(ConnectionIdentUsbHID_DEPRECATED))]
    public abstract class ConnectionIdent : ICloneable
    {
        public abstract PhysicalLayerEnum PhysicalLayer { get; }

        /// <summary>
        /// True when conn names the same interface (the same port, the same device);
        /// a different runtime type is never the same interface.
        /// </summary>
        public virtual Boolean EqualsIntf(ConnectionIdent conn)
        {
            // Comparing GetType, and not using "is", means a subclass never equals its base or a
            // sibling type, and lets the overrides below cast conn to their own type once this
            // base check has passed.
            return conn != null && conn.GetType() == this.GetType();
        }

        public virtual Int32 GetIntfHashCode()
        {
            // Every identification of one runtime type starts from the same hash; subclasses
            // multiply it by 23 and add their own fields.
            return this.GetType().GetHashCode();
        }

        /// <summary>
        /// True when conn names the same interface with the same connection parameters
        /// </summary>
        public virtual Boolean EqualsConn(ConnectionIdent conn)
        {
            return EqualsIntf(conn);
        }

        public virtual Int32 GetConnHashCode()
        {
            return GetIntfHashCode();
        }

        public virtual String IntfToString()
        {
            return PhysicalLayer.ToString();
        }

        public virtual String ConnToString()
        {
            return IntfToString();
        }

        public virtual Object Clone()
        {
            // A shallow copy; the fields declared in this file are value types or strings, so a
            // clone of these classes shares nothing that can be changed.
            return this.MemberwiseClone();
        }

        public override Boolean Equals(Object obj)
        {
            // Equals means full connection equality: the same serial port at 9600 and at 115200
            // baud is not Equal, though IntfEqualityComparer treats the two as one interface.
            return EqualsConn(obj as ConnectionIdent);
        }

        public override Int32 GetHashCode()
        {
            return GetConnHashCode();
        }

        public override String ToString()
        {
            return ConnToString();
        }
    }

    /// <summary>
    /// Compares connection identifications by their interface only
    /// </summary>
    public class IntfEqualityComparer : IEqualityComparer<ConnectionIdent>
    {
        public Boolean Equals(ConnectionIdent x, ConnectionIdent y)
        {
            // Two nulls are equal, a null and a non-null are not; GetHashCode gives null the hash
            // 0 to match.
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            return x.EqualsIntf(y);
        }

        public Int32 GetHashCode(ConnectionIdent obj)
        {
            return obj == null ? 0 : obj.GetIntfHashCode();
        }
    }

    /// <summary>
    /// The concrete ConnectionIdentification for devices on a serial port (RS232/RS485)
    /// </summary>
    [DataContract]
    public class ConnectionIdentSerialPort : ConnectionIdent
    {
        [DataMember]
        public String NameSerialPort { get; set; }

        [DataMember]
        public Int32 Baudrate { get; set; }

        [DataMember]
        public Int32 Databits { get; set; }

        [DataMember]
        public Parity Parity { get; set; }

        [DataMember]
        public StopBits StopBits { get; set; }

        /// <summary>
        /// RS485 address of the device
        /// </summary>
        [DataMember]
        public Byte Address { get; set; }

        public override PhysicalLayerEnum PhysicalLayer
        {
            get
            {
                return PhysicalLayerEnum.SerialPort;
            }
        }

        public override Boolean EqualsIntf(ConnectionIdent conn)
        {
            // The base check has already proved conn is a ConnectionIdentSerialPort, so the cast
            // cannot fail; only the port name identifies the interface, not baud rate or address.
            return base.EqualsIntf(conn) && this.NameSerialPort == ((ConnectionIdentSerialPort)conn).NameSerialPort;
        }

        public override Int32 GetIntfHashCode()
        {
            // Example: for port COM3 the result is typeHash * 23 + hash of "COM3"; a null name
            // adds 0, so it still hashes.
            return base.GetIntfHashCode() * 23 + (NameSerialPort != null ? NameSerialPort.GetHashCode() : 0);
        }

        public override Boolean EqualsConn(ConnectionIdent conn)
        {
            if (!EqualsIntf(conn))
            {
                return false;
            }

            ConnectionIdentSerialPort other = (ConnectionIdentSerialPort)conn;

            return this.Baudrate == other.Baudrate && this.Databits == other.Databits && this.Parity == other.Parity &&
                   this.StopBits == other.StopBits && this.Address == other.Address;
        }

        public override Int32 GetConnHashCode()
        {
            // Only Baudrate is mixed in, which keeps equal connections hashing equal because
            // EqualsConn requires equal Baudrate; connections that differ only in parity, stop
            // bits or address share a hash.
            return GetIntfHashCode() * 23 + Baudrate;
        }

        public override String IntfToString()
        {
            return String.Format("Serial port: {0}", NameSerialPort);
        }

        public override String ConnToString()
        {
            return String.Format("Serial port: {0}, Baudrate: {1}, Databits: {2}, Parity: {3}, StopBits: {4}, Address: {5}",
                NameSerialPort, Baudrate, Databits, Parity, StopBits, Address);
        }
    }

    /// <summary>
    /// The concrete ConnectionIdentification for devices communicating over TCP/IP
    /// </summary>
    [DataContract]
    public class ConnectionIdentTCPIP : ConnectionIdentTcpUdpBase
    {
        [DataMember]
        public Boolean UseTls { get; set; }

        public override PhysicalLayerEnum PhysicalLayer
        {
            get
            {
                return PhysicalLayerEnum.TCPIP;
            }
        }

        public override Boolean EqualsConn(ConnectionIdent conn)
        {
            // UseTls is the one connection parameter compared on top of whatever EqualsIntf
            // matches.
            return EqualsIntf(conn) && this.UseTls == ((ConnectionIdentTCPIP)conn).UseTls;
        }
    }

    /// <summary>
    /// The identificator of the USB device behind an FTDI D2XX chip given by its serial number
    /// </summary>
    [DataContract]
    public class ConnectionIdentFtdid2xx : ConnectionIdentUsb
    {
        [DataMember]
        public String SerialNumber { get; set; }

        [DataMember]
        public Int32 Baudrate { get; set; }

        public override PhysicalLayerEnum PhysicalLayer
        {
            get
            {
                return PhysicalLayerEnum.Ftdid;
            }
        }

        public override Boolean EqualsIntf(ConnectionIdent conn)
        {
            // The FTDI chip serial number is what this class adds to the interface comparison.
            return base.EqualsIntf(conn) && this.SerialNumber == ((ConnectionIdentFtdid2xx)conn).SerialNumber;
        }

        public override Int32 GetIntfHashCode()
        {
            return base.GetIntfHashCode() * 23 + (SerialNumber != null ? SerialNumber.GetHashCode() : 0);
        }

        public override Boolean EqualsConn(ConnectionIdent conn)
        {
            // Baud rate is the connection parameter: the same chip at another baud rate is the
            // same interface but a different connection.
            return EqualsIntf(conn) && this.Baudrate == ((ConnectionIdentFtdid2xx)conn).Baudrate;
        }

        public override String IntfToString()
        {
            // The interface text does not name the USB device; ConnToString carries vendor,
            // product, serial number and baud rate.
            return "USB";
        }

        public override String ConnToString()
        {
            return String.Format("USB: VID={0}, PID={1}, SN={2}, Baudrate={3}", this.VendorId, this.ProductId, this.SerialNumber, this.Baudrate);
        }
    }
}
