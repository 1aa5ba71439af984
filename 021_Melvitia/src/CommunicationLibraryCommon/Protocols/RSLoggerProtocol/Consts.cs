using System.Collections.Generic;

namespace Melvitia.CommunicationLibraryCommon.Protocols.RSLoggerProtocol
{
    /// <summary>
    /// Consts to RSLogger protocol communications
    /// </summary>
    public class Consts
    {
        // RT code responses
        public const int REQUEST_TOTAL_LENGTH = 5;

        /// <summary>
        /// Status bytes returned by the logger in a response.
        /// </summary>
        public const byte STATUS_SUCCESSFUL = 0x00;
        /// <summary>
        /// Not listed in ERR_STATUSES, so erasing counts as a non-error status alongside success.
        /// </summary>
        public const byte STATUS_ERASING_EEPROM = 0x01;
        public const byte STATUS_CHECKSUM_ERROR = 0x02;
        public const byte STATUS_NOT_IMPLEMENTED = 0x03;
        public const byte STATUS_COMMAND_ERROR = 0x04;

        /// <summary>
        /// Stored as int although the constants are bytes, so Contains must be given an int value.
        /// </summary>
        public static readonly List<int> ALL_STATUSES = new List<int>
        {
            STATUS_SUCCESSFUL,
            STATUS_ERASING_EEPROM,
            STATUS_CHECKSUM_ERROR,
            STATUS_NOT_IMPLEMENTED,
            STATUS_COMMAND_ERROR
        };

        /// <summary>
        /// Every status except success and erasing.
        /// </summary>
        public static readonly List<int> ERR_STATUSES = new List<int>
        {
            STATUS_CHECKSUM_ERROR,
            STATUS_NOT_IMPLEMENTED,
            STATUS_COMMAND_ERROR
        };

        // Code of RSLoggerProtocol commands
        public const byte CMD_CODE_NOT_FINISHED = 0x00;
        public const byte CMD_CODE_READ_RTC_REGS = 0x01;
        public const byte CMD_CODE_SET_RTC_REG = 0x02;
        public const byte CMD_CODE_READ_EEPROM = 0x03;
        public const byte CMD_CODE_WRITE_EEPROM_USER = 0x04;
        public const byte CMD_CODE_WRITE_EEPROM_SERVIS = 0x05;
        public const byte CMD_CODE_ERASE_DATA_EEPROM = 0x06;
        public const byte CMD_CODE_READ_STAT_WORD = 0x07;
        public const byte CMD_CODE_READ_REC_POINT = 0x08;
        public const byte CMD_CODE_READ_FIRM_VER = 0x09;
        public const byte CMD_CODE_READ_ADC = 0x0A;
        public const byte CMD_CODE_DEVICE_RESET = 0x0B;
        public const byte CMD_CODE_ALARMS_OR_COUNTER_RESET = 0x0C;
        public const byte CMD_CODE_MIN_MAX_RESET = 0x0D;
        public const byte CMD_CODE_CHANGE_BATTERY = 0x0E;
        public const byte CMD_CODE_READ_MIN_MAX = 0x0F;

        /// <summary>
        /// Number of data bytes expected in the response for each command code; a code missing from
        /// this table throws KeyNotFoundException on indexer lookup.
        /// </summary>
        public static readonly Dictionary<byte, int> RESPONSES_DATA_LENGTHS = new Dictionary<byte, int>
        {
            { CMD_CODE_NOT_FINISHED, 0 },
            { CMD_CODE_READ_RTC_REGS, 16 },
            { CMD_CODE_SET_RTC_REG, 0 },
            { CMD_CODE_READ_EEPROM, 256 },
            { CMD_CODE_WRITE_EEPROM_USER, 0 },
            { CMD_CODE_WRITE_EEPROM_SERVIS, 0 },
            { CMD_CODE_ERASE_DATA_EEPROM, 0 },
            { CMD_CODE_READ_STAT_WORD, 2 },
            { CMD_CODE_READ_REC_POINT, 2 },
            { CMD_CODE_READ_FIRM_VER, 2 },
            { CMD_CODE_READ_ADC, 10 },
            { CMD_CODE_DEVICE_RESET, 0 },
            { CMD_CODE_ALARMS_OR_COUNTER_RESET, 0 },
            { CMD_CODE_MIN_MAX_RESET, 0 },
            { CMD_CODE_CHANGE_BATTERY, 0 },
            { CMD_CODE_READ_MIN_MAX, 8 }
        };

        // Constatnds for reading EEPROM data
        public const byte DEF_REQ_BYTEN_VAL = 0xff;
        /// <summary>
        /// 0xff selects 256-byte blocks and 0x7f selects 128-byte blocks, matching the two block
        /// lengths below.
        /// </summary>
        public const byte READ_EE_BYTE3_256MODE = 0xff;
        public const byte READ_EE_BYTE3_128MODE = 0x7f;

        // Memory data parameters
        public const int EEPROM_256MODE_BLOCK_LENGTH = 256;
        public const int EEPROM_128MODE_BLOCK_LENGTH = 128;

        /// <summary>
        /// In 256-byte mode the service area is 2 blocks, 2 × 256 = 512 =
        /// EEPROM_SERVICE_AREA_LENGTH.
        /// </summary>
        public const int EEPROM_256MODE_SERVICE_AREA_BLOCK_CNT = 2;
        /// <summary>
        /// 126 × 256 = 32256 = EEPROM_BASE_MEM_LENGTH; adding the service area gives 32768.
        /// </summary>
        public const int EEPROM_256MODE_BASE_MEM_DATA_BLOCK_CNT = 126;
        /// <summary>
        /// 254 × 256 = 65024 = EEPROM_EXTENDED_MEM_LENGTH; adding the service area gives 65536.
        /// </summary>
        public const int EEPROM_256MODE_EXTENDED_MEM_DATA_BLOCK_CNT = 254;

        public const int EEPROM_SERVICE_AREA_LENGTH = 512;
        public const int EEPROM_BASE_MEM_LENGTH = 32256;
        public const int EEPROM_EXTENDED_MEM_LENGTH = 65024;

        /// <summary>
        /// Fixed byte values used with the change-battery command; three of them share the same
        /// value.
        /// </summary>
        public const byte BATERRY_EXCHANGE_NOM_CAP = 0xb6;
        public const byte BATERRY_EXCHANGE_LIFE_MSB = 0xb6;
        public const byte BATERRY_EXCHANGE_LIFE_MID = 0xb6;
        public const byte BATERRY_EXCHANGE_LIFE_LSB = 0x4a;
    }
}
