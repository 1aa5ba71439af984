using System.Collections.Generic;

namespace Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol
{
    /// <summary>
    /// Consts of XPort flash protocol. Low nibble of header byte 3 holds the area number,
    /// low nibble of header byte 1 of write request is 0 when reset after write is requested.
    /// </summary>
    public static class Consts
    {
        public static readonly byte[] READ_HEADER_MASK = new byte[] { 0x00, 0x00, 0x00, 0xA0 };

        public static readonly byte[] READ_HEADER_REPLY_MASK = new byte[] { 0x00, 0x00, 0x00, 0xB0 };

        public static readonly byte[] WRITE_HEADER_MASK = new byte[] { 0x00, 0x00, 0x00, 0xC0 };

        public static readonly byte[] WRITE_HEADER_REPLY_MASK = new byte[] { 0x00, 0x00, 0x00, 0xD0 };

        public static readonly byte[] RESET_HEADER = new byte[] { 0x00, 0x00, 0x00, 0xE0 };

        /// <summary>
        /// Key sent after RESET_HEADER
        /// </summary>
        public static readonly Dictionary<VersionEnum, byte[]> RESET_DATA = new Dictionary<VersionEnum, byte[]>
        {
            { VersionEnum.Version1, new byte[] { 0x5A, 0xA5 } }
        };

        /// <summary>
        /// Length of data of area
        /// </summary>
        public static readonly Dictionary<AreaEnum, int> AREA_LENS = new Dictionary<AreaEnum, int>
        {
            { AreaEnum.Area00, 128 },
            { AreaEnum.Area02, 128 },
            { AreaEnum.Area04, 128 },
            { AreaEnum.Area05, 128 },
            { AreaEnum.Area06, 128 }
        };
    }
}
