using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Melvitia.Types;
using Melvitia.XPortInterfaceDataTypes;

namespace Melvitia.XPortInterface
{
    public class XPortInterface
    {
        /// <summary>
        /// Maximum response timeout in milliseconds.
        /// </summary>
        public int ReceiveTimeout { get; private set; }

        public XPortInterface(int receiveTimeout)
        {
            ReceiveTimeout = receiveTimeout;
        }

        /// <summary>
        /// Get a list of all IPv4 network interface.
        /// </summary>
        /// <returns>A list of IPv4 addresses.</returns>
        public static List<IPAddress> GetIPv4NetworkInterfaces()
        {
            List<IPAddress> ipv4nics = new List<IPAddress>();
            // Each IPv4 address of an adapter becomes its own entry, so an adapter with two
            // addresses is searched twice.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                if (nic.OperationalStatus != OperationalStatus.Up)
                    continue;
                //Filter adapters that do not support IP version 4
                if (!nic.Supports(NetworkInterfaceComponent.IPv4)) 
                    continue;			

                // Filter all IP version 4 to the list
                foreach (UnicastIPAddressInformation ua in nic.GetIPProperties().UnicastAddresses)
                {
                    if (ua.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipv4nics.Add(ua.Address);
                    }
                }
            }
            return ipv4nics;
        }

        /// <summary>
        /// Get a list of all IPv6 network interfaces
        /// </summary>
        /// <returns></returns>
        public static List<NicV6> GetIPv6NetworkInterfaces()
        {
            // Despite its name this list holds IPv6 entries, each with its interface index.
            var ipv4nics = new List<NicV6>();

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                if (nic.OperationalStatus != OperationalStatus.Up)
                    continue;
                // Filtruj na adaptery nie wspierajace IP wersja 6
                if (!nic.Supports(NetworkInterfaceComponent.IPv6)) 
                    continue;

                var ipp = nic.GetIPProperties();

                IPv6InterfaceProperties ips6 = null;
                try
                {
                    ips6 = ipp.GetIPv6Properties();
                }
                catch (NotImplementedException)
                {
                    // Mono does not implement the IPv6 properties of an adapter
                }

                // Adapters that report no IPv6 properties are skipped, as they give no index for
                // scoping.
                if (ips6 != null)
                {
                    foreach (UnicastIPAddressInformation ua in ipp.UnicastAddresses)
                    {
                        // Filtruj na wszystkie IP wersja 6 do listy
                        if (ua.Address.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            var address = ua.Address;

                            // Ustaw ScopeId dla Link local
                            if (address.IsIPv6LinkLocal)
                            {
                                // The adapter address takes the interface index as its scope, so
                                // binding to it selects the right link.
                                address.ScopeId = ips6.Index;                               
                            }

                            ipv4nics.Add(new NicV6(address, ips6.Index));
                        }
                    }
                }
            }

            return ipv4nics;

        }

        #region Parse data response

        /// <summary>
        /// Parse the mac address from the struct.
        /// </summary>
        /// <param name="aData">The structure containing binary information.</param>
        /// <param name="offset">Offset mac address in buffer.</param>
        /// <returns>The mac address.</returns>
        protected string ParseMACAddress(byte[] aData, int offset)
        {
            //Validate packet size
            if (aData.Length < offset + 6) throw new Exception("Data is corrupted.");
            // Each byte becomes two upper-case hex digits, e.g. 00-80-A3-1B-2C-3D.
            return BitConverter.ToString(aData, offset, 1) + '-' +
                BitConverter.ToString(aData, offset + 1, 1) + '-' +
                BitConverter.ToString(aData, offset + 2, 1) + '-' +
                BitConverter.ToString(aData, offset + 3, 1) + '-' +
                BitConverter.ToString(aData, offset + 4, 1) + '-' +
                BitConverter.ToString(aData, offset + 5, 1);
        }

        /// <summary>
        /// Parse device firmware and type from received data 
        /// </summary>
        /// <param name="aItem"></param>
        /// <param name="aData"></param>
        /// <param name="offsetFirmware"></param>
        /// <param name="offsetType"></param>
        protected void ParseFirmwareAndType(XPortInterfaceItem aItem, ref byte[] aData, int offsetFirmware, int offsetType)
        {
            // Validate packet size
            if (aData.Length >= offsetFirmware + 4 && aData.Length > offsetType)
            {
                // Get firmware full version
                Array.Copy(aData, offsetFirmware, aItem.Firmware.Data, 0, 4);
                // The first firmware byte is the high byte of the type id; for the listed families
                // the type byte is added as the low byte, e.g. 8 and 0x12 give 0x0812, and any
                // other family keeps a low byte of 0.
                ushort flashType = (ushort)(aData[offsetFirmware] << 8);
                switch (aData[offsetFirmware])
                {
                    case 1:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                        flashType += aData[offsetType];
                        break;
                }
                aItem.TypeId = flashType;
                ushort subType = 0;
                // subType is filled by the call and then not used.
                aItem.Type = new DeviceTypes().GetEthName(flashType, ref subType);
            }    
        }

        /// <summary>
        /// Read device's serial number from receive data
        /// </summary>
        /// <param name="aItem"></param>
        /// <param name="aData"></param>
        /// <param name="offset"></param>
        protected void ParseSerialNumber(XPortInterfaceItem aItem, ref byte[] aData, int offset)
        {
            // Four BCD bytes at offset are needed; if the buffer is too short the serial number
            // keeps its previous value.
            if (aData.Length < offset + 4)
                return;
            aItem.SerialNumber = EvdaVan.ConvertUtils.Numerics.BcdSnToInt(aData, offset); 
        }

        #endregion
    }
}
