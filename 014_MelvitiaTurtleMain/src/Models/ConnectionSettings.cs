/*
 * Models the saved list of device connections as a tree that XmlSerializer can write and read.
 * ConnectionOptions holds the root list, and each entry is an Ethernet, serial, USB or group
 * point; group points nest further lists. FromIdent turns a detected device identification into a
 * point, and ToIdent turns a saved point back into a MultiLoggerIdent wrapping the matching
 * connection identification, so a device can be reopened from settings. PointType is not
 * serialized. Each subclass constructor sets it, and that includes when XmlSerializer rebuilds an
 * object through the parameterless constructor.
 */
namespace Melvitia.Turtle.Main.Models
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Xml.Serialization;
    using Melvitia.CommunicationLibrary.DeviceIdentification;

    [Serializable]
    public class ConnectionOptions
    {
        /// <summary>
        /// Root of the tree, which may mix device points and groups; the constructor leaves it
        /// empty rather than null so callers can add entries at once.
        /// </summary>
        public List<ConnectionPoint> Connections { get; set; }

        public ConnectionOptions() { this.Connections = new List<ConnectionPoint>(); }
    }

    /// <summary>
    /// The XmlInclude attributes let XmlSerializer write and read each derived type inside a
    /// List&lt;ConnectionPoint&gt;; a new subclass must be listed here or serializing it throws.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(EthernetConnectionPoint))]
    [XmlInclude(typeof(SerialConnectionPoint))]
    [XmlInclude(typeof(GroupConnectionPoint))]
    [XmlInclude(typeof(USBConnectionPoint))]
    public abstract class ConnectionPoint
    {
        /// <summary>
        /// Not written to XML; a deserialized point gets its type back from the subclass
        /// constructor that XmlSerializer calls.
        /// </summary>
        [XmlIgnore]
        public ConnectionPointType PointType { get; protected set; }
        public string DeviceDesc { get; set; }
        public string ConnectionID { get; set; }
        /// <summary>
        /// Null when the identification carried no serial number; ToIdent hands the same value
        /// back.
        /// </summary>
        public Nullable<int> DeviceSerialNumber { get; set; }

        public ConnectionPoint() { ConnectionID = ""; }

        /// <summary>The saved point of a device of the list; null for a connection the list does not keep</summary>
        public static ConnectionPoint FromIdent(DeviceIdent ident, string desc)
        {
            // The as-casts test the connection identification against the three known kinds in
            // turn; any other kind returns null before the description or serial number are
            // applied.
            ConnectionPoint point;
            var tcpIp = ident.ConnIdent as ConnectionIdentTCPIP;
            var serial = ident.ConnIdent as ConnectionIdentSerialPort;
            // The USB baud rate is an int in the identification and a uint in the point; values
            // from 0 to int.MaxValue convert unchanged both ways.
            var usb = ident.ConnIdent as ConnectionIdentFtdid2xx;
            if (tcpIp != null)
                point = new EthernetConnectionPoint { Address = tcpIp.Address, Port = tcpIp.Port };
            else if (serial != null)
                point = new SerialConnectionPoint { ComPort = serial.NameSerialPort, Baudrate = serial.Baudrate, Address = serial.Address, DataBits = serial.Databits, StopBits = serial.StopBits, Parity = serial.Parity };
            else if (usb != null)
                point = new USBConnectionPoint { VendorID = usb.VendorId, ProductID = usb.ProductId, SerialNumber = usb.SerialNumber, Baudrate = (uint)usb.Baudrate };
            else
                return null;
            // Set after the branches so all three kinds share them; timeouts and IsRS232 keep
            // their constructor defaults.
            point.DeviceDesc = desc;
            point.DeviceSerialNumber = ident.SerialNumber;
            return point;
        }

        /// <summary>The identification of the saved device (the list holds Multiloggers); null for a group</summary>
        public virtual DeviceIdent ToIdent() { return null; }

        /// <summary>
        /// Wraps any connection identification in a MultiLoggerIdent carrying this point's serial
        /// number; the subclass ToIdent overrides all call it.
        /// </summary>
        protected DeviceIdent ToIdent(ConnectionIdent connIdent)
        {
            return new MultiLoggerIdent { ConnIdent = connIdent, SerialNumber = this.DeviceSerialNumber };
        }
    }

    [Serializable]
    public class USBConnectionPoint : ConnectionPoint
    {
        public string VendorID { get; set; }
        public string ProductID { get; set; }
        public string SerialNumber { get; set; }
        public uint Baudrate { get; set; }

        public int WriteTimeout { get; set; }
        public int ReadTimeout { get; set; }

        public USBConnectionPoint()
        {
            this.VendorID = "";
            this.ProductID = "";
            this.SerialNumber = "";

            // Default timeouts for new USB points; ToIdent does not pass them on.
            WriteTimeout = ReadTimeout = 100;

            PointType = ConnectionPointType.usb;
        }

        public override DeviceIdent ToIdent()
        {
            return ToIdent(new ConnectionIdentFtdid2xx { VendorId = this.VendorID, ProductId = this.ProductID, SerialNumber = this.SerialNumber, Baudrate = (int)this.Baudrate });
        }
    }

    [Serializable]
    public class SerialConnectionPoint : ConnectionPoint
    {
        public string ComPort { get; set; }
        public int Baudrate { get; set; }
        public bool IsRS232 { get; set; }
        public byte Address { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }

        public int WriteTimeout { get; set; }
        public int ReadTimeout { get; set; }

        public SerialConnectionPoint()
        {
            ComPort = "";
            // Defaults for a new serial point are 460800 baud, 8 data bits, one stop bit, no
            // parity and address 1; FromIdent overwrites all of these but IsRS232 and the
            // timeouts.
            Baudrate = 460800;
            IsRS232 = true;
            Address = 1;
            DataBits = 8;
            StopBits = StopBits.One;
            Parity = Parity.None;

            WriteTimeout = ReadTimeout = 100;

            PointType = ConnectionPointType.serial;
        }

        public override DeviceIdent ToIdent()
        {
            return ToIdent(new ConnectionIdentSerialPort { NameSerialPort = this.ComPort, Baudrate = this.Baudrate, Address = this.Address, Databits = this.DataBits, StopBits = this.StopBits, Parity = this.Parity });
        }
    }

    [Serializable]
    public class EthernetConnectionPoint : ConnectionPoint
    {
        public string Address { get; set; }
        public int Port { get; set; }

        public int WriteTimeout { get; set; }
        public int ReadTimeout { get; set; }

        public EthernetConnectionPoint()
        {
            Address = "0.0.0.0";
            Port = 10001;

            WriteTimeout = ReadTimeout = 500;

            PointType = ConnectionPointType.ethernet;
        }

        public override DeviceIdent ToIdent()
        {
            return ToIdent(new ConnectionIdentTCPIP { Address = this.Address, Port = this.Port });
        }
    }

    /// <summary>
    /// Holds a name and a nested list, so points form a tree of any depth; it keeps the base
    /// ToIdent, which returns null.
    /// </summary>
    [Serializable]
    public class GroupConnectionPoint : ConnectionPoint
    {
        public string Name { get; set; }
        public List<ConnectionPoint> Connections { get; set; }

        public GroupConnectionPoint()
        {
            Name = "";
            Connections = new List<ConnectionPoint>();

            PointType = ConnectionPointType.group;
        }
    }
}
