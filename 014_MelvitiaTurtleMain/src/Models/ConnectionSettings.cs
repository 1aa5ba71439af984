namespace Melvitia.Turtle.Main.Models
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Xml.Serialization;

    [Serializable]
    public class ConnectionOptions
    {
        public List<ConnectionPoint> Connections { get; set; }

        public ConnectionOptions() { this.Connections = new List<ConnectionPoint>(); }
    }

    [Serializable]
    [XmlInclude(typeof(EthernetConnectionPoint))]
    [XmlInclude(typeof(SerialConnectionPoint))]
    [XmlInclude(typeof(GroupConnectionPoint))]
    [XmlInclude(typeof(USBConnectionPoint))]
    public abstract class ConnectionPoint
    {
        [XmlIgnore]
        public ConnectionPointType PointType { get; protected set; }
        public string DeviceDesc { get; set; }
        public string ConnectionID { get; set; }
        public Nullable<int> DeviceSerialNumber { get; set; }

        public ConnectionPoint() { ConnectionID = ""; }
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

            WriteTimeout = ReadTimeout = 100;

            PointType = ConnectionPointType.usb;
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
            Baudrate = 460800;
            IsRS232 = true;
            Address = 1;
            DataBits = 8;
            StopBits = StopBits.One;
            Parity = Parity.None;

            WriteTimeout = ReadTimeout = 100;

            PointType = ConnectionPointType.serial;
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
    }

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
