using System;

namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// Stored as a 16 bit value; each device family uses its own high byte and numbers its blocks
    /// from 0x01 in the low byte.
    /// </summary>
    public enum BlockTypesEnum : UInt16
    {
        /// <summary>
        /// The common PC info block is 0x0020, just below the Multilogger range starting at 0x0021.
        /// </summary>
        COMMON_PC_INFO = 0x0020,
        COMMON_RECORD_INFO = 0xFF01,
        /// <summary>
        /// 0xFFFF is the largest UInt16 and marks an unused block.
        /// </summary>
        COMMON_BLOCK_UNUSED = 0xFFFF,

        MULTILOGGER_CONFIGURATION = 0x0021,
        MULTILOGGER_RECORD_DATA = 0x0022,
        MULTILOGGER_DEVICE_INFO = 0x0023,
        
        RSLOGGER_CONFIGURATION = 0x0101,
        RSLOGGER_RECORD_DATA = 0x0102,
        RSLOGGER_DEVICE_INFO = 0x0103,
        
        COMMETER_CONFIGURATION = 0x0301,
        COMMETER_RECORD_DATA = 0x0302,
        COMMETER_DEVICE_INFO = 0x0303,

        SGXSENSOR_CONFIGURATION = 0x0401,
        SGXSENSOR_RECORD_DATA = 0x0402,
        SGXSENSOR_DEVICE_INFO = 0x0403,

        ULOGGER_CONFIGURATION = 0x0201,
        ULOGGER_RECORD_DATA = 0x0202,
        ULOGGER_DEVICE_INFO = 0x0203,
        ULOGGER_RAM_PRINT = 0x0204,
        ULOGGER_DEV_SERVICE = 0x0205,
        ULOGGER_JSON_BUFFER = 0x0206,
        ULOGGER_OPERATING_AREA = 0x0207
    }
}
