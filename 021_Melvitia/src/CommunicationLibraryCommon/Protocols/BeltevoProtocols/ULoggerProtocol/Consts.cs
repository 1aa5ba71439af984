using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.ULoggerProtocol
{
    public class Consts : Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.Consts
    {
        #region Public consts
        public const Byte SENDER_ULOGGER = 6;

        #region Devices commands
        public const Byte CMD_CODE_START_COMMUNICATION = 0x01;
        public const Byte CMD_CODE_LOGIN = 0x02;
        public const Byte CMD_CODE_READ_RAW_DATA = 0x12;
        public const Byte CMD_CODE_DEL_INFO_FLASH_BLOCK = 0x15;
        public const Byte CMD_CODE_DEL_FLASH_BLOCK = 0x16;
        public const Byte CMD_CODE_DEL_FLASH_BLOCK_64kB = 0x17;
        public const Byte CMD_CODE_READ_CURRENT_MEASURED_DATA = 0x11;
        public const Byte CMD_CODE_SET_SETUPACT = 0x1c;
        public const Byte CMD_CODE_QUICK_ERASE_DATAFLASH = 0x1A;
        public const Byte CMD_CODE_RESET = 0x06;
        public const Byte CMD_CODE_CLEAR_COUNTER_AND_MIN_MAX_VALUES = 0x1d;
        public const Byte CMD_CODE_DEACT_ALARMS = 0x19;
        public const Byte CMD_CODE_READ_CURRENT_DEV_STATES = 0x20;
        public const Byte CMD_CODE_ENTER_SPECIAL_MODE = 0x04;
        public const Byte CMD_CODE_SET_AUX_REGS = 0x1f;
        /// <summary>
        /// 0x8200 2400
        /// </summary>
        public const uint uC_RAM_ADDR = 0x82002400;
        /// <summary>
        /// Pocet bajtov v odpovedi na prikaz CMD_CODE_START_COMMUNICATION
        /// </summary>
        public const int CMD_CODE_START_COMMUNICATION_DATA_LEN = 57;
        /// <summary>
        /// Aj teraz je to jasne, dat mrknit do bodu 2.2.1 aj do vzorovej prevodovej tabulky z OL.
        /// </summary>
        public const int CMD_CODE_START_COMMUNICATION_DATA_LEN_ALTERNATIVE_1 = 56;
        public const int CMD_READ_FROM_RTC_DATA_LEN = 8;
        public const int CMD_CODE_READ_CURRENT_MEASURED_DATA_EXTENDED_DATA_LEN = 212;
        public const int CMD_CODE_READ_CURRENT_MEASURED_DATA_BASIC_DATA_LEN = 116;
        public const int CMD_CODE_READ_CURRENT_DEV_STATES_DATA_LEN = 30;
        /// <summary>
        /// Memory page length is 256 bytes.
        /// </summary>
        public const int MEM_PAGE_LEN = 0x100;
        #endregion

        #region Configuration memory map
        /// <summary>
        /// Velkost pre skupinu stranok v jednom bloku ako faktor na mazanie.
        /// </summary>
        public const int FLASH_PAGES_CNT_PER_DEL_BLOCK = 16;

        /// <summary>
        /// Dlzka pre blok 4kb.
        /// </summary>
        public const int FLASH_DEL_BLOCK_LEN = 0x1000;

        /// <summary>
        /// Pocet flash blokov po 4kB.
        /// </summary>
        public const int FLASH_DEL_BLOCKS_CNT = 16;

        /// <summary>
        /// Pocet stranok v 64kB flash bloku.
        /// </summary>
        public const int FLASH1ST64KB_PAGES_CNT = 256;

        /// <summary>
        /// Stranky sa pocitaju od 0, nulta sa nepouziva. Tato je 0-
        /// </summary>
        public const int SW_FLASH1ST64KB_PAGE_OFFSET = 2;

        /// <summary>
        /// Tato adresa je pouzita v komunikacii tak, ze aktualne nastavenia
        /// su aj v komunikacii ulozene bez medzier tak, ako su v pamati (je z novsej verzie).
        /// </summary>
        public const int SW_CONF_MEM_ADDRESS_LEN = 66048;
        #endregion

        #region Other consts
        /// <summary>
        /// Flash read
        /// </summary>
        public const int FLASH_READ_MAX_NPAGES = 16;
        public const int µC_INFO_FLASH_AREA_LEN = 128;

        public const int READ_RAW_DATA_LEN = 40;
        public const int uC_RAM_BLOCK_LEN = 256;
        public const int uC_RAM_BLOCK_CNT = 64;
        /// <summary>
        /// 256 × 64 = 16384 bytes.
        /// </summary>
        public const int uc_RAM_LEN = uC_RAM_BLOCK_LEN * uC_RAM_BLOCK_CNT;
        public const int OPERATING_LOG_BLOCK_CNT = 256;
        public const MemSectionsEnum MEM_DEFAULT_READ_CONFIG_SECTIONS = MemSectionsEnum.Full;
        /// <summary>
        /// The default write set leaves out the InfoBA and InfoDC sections. The service sets below
        /// include them.
        /// </summary>
        public const MemSectionsEnum MEM_DEFAULT_WRITE_CONFIG_SECTIONS =
            MemSectionsEnum.Glob | MemSectionsEnum.InputCh | MemSectionsEnum.Ethernet | MemSectionsEnum.Modem | MemSectionsEnum.SW;
        public const MemSectionsEnum MEM_SERVICE_WRITE_CONFIG_SECTIONS_ALL =
            MemSectionsEnum.InfoBA | MemSectionsEnum.InfoDC |
            MemSectionsEnum.Glob | MemSectionsEnum.InputCh | MemSectionsEnum.Ethernet | MemSectionsEnum.Modem | MemSectionsEnum.SW;
        /// <summary>
        /// Nema tu byt ta MemSectionsEnum.InfoBA
        /// </summary>
        public const MemSectionsEnum MEM_SERVICE_WRITE_CONFIG_SECTIONS_WITHOUT_BA =
            MemSectionsEnum.InfoDC |
            MemSectionsEnum.Glob | MemSectionsEnum.InputCh | MemSectionsEnum.Ethernet | MemSectionsEnum.Modem | MemSectionsEnum.SW;
        #region Datová oblast flash paměti
        public const int DATAFLASH_PAGE_LEN = 0x1000;
        public const int DATAFLASH_PAGES_CNT = 512;
        /// <summary>
        /// 512 pages × 0x1000 = 0x200000 bytes.
        /// </summary>
        public const int DATAFLASH_ADDRESS_LEN = 0x200000;
        public const int DATAFLASH_MIN_ADRESS_ITEM_SIZE = 4;
        /// <summary>
        /// 0x200000 − 4 = 0x1FFFFC. This is the last position at which a minimum-size 4-byte item
        /// still fits.
        /// </summary>
        public const uint DATAFLASH_RECORD_POINTER_MAX_VALUE = DATAFLASH_ADDRESS_LEN - DATAFLASH_MIN_ADRESS_ITEM_SIZE;
        #endregion
        /// <summary>
        /// Start of the last 0x1000 page: 0x200000 − 0x1000.
        /// </summary>
        public const uint DATAFLASH_LAST_PAGE_ADDRESS = 0x1ff000;

        #endregion

        #region Device error codes returned in error response of device
        public const Byte DEV_ERR_RESPONSE_CODE_REJECTED = 0x8A;
        public const Byte DEV_ERR_RESPONSE_CODE_DEVICE = 0x82;
        #endregion

        public static readonly Byte[] ADDRESS_RTC = new Byte[] { 0x84, 0x00, 0x00, 0x00 };
        /// <summary>
        /// These four addresses differ only in the last byte (0 to 3), which selects the info block
        /// to delete.
        /// </summary>
        public static readonly Byte[] ADDRESS_DEL_INFO_A = new Byte[] { 0x00, 0x00, 0x00, 0x00 };
        public static readonly Byte[] ADDRESS_DEL_INFO_B = new Byte[] { 0x00, 0x00, 0x00, 0x01 };
        public static readonly Byte[] ADDRESS_DEL_INFO_C = new Byte[] { 0x00, 0x00, 0x00, 0x02 };
        public static readonly Byte[] ADDRESS_DEL_INFO_D = new Byte[] { 0x00, 0x00, 0x00, 0x03 };

        public static readonly Byte[] DATAFLASH_SIMPLE_HEADER_MARK = new Byte[] { 0xE3, 0xFF };
        public static readonly Byte[] DATAFLASH_EXTENDED_HEADER_MARK = new Byte[] { 0xE2, 0xFF };
        public const int ULOGGER_CHANNELS_CNT = 8;
        #endregion
    }
}
