using System;
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.Exceptions;
using Melvitia.Types;
using System.Globalization;
using static System.String;
using System.Text.RegularExpressions;

namespace Melvitia.CommunicationLibrary.DeviceIdentification
{
    /// <summary>
    /// The most common ConnectionIdentification for USV devices
    /// </summary>
    [DataContract]
    [KnownType(typeof(ConnectionIdentUsbHID_DEPRECATED))]
    [KnownType(typeof(ConnectionIdentUsbHid ))]
    [KnownType(typeof(ConnectionIdentFtdid2xx))]
    public abstract class ConnectionIdentUsb : ConnectionIdent
    {
        private static Boolean IsVendorProductStrValid(String strVal)
        {
            // The pattern accepts exactly four hex digits in either case, so "04d8" and "04D8" are
            // both valid; \Z also lets one trailing newline through, which UInt16.Parse with
            // HexNumber tolerates.
            Boolean res =
                Regex.IsMatch(strVal, @"\A[\da-fA-F]{4}\Z");
            return res;
        }

        [DataMember]
        public String VendorId
        {
            get
            {
                // Always four upper-case hex digits, so a value set as "04d8" reads back as "04D8"
                // and string comparison in EqualsIntf is case-insensitive in effect.
                return VendorIdInt.ToString("X4");
            }
            set
            {
                Boolean valisvalid = IsVendorProductStrValid(value);
                if (!valisvalid)
                {
                    throw new System.ArgumentException(
                        "ConnectionIdentUsb.VendorId: set: Invalid format."
                    );
                }
                // Four hex digits always fit in a UInt16 (at most FFFF = 65535), so this parse
                // cannot overflow after the format check.
                VendorIdInt = UInt16.Parse(value, NumberStyles.HexNumber);
            }
        }

        [DataMember]
        public String ProductId
        {
            get
            {
                return ProductIdInt.ToString("X4");
            }
            set
            {
                Boolean valisvalid = IsVendorProductStrValid(value);
                if (!valisvalid)
                {
                    throw new System.ArgumentException(
                        "ConnectionIdentUsb.ProductId:set: Invalid format."
                    );
                }
                // Same rule as VendorId: four hex digits, stored as a UInt16 and read back as
                // upper-case text.
                ProductIdInt = UInt16.Parse(value, NumberStyles.HexNumber);
            }
        }

        public virtual UInt16 VendorIdInt
        {
            get;
            set;
        }

        public virtual UInt16 ProductIdInt
        {
            get;
            set;
        }

        /// <summary>
        /// Casts conn to ConnectionIdentUsb after the base check; that check must reject other
        /// types first or the cast throws InvalidCastException.
        /// </summary>
        public override Boolean EqualsIntf(ConnectionIdent conn)
        {
            if (!base.EqualsIntf(conn))
            {
                return false;
            }
            if (
                (this.VendorId == ((ConnectionIdentUsb)conn).VendorId) &&
                (this.ProductId == ((ConnectionIdentUsb)conn).ProductId))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The common base of identifying devices communicating
    /// over TCP or UDP
    /// </summary>
    [DataContract]
    [KnownType(typeof(ConnectionIdentTCPIP))]
    [KnownType(typeof(ConnectionIdentUDP))]
    public abstract class ConnectionIdentTcpUdpBase : ConnectionIdent
    {
        [DataMember]
        public String Address { get; set; }

        [DataMember]
        public String MACAddress { get; set; }

        [DataMember]
        public Int32 Port { get; set; }

        public ConnectionIdentTcpUdpBase()
        {
            this.Address = "192.168.1.1";
        }

        public override Boolean EqualsIntf(ConnectionIdent conn)
        {
            if (!base.EqualsIntf(conn))
            {
                return false;
            }

            // A null Address equals only a null Address, as GetIntfHashCode treats null as 0.
            if ((String.Equals(this.Address, ((ConnectionIdentTcpUdpBase)conn).Address))
               
                &&
                (this.Port == ((ConnectionIdentTcpUdpBase)conn).Port))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override Int32 GetIntfHashCode()
        {
            // Combines with the multiplier 23; MACAddress is left out, matching EqualsIntf which
            // also ignores it.
            return ((base.GetIntfHashCode() * 23 +
                     (Address != null ? Address.GetHashCode() : 0)) * 23 +
                    Port.GetHashCode());
        }

        public override String IntfToString()
        {
            return String.Format(
                "Ethernet: {0}",
                Address.ToString()
            );
        }

        public override String ConnToString()
        {
            return String.Format(
                "IP: Address: {0}, Port: {1}",
                Address.ToString(),
                Port
            );
        }

        public override Object Clone()
        {
            ConnectionIdentTcpUdpBase conn_ident =
                (ConnectionIdentTcpUdpBase) base.Clone();
            // Address is copied separately so the clone does not share this field with the
            // original after base.Clone.
            conn_ident.Address =
                EvdaVan.CommonExtensionMethods.ExtensionMethods.
                DeepCloneForSerializableObjects(
                this.Address
                );
            return (Object)conn_ident;
        }
    }

    /// <summary>
    /// The identificator of the USB HID device given by
    /// its device path
    /// </summary>
    [DataContract]
    public class ConnectionIdentUsbHID_DEPRECATED : ConnectionIdentUsb
    {
        [DataMember]
        public String DevicePath { get; private set; }

        public ConnectionIdentUsbHID_DEPRECATED(String devicePath)
        {
            this.DevicePath = devicePath;

            // Splitting on "vid_" and "pid_" leaves the text before, after vid_ and after pid_; a
            // path such as "\\?\hid#vid_04d8&pid_003f#..." gives parts[1] starting "04d8" and
            // parts[2] starting "003f".
            String[] splits = { "vid_", "pid_" };
            String[] parts =
                devicePath.Split(
                    splits,
                    StringSplitOptions.RemoveEmptyEntries
                );

            // The markers are matched case-sensitively, so a path with "VID_" or missing either
            // marker throws IndexOutOfRangeException here, and fewer than four characters after a
            // marker throws ArgumentOutOfRangeException.
            this.VendorId  = parts[1].Substring(0, 4);
            this.ProductId = parts[2].Substring(0, 4);
        }

        public override PhysicalLayerEnum PhysicalLayer
        {
            get
            {
                return PhysicalLayerEnum.UsbHID;
            }
            
        }

        public override String IntfToString()
        {
            return String.Format(
                "USB"
            );
        }

        public override String ConnToString()
        {
            return String.Format(
                "USB: VID={0}, PID={1}",
                this.VendorId,
                this.ProductId
            );
        }

        public override Boolean EqualsIntf(ConnectionIdent conn)
        {
            if (!base.EqualsIntf(conn))
            {
                return false;
            }

            // Devices match only on the exact, case-sensitive device path, on top of equal vendor
            // and product IDs.
            if (this.DevicePath ==
                 ((ConnectionIdentUsbHID_DEPRECATED)conn).DevicePath)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


    }


    /// <summary>
    /// The identificator of the USB HID device given by
    /// its serial number
    /// </summary>
    [DataContract]
    public class ConnectionIdentUsbHid : ConnectionIdentUsb
    {
        [DataMember]
        public String SerialNumber { get; set; }

        public override PhysicalLayerEnum PhysicalLayer
        {
            get
            {
                return PhysicalLayerEnum.UsbHID;
            }
        }

        public override Boolean EqualsIntf(ConnectionIdent conn)
        {
            if (!base.EqualsIntf(conn))
            {
                return false;
            }

            // Two identifications with null serial numbers compare equal here.
            if (this.SerialNumber ==
                 ((ConnectionIdentUsbHid)conn).SerialNumber)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override String IntfToString()
        {
            return String.Format(
                "USB"
            );
        }

        public override String ConnToString()
        {
            return String.Format(
                "USB: VID={0}, PID={1}, SN={2}",
                this.VendorId,
                this.ProductId,
                this.SerialNumber
            );
        }
    }

    /// <summary>
    /// The concrete ConnectionIdentification for 
    /// devices communicating over UDP
    /// </summary>
    [DataContract]
    public class ConnectionIdentUDP : ConnectionIdentTcpUdpBase
    {
        public override PhysicalLayerEnum PhysicalLayer
        {
            get
            {
                return PhysicalLayerEnum.UDP;
            }
        }

        public ConnectionIdentUDP() : base()
        {
            Port = 30718;
        }
    }

}
