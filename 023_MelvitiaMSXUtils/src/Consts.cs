namespace Melvitia.MSXUtils
{
    public static class Consts
    {
        /// <summary>
        /// Layout of the 288 byte record info block: firmware 0..3, download time 4..11, program
        /// version 12..27, description 28..283, program id at 284.
        /// </summary>
        public const int SIZE_RECORD_INFO_BLOCK = 288;
        public const int SIZE_RECORD_INFO_BLOCK_FIRMWARE = 4;
        public const int SIZE_RECORD_INFO_BLOCK_DOWNLOAD_TIME = 8;
        public const int SIZE_RECORD_INFO_BLOCK_PROGRAM_ID = 1;
        public const int SIZE_RECORD_INFO_BLOCK_PROGRAM_VERSION = 16;
        public const int SIZE_RECORD_INFO_BLOCK_DESCRIPTION = 256;

        public const int POSITION_RECORD_INFO_BLOCK_FIRMWARE = 0;
        public const int POSITION_RECORD_INFO_BLOCK_DOWNLOAD_TIME = 4;
        /// <summary>
        /// The program id sits after the description, 284 = 28 + 256, not in declaration order.
        /// </summary>
        public const int POSITION_RECORD_INFO_BLOCK_PROGRAM_ID = 284;
        public const int POSITION_RECORD_INFO_BLOCK_PROGRAM_VERSION = 12;
        public const int POSITION_RECORD_INFO_BLOCK_DESCRIPTION = 28;
    }

    /// <summary>
    /// Member order sets the integer values, unknown = 0, so inserting a member shifts every later
    /// value.
    /// </summary>
    public enum DeviceFileTypeEnum
    {
        unknown,
        extendedMSX,
        multilogger,
        rslogger,
        ulogger,
        commeter,
        msunit,
        tprint
    }

    /// <summary>
    /// Implicit values follow member order; Converters maps each member, so a new one needs a case
    /// there.
    /// </summary>
    public enum MSXDevType
    {
        Unknown,
        Common,
        Multilogger,
        RSLogger,
        Commeter,
        MS,
        ULogger,
        SgxSensor
    }

    public enum MSXErrorCodes
    {
        NoError,

        UnsupportedDevice,
        IncompleteHeader,
        IncompleteData,
        InvalidIdentifier,
        UnsupportedBlock,
        DeviceMSBlock,
        NegativeDataSize,
        ExceededDataSize,
        UnexpectedCountLines,
        TooSmallOutputBuffer,
        ExceededOutputBufferLength,
        MultipleDeviceTypes,
        UnexpectedDevice
    }
}
