/*
 * Shared constants for the Beltevo packet protocols: page and packet sizes, read and write
 * address-area command codes, sender bytes and the set of those accepted in a request, response
 * codes, write lengths and one fixed address.
 */
using System.Collections.Generic;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols
{
    public sealed class BeltevoProtoConsts
    {
        /// <summary>
        /// The same value, 256, as WebSensor2 Consts.MAX_REQUEST_DATA_LENGTH and EEPROM_PAGE_LEN.
        /// </summary>
        public const int COMM_PAGE_LEN = 256; // page length/packet length of EEPROM/packets

        public const int PACKET_MIN_LENGTH = 12;

        public const int ADDRESS_SIZE = 4;

        public const byte CMD_CODE_READ_ADDRESS_AREA = 0x13; // 19

        public const byte CMD_CODE_WRITE_ADDRESS_AREA = 0x14; // 20

        /// <summary>
        /// Built from ADDRESS_SIZE, so it is always four zero bytes, the same length as any
        /// address.
        /// </summary>
        public static readonly byte[] ADDRESS_ZERO = new byte[ADDRESS_SIZE];

        public const byte SENDER_IDENTIFY_DEVICE = 0x00;

        public const byte SENDER_PC_MS_WITH_RS485_ADRESSING = 0x01;

        public const byte SENDER_PC_MULTILOGGER = 0x03;

        public const byte SENDER_PC_ULOGGER = 0x05;

        public const byte SENDER_PC_SGXSENSOR = 0x09;

        public const byte SENDER_PC_LORASENSOR = 0x0B;

        public const byte SENDER_PC_WEBSENSOR2 = 0x0D;


        /// <summary>
        /// Holds only these seven sender bytes, so a Contains check rejects any other value,
        /// including WebSensor2 Consts.SENDER_WEBSENSOR2 (0x0E).
        /// </summary>
        public static HashSet<byte> ALLOWED_SENDER_REQUEST_VALUES = new HashSet<byte>
        {
            SENDER_IDENTIFY_DEVICE,
            SENDER_PC_MS_WITH_RS485_ADRESSING,
            SENDER_PC_MULTILOGGER,
            SENDER_PC_ULOGGER,
            SENDER_PC_SGXSENSOR,
            SENDER_PC_LORASENSOR,
            SENDER_PC_WEBSENSOR2
        };

        public const byte CMD_CODE_RESPONSE_OK = 0x10;

        public const byte CMD_CODE_RESPONSE_ERROR = 0x00;

        public const byte DIGI_SOND_EEPROM_LENGTH_TO_WRITE_MULTILOGGER = 0x14;

        public const byte DIGI_SOND_EEPROM_LENGTH_TO_WRITE = 0x10;

        public const uint ADDRESS_EXTERNAL_TRH_SOND = 0x8C000000;
    }
}
