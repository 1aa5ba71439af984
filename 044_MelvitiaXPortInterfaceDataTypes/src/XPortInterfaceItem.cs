using System;
using System.Net;
using System.Runtime.Serialization;
using Melvitia.Types;

namespace Melvitia.XPortInterfaceDataTypes
{
    /// <summary>
    /// A device found on the LAN (XPort discovery on UDP port 30718)
    /// </summary>
    [DataContract]
    [KnownType(typeof(FindDeviceItem))]
    [KnownType(typeof(Command0x4EItem))]
    public class XPortInterfaceItem
    {
        public XPortInterfaceItem()
        {
            Firmware = new FirmwareType();
        }

        /// <summary>
        /// Address of the network adapter over which the device answered
        /// </summary>
        public IPAddress Adapter { get; set; }

        public IPAddress IPAddress { get; set; }

        [DataMember]
        public string MACAddress { get; set; }

        [DataMember]
        public FirmwareType Firmware { get; set; }

        [DataMember]
        public ushort TypeId { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int SerialNumber { get; set; }

        [DataMember]
        public ushort? Port { get; set; }

        [DataMember]
        public bool EthernetEnabled { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember(Name = "Adapter")]
        private string AdapterText
        {
            get { return AddressToText(Adapter); }
            set { Adapter = TextToAddress(value); }
        }

        [DataMember(Name = "IPAddress")]
        private string IPAddressText
        {
            get { return AddressToText(IPAddress); }
            set { IPAddress = TextToAddress(value); }
        }

        protected static string AddressToText(IPAddress address)
        {
            return address == null ? null : address.ToString();
        }

        protected static IPAddress TextToAddress(string text)
        {
            return text == null ? null : IPAddress.Parse(text);
        }
    }

    /// <summary>
    /// A device found by the broadcast search
    /// </summary>
    [DataContract]
    public class FindDeviceItem : XPortInterfaceItem
    {
    }

    /// <summary>
    /// A device found by its serial number (command 0x4E)
    /// </summary>
    [DataContract]
    public class Command0x4EItem : XPortInterfaceItem
    {
        /// <summary>
        /// Connection state of device (2 = connect over TCP, 1 = USB)
        /// </summary>
        [DataMember]
        public byte State { get; set; }

        /// <summary>
        /// Address of another client connected to the device; 0.0.0.0 when none
        /// </summary>
        public IPAddress IPAddressOtherClient { get; set; }

        [DataMember(Name = "IPAddressOtherClient")]
        private string IPAddressOtherClientText
        {
            get { return AddressToText(IPAddressOtherClient); }
            set { IPAddressOtherClient = TextToAddress(value); }
        }
    }

    /// <summary>
    /// An IPv6 address of a network adapter with the adapter's interface index
    /// </summary>
    public class NicV6
    {
        public NicV6(IPAddress address, int ifIndex)
        {
            Address = address;
            IfIndex = ifIndex;
        }

        public IPAddress Address { get; private set; }

        public int IfIndex { get; private set; }
    }

    /// <summary>
    /// Arguments of the event raised when the search finds a new device
    /// </summary>
    public class NewFindDeviceEventArgs : EventArgs
    {
        public NewFindDeviceEventArgs(FindDeviceItem findDeviceItem)
        {
            FindDeviceItem = findDeviceItem;
        }

        public FindDeviceItem FindDeviceItem { get; private set; }
    }
}
