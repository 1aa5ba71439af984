using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public class Consts : Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.Consts
    {
        #region Addresses (subaddress of read/write commands)
        public static readonly Byte[] ADDRESS_RTC = new Byte[] { 0x84, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Read (data 0x00) answers 7 bytes: AState (2), record pointer (3, big-endian), page id (2, big-endian)
        /// </summary>
        public static readonly Byte[] ADDRESS_RECORD_POINTER = new Byte[] { 0x82, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Read answers DEVICE_INFO_READ_LENGTH bytes: the 32 info bytes, then 16 display values of 24
        /// bytes; the PC adds its start and end times to make the DEVICE_INFO_LENGTH info block of a record.
        /// </summary>
        public static readonly Byte[] ADDRESS_DEVICE_INFO = new Byte[] { 0x83, 0x00, 0x00, 0x00 };
        public const int DEVICE_INFO_READ_LENGTH = 32 + 16 * 24;
        public const int DEVICE_INFO_LENGTH = 512;
        #endregion

        #region Data flash (records)
        /// <summary>
        /// One data flash page (a record page) is read by one command (data 0x10); the record pointer
        /// stays below 0x400000 (4 MiB).
        /// </summary>
        public const int DATAFLASH_PAGE_LENGTH = 0x1000;
        public const int DATAFLASH_PAGES_COUNT = 0x400000 / DATAFLASH_PAGE_LENGTH;
        public const uint DATAFLASH_LAST_PAGE_ADDRESS = (DATAFLASH_PAGES_COUNT - 1) * DATAFLASH_PAGE_LENGTH;

        public static readonly Byte[] DATAFLASH_SIMPLE_HEADER_MARK = new Byte[] { 0xE1, 0xFF };
        public static readonly Byte[] DATAFLASH_EXTENDED_HEADER_MARK = new Byte[] { 0xE0, 0xFF };
        #endregion
    }
}
