/*
 * Constants for the WebSensor2 protocol: command codes, the data length expected for each command,
 * the RTC address, EEPROM paging limits, memory area lengths, default configuration-section sets
 * and PCONF byte values.
 */
namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.WebSensor2Protocol
{
    public static class Consts
    {
        public const int MAX_REQUEST_DATA_LENGTH = 0x100; // 256

        /// <summary>
        /// One above BeltevoProtoConsts.SENDER_PC_WEBSENSOR2 (0x0D), and not part of
        /// ALLOWED_SENDER_REQUEST_VALUES.
        /// </summary>
        public const byte SENDER_WEBSENSOR2 = 0x0E; // 14

        public const byte CMD_CODE_START_COMMUNICATION = 0x01; // 1

        public const byte CMD_CODE_LOGIN = 0x02; // 2

        public const byte CMD_CODE_READ_CURRENT_MEASURED_DATA = 0x11; // 17

        public const byte CMD_CODE_SET_SETUPACT = 0x1C; // 28

        public const byte CMD_CODE_READ_CURRENT_DEV_STATES = 0x20; // 32

        public const byte CMD_CODE_READ_CHANNEL_INFO = 0x15; // 21

        public const byte CMD_CODE_DETECT_PROBES = 0x16; // 22

        public const int CMD_CODE_START_COMMUNICATION_DATA_LEN = 87;

        // data read from reading from RTC in websensor2 - 7 bytes (4 bytes date + 3 bytes time) + 9 bytes (3 unused bytes + 3 bytes of date for PCB limitation/manufacture +
        // 3 bytes of time for PCB limitation/manufacture = date and time when the device will expire) == 16 bytes
        public const int CMD_READ_FROM_RTC_DATA_LEN = 16;

        /// <summary>
        /// Equals the 4 date bytes plus the 3 time bytes of the 16-byte read, without the 9
        /// trailing bytes.
        /// </summary>
        public const int CMD_WRITE_TO_RTC_DATA_LEN = 7;

        /// <summary>
        /// Four bytes, the same length as BeltevoProtoConsts.ADDRESS_SIZE.
        /// </summary>
        public static readonly byte[] ADDRESS_RTC = {0x84, 0x00, 0x00, 0x00};

        public const int CMD_CODE_READ_CURRENT_MEASURED_DATA_BASIC_DATA_LEN = 120;

        /// <summary>
        /// The extended data is 216 - 120 = 96 bytes longer than the basic data.
        /// </summary>
        public const int CMD_CODE_READ_CURRENT_MEASURED_DATA_EXTENDED_DATA_LEN = 216;

        public const int CMD_CODE_READ_CURRENT_DEV_STATES_DATA_LEN = 134;

        public const int CMD_CODE_READ_CHANNEL_INFO_DATA_LEN = 127;

        public const int EEPROM_PAGE_LEN = 0x100; // 256

        /// <summary>
        /// With EEPROM_PAGE_LEN this gives 1024 × 256 = 262144 bytes of pages.
        /// </summary>
        public const int EEPROM_MAX_PAGES = 0x400; // 1024

        /// <summary>
        /// Sixteen pages of 256 bytes come to 4096 bytes.
        /// </summary>
        public const int EEPROM_MAX_READ_NPAGES = 0x10; // 16

        public const int SW_CONF_MEM_ADDRESS_LEN = 0x1F00; // 7936

        public const int VIRT_RAM_CONF_MEM_ADDRESS_LEN = 0x1400; // 5120

        /// <summary>
        /// The sections are combined with |, so WebS2ConfSection is used as a set of bit flags;
        /// this read set has eight sections.
        /// </summary>
        public const WebS2ConfSection MEM_DEFAULT_READ_CONF_SECTIONS = WebS2ConfSection.Factory | WebS2ConfSection.CalibAdmin | WebS2ConfSection.DevGlobal | WebS2ConfSection.Lan | WebS2ConfSection.Channels | WebS2ConfSection.Security | WebS2ConfSection.CommProtocols | WebS2ConfSection.Reserve;
        /// <summary>
        /// The same seven sections as above, with Security left out.
        /// </summary>
        public const WebS2ConfSection MEM_DEFAULT_READ_CONF_SECTIONS_WITHOUT_SECURITY_SECTION = WebS2ConfSection.Factory | WebS2ConfSection.CalibAdmin | WebS2ConfSection.DevGlobal | WebS2ConfSection.Lan | WebS2ConfSection.Channels | WebS2ConfSection.CommProtocols | WebS2ConfSection.Reserve;

        /// <summary>
        /// A subset of the read set that leaves out Factory, CalibAdmin and Reserve.
        /// </summary>
        public const WebS2ConfSection MEM_DEFAULT_WRITE_CONF_SECTIONS = WebS2ConfSection.DevGlobal | WebS2ConfSection.Lan | WebS2ConfSection.Channels | WebS2ConfSection.Security | WebS2ConfSection.CommProtocols;
        /// <summary>
        /// The write set without Security, leaving four sections.
        /// </summary>
        public const WebS2ConfSection MEM_DEFAULT_WRITE_CONF_SECTIONS_WITHOUT_SECURITY_SECTION = WebS2ConfSection.DevGlobal | WebS2ConfSection.Lan | WebS2ConfSection.Channels | WebS2ConfSection.CommProtocols;

        public const byte DEV_ERR_RESPONSE_CODE_DEVICE = 0x82; // 130

        public const int WEBSENSOR2_CHANNELS_CNT = 0x08; // 8

        /// <summary>
        /// The UART values are 0–2, the TCPIP values are 6–8 and the record values are 9–10; no
        /// constant here uses 3–5.
        /// </summary>
        public const byte PCONF_START_PC_CONF_UART = 0x00; // 0

        public const byte PCONF_CANCEL_PC_CONF_UART = 0x01; // 1

        public const byte PCONF_CONFIRM_PC_CONF_UART = 0x02; // 2

        public const byte PCONF_START_PC_CONF_TCPIP = 0x06; // 6

        public const byte PCONF_CANCEL_PC_CONF_TCPIP = 0x07; // 7

        public const byte PCONF_CONFIRM_PC_CONF_TCPIP = 0x08; // 8

        public const byte PCONF_START_READ_RECORD = 0x09; // 9

        public const byte PCONF_CANCEL_READ_RECORD = 0x0A; // 10
    }
}
