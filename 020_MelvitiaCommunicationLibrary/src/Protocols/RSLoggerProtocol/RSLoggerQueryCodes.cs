/*
 * Named codes of an RS-logger request. A simple data request reads one EEPROM block (256-byte mode);
 * block 0 starts with the device number in BCD.
 */
using Melvitia.CommunicationLibraryCommon.Protocols.RSLoggerProtocol;

namespace Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol
{
    public enum RSLoggerQueryCodeEnum : byte
    {
        RequestDataSimple = Consts.CMD_CODE_READ_EEPROM
    }

    public enum RSLoggerDataCodeEnum : byte
    {
        DeviceBcdNumber = 0x00
    }
}
