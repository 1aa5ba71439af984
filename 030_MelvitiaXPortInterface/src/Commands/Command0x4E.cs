using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Melvitia.XPortInterfaceDataTypes;

namespace Melvitia.XPortInterface.Commands
{
    /// <summary>
    /// Search for a device by command. 
    /// When a command is sent by the address of a computer and a network adapter is set in the device settings 'Send status'. 
    /// A device is sent to the computer IP Address. Format data of the packet sent to the device is set in Ram[no 79] device.
    /// </summary>
    public class Command0x4E : XPortInterface
    {
        // Data offset serial number packet number.
        private const byte DATA_IDX_SN = 4;
        // Data offset packet number IPEnabled.
        private const byte DATA_IDX_ENABLED = 8;
        // Data offset packet number flashtype.
        private const byte DATA_IDX_TYPE = 9;
        // Data offset packet number IPFW.
        private const byte DATA_IDX_FW = 11;
        // Data offset packet numbers port IPPort (alternating port in the event of a failure with the default port).
        private const byte DATA_IDX_PORT = 15;
        // Data offset packet number IPState.
        private const byte DATA_IDX_STATE = 17;
        // Data offset packet number IPOtherClientAddress. In the case of its impossibility, they come 4 zero bytes.
        private const byte DATA_IDX_IPOTHERS = 18;

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="receiveTimeout">Device response timeout in ms.</param>
        public Command0x4E(int receiveTimeout) : base(receiveTimeout)
        { 
        }
      
        /// <summary>
        /// Search for a device specific serial number on all network adapters. 
        /// </summary>
        /// <param name="serialNumber">Serial number of the desired device.</param>
        /// <param name="deviceItem">An entity containing the device information.</param>
        /// <returns>If true, device is found.</returns>
        public bool GetDeviceBySN(int serialNumber, out Command0x4EItem deviceItem)
        {
            bool isResponse = false;
            deviceItem = null;
            List<IPAddress> ipv4nics = new List<IPAddress>();
            ipv4nics = GetIPv4NetworkInterfaces();
            // Adapters are tried in order and the search stops at the first one that gets a
            // matching answer.
            for (int i = 0; !isResponse && ipv4nics.Count > i; i++)
            {
                isResponse = SearchCommand0x4EOverNIC(ipv4nics[i], serialNumber, out deviceItem);
            }
            return isResponse;
        }
        
        /// <summary>
        /// Search for a serial number on the network adapter
        /// </summary>
        /// <param name="addressInteraface">IPv4 address of the network adapter.</param>
        /// <param name="serialNumber">Serial number of the desired device.</param>
        /// <param name="deviceItem">An entity containing the device information.</param>
        /// <returns>If true, device is found.</returns>
        private bool SearchCommand0x4EOverNIC(IPAddress addressInteraface, int serialNumber, out Command0x4EItem deviceItem)
        {
            deviceItem = null;
            bool response = false;
            //Introduction to the receipt of the data message
            EndPoint epReceiveData = new IPEndPoint(IPAddress.Any, 0);
            // This binds the same port as the broadcast search in FindDevice, so the two cannot
            // run on one adapter at the same time.
            IPEndPoint epOwnEndPoint = new IPEndPoint(addressInteraface, 30718);
            UdpClient udpServer;
            // Create UDP server
            try
            {
                udpServer = new UdpClient(epOwnEndPoint);
                udpServer.EnableBroadcast = true;
            }
            catch
            {
                return false;
            }

            //Convert the serial number in BCD.
            byte[] bcdNumber = new byte[4];
            EvdaVan.ConvertUtils.Numerics.IntToBcd(serialNumber, bcdNumber, 0, 4);
            //Package length equal to 4 bytes, type command 2 bytes and a general command 2 bytes
            byte[] dataFindDevice = { 0, 0, 0, 0x4E, bcdNumber[3], bcdNumber[2], bcdNumber[1], bcdNumber[0] };

            //Send the data packet to the network adapter's broadcast address.
            try
            {
                udpServer.Send(dataFindDevice, dataFindDevice.Length, IPAddress.Broadcast.ToString(), 30718);
            }
            catch
            {
                udpServer.Close();
                return false;
            }

            //Time until transmission of the received
            byte[] receiveData = new byte[1024];
            udpServer.Client.ReceiveTimeout = ReceiveTimeout;
            int recv;
            do
            {
                try
                {
                    recv = udpServer.Client.ReceiveFrom(receiveData, ref epReceiveData);
                    // The machine's own broadcast is ignored by comparing the sender with the
                    // adapter address.
                    if (!((IPEndPoint)epReceiveData).Address.Equals(addressInteraface))
                    {
                        //Fill the Entity.
                        deviceItem = new Command0x4EItem();
                        deviceItem.Adapter = addressInteraface;
                        deviceItem.IPAddress = ((IPEndPoint)epReceiveData).Address;
                        //Interpret received data
                        ParseSerialNumber(deviceItem, ref receiveData, DATA_IDX_SN);
                        // Answers from other devices are skipped and listening goes on; each
                        // skipped answer starts a new full timeout.
                        if (deviceItem.SerialNumber != serialNumber)
                            continue;
                        deviceItem.EthernetEnabled = receiveData[DATA_IDX_ENABLED] == 1;
                        ParseFirmwareAndType(deviceItem, ref receiveData, DATA_IDX_FW, DATA_IDX_TYPE);

                        deviceItem.Port = BitConverter.ToUInt16(receiveData, DATA_IDX_PORT);
                        deviceItem.State = receiveData[DATA_IDX_STATE];
                        // Devices packages with firmware >=1.30.12.0 can be send here another IPAdress
                        byte[] tempData = new byte[4];
                        Array.Copy(receiveData, DATA_IDX_IPOTHERS, tempData, 0, 4);
                        // Four zero bytes here mean no other client and give the address 0.0.0.0.
                        deviceItem.IPAddressOtherClient = new IPAddress(tempData);
                        response = true;
                        // Setting the length to 0 ends the loop after the first matching answer.
                        recv = 0;//Quit listening.
                    }
                }
                catch (Exception)
                {
                    // A timeout leaves response false unless a match was already found; an item
                    // left by a skipped answer is cleared after the loop.
                    recv = 0;
                }
            } while (recv > 0);
            //Close the socket.
            udpServer.Close();
            if (!response)
                deviceItem = null;
            return response;
        }
    }
}
