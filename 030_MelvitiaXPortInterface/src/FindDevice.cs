using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Melvitia.XPortInterfaceDataTypes;
using System.Text;
using Melvitia.Types;

namespace Melvitia.XPortInterface
{
    /// <summary>
    /// Search for a device that can be connected directly.
    /// </summary>
    public class FindDevice : XPortInterface
    {
        #region Constants
        
        //The index relative to the beginning of the transition package to the firmware version.
        private const byte DATA_IDX_FIRMWARE_VERSION = 82;
        //The index relative to the beginning of the transition packet to the device type.
        private const byte DATA_IDX_DEVICE_TYPE = 86;
        //The index relative to the beginning of the transition packet to the property "Ethernet enabled".
        private const byte DATA_IDX_MS_ETH_ENABLED = 81;
        //The index relative to the beginning of the transition packet to the port.
        private const byte DATA_IDX_MS_ETH_PORT = 88;
        // The index relative to the beginning of the transition packet to the device description (Firmware >= 1.30.12.0).
        private const byte DATA_IDX_DEV_DESCR = 4;
        // The index relative to the beginning of the transition packet to the device description (Firmware < 1.30.12.0).
        private const byte DATA_IDX_DEV_DESCR_OLD = 36;
        // The index of the port number.
        private const byte DATA_IDX_ML_ETH_PORT = 88;
        //The index relative to the beginning of the transition packet to the serial number.
        private const byte DATA_IDX_ML_SN = 90;
        //The index relative to the beginning of the transition packet to the MAC address.
        private const byte DATA_IDX_MAC = 24;

        #endregion

        #region Properties

        /// <summary>
        /// Is this class performing a find?
        /// </summary>
        public bool FindDeviceWorking { get; private set; } = false;

        /// <summary>
        /// Routine search data adapter connection device. 
        /// If scanning is complete, fired an event FindDeviceService.CompleteFindDevice.
        /// </summary>
        public List<XPortInterfaceItem> FindDeviceList
        {
            get
            {
                return findDeviceList;
            }
        }
        
        #endregion

        #region Events

        /// <summary>
        /// New device connection data event adapter found.
        /// </summary>
        public event EventHandler NewDeviceEvent;

        /// <summary>
        /// The find device has been completed.
        /// </summary>
        public event EventHandler CompleteFindDeviceEvent;

        #endregion

        #region Private fields

        /// <summary>
        /// Each queued DoWork call signals its own event here; the search methods wait on all of
        /// them so a NIC pass ends only after every device was queried.
        /// </summary>
        private Dictionary<XPortInterfaceItem, ManualResetEvent> resetEvents = new Dictionary<XPortInterfaceItem, ManualResetEvent>();
        private List<XPortInterfaceItem> findDeviceList;
        private object lockerDeviceList;

        private const int FindPort = 30718;
        #endregion

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="receiveTimeout">Device response timeout in ms.</param>
        public FindDevice(int receiveTimeout):base(receiveTimeout)
        {
        }
        
        /// <summary>
        /// Search the device connection IPv4 network adapter.
        /// </summary>
        /// <param name="addressInteraface">IPv4 address of the network adapter.</param>
        private void SearchFindDeviceOverNICv4(IPAddress addressInteraface)
        {
            //Introduction to receive the data packet.
            EndPoint epReceiveData = new IPEndPoint(IPAddress.Any, 0);

            //Initialize the device search package.
            //Creating a UDP server.
            IPEndPoint epOwnEndPoint = new IPEndPoint(addressInteraface, FindPort);
            // The socket binds the adapter address on the discovery port itself, so a second
            // search or another program holding that port makes the constructor throw and this
            // adapter is skipped.
            UdpClient udpServer;
            try
            {
                udpServer = new UdpClient(epOwnEndPoint);
                udpServer.EnableBroadcast = true;
            }
            catch
            {
                return;
            }

            //Packet length equal to 4 bytes, type command 2 bytes and a general command 2 bytes
            byte[] dataFindDevice = { 0, 0, 0, 0xF6 };

            //Send the data packet to the network adapter's broadcast address.
            try
            {
                udpServer.Send(dataFindDevice, dataFindDevice.Length, IPAddress.Broadcast.ToString(), FindPort);
            }
            catch
            {
                udpServer.Close();
                return;
            }


            // Time until transmission of the received
            byte[] receiveData = new byte[1024];
            // Each ReceiveFrom waits up to ReceiveTimeout; the loop ends on the first timeout, so
            // one quiet interval closes the listening window.
            udpServer.Client.ReceiveTimeout = ReceiveTimeout;
            int recv;
            do
            {
                try
                {
                    // The response is only used for its MAC bytes here; the device details are
                    // fetched afterwards with a separate request per device.
                    recv = udpServer.Client.ReceiveFrom(receiveData, 0, receiveData.Length, SocketFlags.None, ref epReceiveData);
                    var senderAddress = ((IPEndPoint)epReceiveData).Address;
                    // The broadcast also reaches this machine on the same port, so its own packet
                    // is dropped by comparing the sender with the adapter address.
                    if (senderAddress.Equals(addressInteraface)) 
                    {
                        // Same device as sender it is skipped
                        continue;
                    }
                    var temp = new FindDeviceItem();
                    temp.Adapter = addressInteraface;
                    temp.IPAddress = senderAddress;
                    temp.MACAddress = ParseMACAddress(receiveData, DATA_IDX_MAC);
                    // The dictionary is keyed by item, so each response gets its own event even if
                    // one device answers twice.
                    lock (resetEvents)
                    {
                        resetEvents.Add(temp, new ManualResetEvent(false));
                    }
                    // The per-device query runs on the thread pool, so NewDeviceEvent is raised on
                    // pool threads and may fire concurrently.
                    ThreadPool.QueueUserWorkItem(DoWork, temp);
                }
                catch (Exception)
                {
                    // A timeout or any other receive error ends the loop, which also stops the
                    // listening for this adapter.
                    recv = 0;
                }
            } while (recv > 0);

            //Close the socket.
            udpServer.Close();

            // The wait covers events from earlier adapters too; those are already set, so they
            // return at once.
            if (resetEvents.Count > 0)
            {
                //Wait until all pending server requests.
                ManualResetEvent[] mres;
                lock (resetEvents)
                {
                    mres = resetEvents.Values.ToArray();
                }
                // Each event is waited for in turn, as WaitAll accepts at most 64 handles.
                foreach (var mre in mres)
                {
                    mre.WaitOne();
                }
            }
        }

        /// <summary>
        /// Access the device to obtain its characteristics.
        /// </summary>
        /// <param name="state">An object containing information device required to access it.</param>
        private void DoWork(object state)
        {
            var dItem = state as FindDeviceItem;
            GetDataFromDevices(dItem);
            AddDevice(dItem);
            // The event is set last, after the device is in the list and NewDeviceEvent has run,
            // so the wait in the search covers the handlers as well.
            lock (resetEvents)
            {
                resetEvents[dItem].Set();
            }
        }

        /// <summary>
        /// Add a new device in the list.
        /// </summary>
        /// <param name="di">New item device to the list.</param>
        private void AddDevice(FindDeviceItem di)
        {
            // The list is filled from several pool threads at once, so every add is made under
            // this lock.
            lock (lockerDeviceList)
            {
                findDeviceList.Add(di);
            }
            //Cause the event.
            if (NewDeviceEvent != null)
                NewDeviceEvent(this, new NewFindDeviceEventArgs(di));
        }

        /// <summary>
        /// Start searching for devices connection.
        /// All the data collected stored in the property FindDeviceService.FindDeviceList.
        /// </summary>
        /// <returns>If false, then the search has not started.</returns>
        public bool StartFindDevice()
        {

            // The flag is read and set without a lock, so only sequential calls are kept out; two
            // threads starting at once can both pass.
            if (FindDeviceWorking) return false;
            // A new list is made per search, so a list taken from FindDeviceList earlier keeps its
            // old contents.
            findDeviceList = new List<XPortInterfaceItem>();
            lockerDeviceList = new object();
            // The events of the previous search are disposed only here, at the start of the next
            // one.
            foreach (var mre in resetEvents.Values)
                mre.Dispose();
            resetEvents.Clear();
            FindDeviceWorking = true;
            lock (lockerDeviceList)
            {
                findDeviceList.Clear();
            }
            var ipv4nics = new List<IPAddress>();
             ipv4nics = GetIPv4NetworkInterfaces();
            // Adapters are searched one after another; each call blocks until its listening ends
            // and its device queries finish, so the whole search takes at least one ReceiveTimeout
            // per adapter.
            foreach (var ipv4nic in ipv4nics)
                SearchFindDeviceOverNICv4(ipv4nic);
            foreach (var ipv6nic in GetIPv6NetworkInterfaces())
                SearchFindDeviceOverNICv6(ipv6nic);

            // The completion event is raised on the calling thread, after all adapters and device
            // queries are done.
            if (CompleteFindDeviceEvent != null)
                CompleteFindDeviceEvent(this, new EventArgs());
            FindDeviceWorking = false;
            return true;
        }

        /// <summary>
        /// Check year/month of production
        /// </summary>
        /// <param name="aFw">Firmware data</param>
        /// <returns></returns>
        private bool IsHistoryDevice(FirmwareType aFw)
        {
            //Check year and month of production  (to get port from other place)
            uint x1 = (uint)(aFw.Data[1] << 16) + (uint)(aFw.Data[2] << 8) + aFw.Data[3];
            // The first firmware byte selects the family, and the next three form one number
            // compared with a threshold, e.g. bytes 1,4,4,255 give 0x0404FF, below 0x40500, so it
            // counts as a history device.
            switch (aFw.Data[0])
            {
                case 1:
                    if (x1 < 0x40500) return true;
                    break;
                case 2:
                    if (x1 < 0x50100) return true;
                    break;
                case 4:
                    if (x1 < 0x40400) return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns port parameter based on firmware version
        /// </summary>
        /// <param name="aItem"></param>
        /// <param name="aData"></param>
        /// <param name="aDataLen"></param>
        private void ParsePort(XPortInterfaceItem aItem, ref byte[] aData, int aDataLen)
        {
            // Port and description are read only from a full 130-byte answer; any other length
            // leaves those fields untouched.
            if (aDataLen != 130)
                return;
            switch (aData[DATA_IDX_FIRMWARE_VERSION])
            {
                case 6:
                case 8:
                    // Both index constants are 88, so all three firmware values read the port at
                    // the same offset as a little-endian ushort.
                    aItem.Port = BitConverter.ToUInt16(aData, DATA_IDX_MS_ETH_PORT);
                    break;
                case 11:
                    aItem.Port = BitConverter.ToUInt16(aData, DATA_IDX_ML_ETH_PORT);
                    break;
            }
        }

        /// <summary>
        /// Parse current description from received data
        /// </summary>
        /// <param name="aItem"></param>
        /// <param name="aData"></param>
        /// <param name="aDataLen"></param>
        private void ParseDescription(FindDeviceItem aItem, ref byte[] aData, int aDataLen)
        {
            if (aDataLen != 130)
                return;
            // The description offset is 4 for current firmware and 36 for the older devices chosen
            // by IsHistoryDevice.
            byte offset = DATA_IDX_DEV_DESCR;
            if (IsHistoryDevice(aItem.Firmware))
                offset = DATA_IDX_DEV_DESCR_OLD;
            int dLen = 0;
            while (aData[dLen + offset] != 0 && dLen < 0x41) dLen++;
            byte[] res = new byte[dLen];
            Array.Copy(aData, offset, res, 0, dLen);
                          
            if (res == null || res.Length == 0)
            {
                aItem.Description = string.Empty;
            }
            else
            {
                //Start with the best decoding, to fail then use that used by the firmware here
                UTF8Encoding utf8 = new UTF8Encoding(false, true);
                // The strict UTF-8 decoder throws on invalid bytes, which leads to the ASCII
                // fallback; that fallback maps bytes above 127 to '?'.
                try
                {
                    aItem.Description = utf8.GetString(res);

                }
                catch (ArgumentException)
                {
                    aItem.Description = Encoding.ASCII.GetString(res); ;
                }
            }        
        }

        /// <summary>
        /// Get the device features, based on its port parameter.
        /// </summary>
        /// <param name="aDItem">The object containing information device.</param>
        private void GetDataFromDevices(FindDeviceItem aDItem)
        {
            try
            {
                var sendData = new byte[] { 0, 0, 0, 0xE4 };
                var receiveData = new byte[1024];
                int receiveLen = 0;
                // Devices found over IPv6 are queried over IPv6; every other address goes through
                // IPv4.
                if (aDItem.IPAddress != null && aDItem.IPAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    //Set the scope id manually
                    if (aDItem.IPAddress.IsIPv6LinkLocal && aDItem.IPAddress.ScopeId == 0 && aDItem.Adapter != null)
                    {
                        // A link-local address without a scope cannot be routed, so the adapter's
                        // interface index is copied onto it.
                        aDItem.IPAddress.ScopeId = aDItem.Adapter.ScopeId;
                    }
                    receiveLen = ReadDataFromV6(ref receiveData, sendData, aDItem.Adapter, aDItem.IPAddress);
                }
                else
                {
                    receiveLen = ReadDataFromV4(ref receiveData, sendData, aDItem.Adapter.ToString(), aDItem.IPAddress.ToString());
                }
                // Firmware and type are parsed even when nothing arrived, from the zeroed buffer,
                // and the type then depends only on the zero bytes.
                ParseFirmwareAndType(aDItem, ref receiveData, DATA_IDX_FIRMWARE_VERSION, DATA_IDX_DEVICE_TYPE);

                ParsePort(aDItem, ref receiveData, receiveLen);

                //Read data with some packets error
                if (IsHistoryDevice(aDItem.Firmware))
                {
                    // Older devices send their remaining data only in answer to a second command;
                    // its reply replaces the first one in the buffer and its length becomes the
                    // length checked by ParseDescription.
                    sendData[3] = 0xE6;
                    receiveLen = ReadDataFromV4(ref receiveData, sendData, aDItem.Adapter.ToString(), aDItem.IPAddress.ToString());                  
                }

                // Only the families with high type byte 0x08, 0x0A or 0x0B carry the Ethernet flag
                // and serial number at these offsets.
                if ((aDItem.TypeId & 0xFF00) == 0x0800
                    || (aDItem.TypeId & 0xFF00) == 0x0A00
                    || (aDItem.TypeId & 0xFF00) == 0x0B00)
                {
                    aDItem.EthernetEnabled = receiveData[DATA_IDX_MS_ETH_ENABLED] == 1;
                    ParseSerialNumber(aDItem, ref receiveData, DATA_IDX_ML_SN);
                }
                ParseDescription(aDItem, ref receiveData, receiveLen);
            }
            catch
            {
                // Any failure while querying or parsing leaves the item in the list with TypeId 0.
                aDItem.TypeId = 0;
            }
        }

        /// <summary>
        /// Read data from the IPv4 device.
        /// </summary>
        /// <param name="aBuf">The buffer to store the received data.</param>
        /// <param name="aCommand">Request data to be sent to the device.</param>
        /// <param name="aAdapter">IP adapter.</param>
        /// <param name="aAddress">IP address of the device.</param>
        /// <returns>The amount of data received.</returns>
        private int ReadDataFromV4(ref byte[] aBuf, byte[] aCommand, string aAdapter, string aAddress)
        {
            //The embodiment of a socket on the data terminal.
            EndPoint epEndPoint = new IPEndPoint(IPAddress.Parse(aAdapter), 0);
            EndPoint epDevice = new IPEndPoint(IPAddress.Parse(aAddress), FindPort);

            int recv = 0;

            //Create UDP client.
            using (UdpClient udpClient = new UdpClient((IPEndPoint)epEndPoint))
            {
                //Timeout receipt of the packet.
                try
                {
                    // The first timeout covers only the send; the receive afterwards uses
                    // ReceiveTimeout.
                    udpClient.Client.ReceiveTimeout = 1000;
                    udpClient.Client.SendTo(aCommand, epDevice);

                    udpClient.Client.ReceiveTimeout = ReceiveTimeout;
                    // ReceiveFrom takes the first datagram from any sender and overwrites epDevice
                    // with that sender.
                    recv = udpClient.Client.ReceiveFrom(aBuf, ref epDevice);

                }
                catch
                {
                    // Any socket error gives a length of 0, which makes ParsePort and
                    // ParseDescription skip their fields.
                    recv = 0;
                }
            }
            return recv;
        }

        private static readonly IPAddress IPv6MulticastFind = IPAddress.Parse("ff02::fd");
        /// <summary>
        /// Search for all devices connected to a specific IPv6 network adapter.
        /// </summary>
        /// <param name="nic">An entity containing information about an IPv6 network adapter</param>
        private void SearchFindDeviceOverNICv6(NicV6 nic)
        {
            EndPoint epReceiveData = new IPEndPoint(IPAddress.IPv6Any, 0);
            Socket senderDevices;

            try
            {
                senderDevices = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, ProtocolType.Udp);
                // ReuseAddress lets the bind succeed while the discovery port is in use on this
                // address.
                senderDevices.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                // A hop limit of 1 keeps the multicast on the local link.
                senderDevices.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.MulticastTimeToLive, 1);
                // With loopback off the machine does not receive its own request, so unlike IPv4
                // there is no sender check.
                senderDevices.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.MulticastLoopback, false);
                // Dla IPv6 mamy multicast
                senderDevices.Bind(new IPEndPoint(nic.Address, FindPort));
                senderDevices.ReceiveTimeout = ReceiveTimeout;
                // Ustaw ScopeId dla IPv6 interface
                senderDevices.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.MulticastInterface, nic.IfIndex);

                // Joining the group is optional; if it fails the socket still receives the unicast
                // answers.
                try
                {
                    // dołącz do multicast grupy devices
                    senderDevices.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.AddMembership, new IPv6MulticastOption(IPv6MulticastFind, nic.IfIndex));
                }
                catch
                {
                }
            }
            catch
            {
                return;
            }

            var findServerBytes = new byte[] { 0, 0, 0, 0xF6 };
            IPAddress multicast = IPAddress.Parse("ff02::fd");
            // The scope on the destination picks the interface the request is sent on.
            multicast.ScopeId = nic.IfIndex;
            IPEndPoint findServerDestination = new IPEndPoint(multicast, FindPort);
            // Send multicast packets
            try
            {
                senderDevices.SendTo(findServerBytes, findServerDestination);
            }
            catch
            {
                senderDevices.Close();
                return;
            }

            var receiveBytes = new byte[1024];
            int recv;
            do
            {
                try
                {
                    recv = senderDevices.ReceiveFrom(receiveBytes, ref epReceiveData);
                    IPEndPoint remoteIpEndPoint = (IPEndPoint)epReceiveData;

                    var temp = new FindDeviceItem();
                    temp.Adapter = nic.Address;
                    temp.IPAddress = remoteIpEndPoint.Address;

                    // Set correct ScopeId for IPv6 Link Local
                    if (temp.IPAddress.IsIPv6LinkLocal)
                    {
                        // The reply's scope is replaced with the index of the adapter it came
                        // from, so later queries leave through that interface.
                        temp.IPAddress.ScopeId = nic.IfIndex;
                    }

                    temp.MACAddress = ParseMACAddress(receiveBytes, DATA_IDX_MAC);
                    lock (resetEvents)
                    {
                        resetEvents.Add(temp, new ManualResetEvent(false));
                    }
                    ThreadPool.QueueUserWorkItem(DoWork, temp);
                }
                catch
                {
                    recv = 0;
                }
            } while (recv > 0);

            // Quit listening
            try
            {
                senderDevices.Close();
            }
            catch
            {
            }

            // The wait includes devices from the IPv4 pass and earlier IPv6 adapters.
            if (resetEvents.Count > 0)
            {
                ManualResetEvent[] mres;
                lock (resetEvents)
                {
                    mres = resetEvents.Values.ToArray();
                }
                foreach (var mre in mres)
                {
                    mre.WaitOne();
                }
            }
        }

        /// <summary>
        /// Read data from the IPv6 device.
        /// </summary>
        /// <param name="aBuf">Received data.</param>
        /// <param name="aCommand">Command packet to be sent to the device.</param>
        /// <param name="aAdapter">IP adapter.</param>
        /// <param name="aAddress">IP address of the device.</param>
        /// <returns>The amount of data received.</returns>
        public int ReadDataFromV6(ref byte[] aBuf, byte[] aCommand, IPAddress aAdapter, IPAddress aAddress)
        {
            EndPoint localEp = new IPEndPoint(aAdapter, 0);
            EndPoint endDevice = new IPEndPoint(aAddress, FindPort);
            int recv = 0;
            Socket sockfd = null;
            try
            {
                sockfd = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, ProtocolType.Udp);
                sockfd.Bind(localEp);
                sockfd.ReceiveTimeout = 1000;
                sockfd.SendTo(aCommand, endDevice);
                sockfd.ReceiveTimeout = ReceiveTimeout;
                // The reply is accepted from any sender, and endDevice is overwritten with that
                // sender.
                recv = sockfd.ReceiveFrom(aBuf, ref endDevice);
            }
            catch (Exception)
            {
                recv = 0;
            }
            finally
            {
                try
                {
                    // Close is attempted even when creating the socket failed; a null socket is
                    // skipped.
                    sockfd?.Close();
                }
                catch
                {

                }
            }
            return recv;
        }

    }
}
