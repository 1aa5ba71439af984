using System;
using System.Linq;

namespace Melvitia.Types
{
    /// <summary>
    /// Four raw bytes (serial number, firmware version); two are equal when their bytes are.
    /// </summary>
    [Serializable]
    public class FourBytesType
    {
        public byte[] Data { get; set; }

        public FourBytesType()
        {
            Data = new byte[4];
        }

        public override bool Equals(object obj)
        {
            FourBytesType other = obj as FourBytesType;
            return other != null && (Data == other.Data || (Data != null && other.Data != null && Data.SequenceEqual(other.Data)));
        }

        public override int GetHashCode()
        {
            return Data == null ? 0 : Data.Aggregate(17, (h, b) => h * 31 + b);
        }

        public static bool operator ==(FourBytesType a, FourBytesType b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(FourBytesType a, FourBytesType b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// Firmware version in four bytes, e.g. of an XPort: family, then year/month of production.
    /// </summary>
    [Serializable]
    public class FirmwareType : FourBytesType
    {
    }

    /// <summary>
    /// Firmware version of a device as its ping reports it (FwVerArr).
    /// </summary>
    [Serializable]
    public class FirmwareMelvitiaType : FirmwareType
    {
        public FirmwareMelvitiaType()
        {
        }

        public FirmwareMelvitiaType(byte[] FwVerArr)
        {
            Array.Copy(FwVerArr, Data, Math.Min(FwVerArr.Length, Data.Length));
        }
    }
}
