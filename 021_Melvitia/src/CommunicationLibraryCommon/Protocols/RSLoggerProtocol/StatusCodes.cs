namespace Melvitia.CommunicationLibraryCommon.Protocols.RSLoggerProtocol
{
    /// <summary>
    /// Status byte of RSLogger response
    /// </summary>
    public enum StatusCodes : byte
    {
        OK = Consts.STATUS_SUCCESSFUL,

        DataMemEmpty = Consts.STATUS_ERASING_EEPROM
    }

    /// <summary>
    /// Command code of RSLogger request
    /// </summary>
    public enum CommandCodes : byte
    {
        EraseDataMem = Consts.CMD_CODE_ERASE_DATA_EEPROM
    }
}
