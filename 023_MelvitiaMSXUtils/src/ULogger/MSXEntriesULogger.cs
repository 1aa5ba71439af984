/*
 * Maps the ULogger onto MSX entries. Besides the configuration, record data and device info blocks
 * named for the base class, it keeps RAM print, device service, JSON buffer and operating area
 * blocks in blocks. The full constructor fills the three device blocks, the RAM print and the
 * operating log from raw buffers, and takes the firmware from the record info bytes. The service
 * and JSON buffer types appear only in InitializeBlocks, with null data.
 */
using Melvitia.MSXUtils.Constants;
using Melvitia.Types;

namespace Melvitia.MSXUtils.ULogger
{
    /// <summary>
    /// Entries container for ULogger files: configuration, record data, device info, the device's
    /// RAM print and its operating log, plus the service and JSON buffer blocks a read file may
    /// hold. The firmware comes from the record info block.
    /// </summary>
    public class MSXEntriesULogger : MSXEntries
    {
        public override MSXDevType DevType => MSXDevType.ULogger;

        protected override BlockTypesEnum DevConfBlockTypeConst => BlockTypesEnum.ULOGGER_CONFIGURATION;

        protected override BlockTypesEnum DevDataBlockTypeConst => BlockTypesEnum.ULOGGER_RECORD_DATA;

        protected override BlockTypesEnum DevInfoBlockTypeConst => BlockTypesEnum.ULOGGER_DEVICE_INFO;

        /// <summary>
        /// Null when the record info block or its data is missing; otherwise each read builds a new
        /// FirmwareMelvitiaType from those bytes.
        /// </summary>
        public override FirmwareMelvitiaType Firmware => RecInfoBlock?.Data == null ? null : new FirmwareMelvitiaType(RecInfoBlock.Data);

        internal MSXEntriesULogger(string fileName, byte[] rawPcInfo) : base(fileName, rawPcInfo)
        {}

        /// <summary>
        /// rawRecInfo goes to the base constructor. The RAM print and operating log have no
        /// dedicated property, so they are stored in blocks by key.
        /// </summary>
        internal MSXEntriesULogger(string filename, byte[] rawPcInfo, byte[] rawConf, byte[] rawDevInfo,
            byte[] rawData, byte[] rawRecInfo, byte[] rawDevRam, byte[] operatingLogData) : base(filename, rawPcInfo, rawRecInfo)
        {
            DevConfBlock = new MSXBlock(BlockVersionsULoggerConsts.CONFIGURATION, rawConf);
            DevDataBlock = new MSXBlock(BlockVersionsULoggerConsts.RECORD_DATA, rawData);
            DevInfoBlock = new MSXBlock(BlockVersionsULoggerConsts.DEVICE_INFO, rawDevInfo);
            // The entry is assigned by key, not added, and takes its version from
            // BlockVersionsULoggerConsts like the other blocks.
            blocks[BlockTypesEnum.ULOGGER_RAM_PRINT] = new MSXBlock(BlockVersionsULoggerConsts.RAM_PRINT, rawDevRam);
            blocks[BlockTypesEnum.ULOGGER_OPERATING_AREA] = new MSXBlock(BlockVersionsULoggerConsts.OPERATING_AREA, operatingLogData);
        }

        /// <summary>
        /// Registers all seven ULogger block types with their versions and null data, including the
        /// service and JSON buffer types that no constructor here fills.
        /// </summary>
        protected override void InitializeBlocks()
        {
            blocks.Add(BlockTypesEnum.ULOGGER_CONFIGURATION, new MSXBlock(BlockVersionsULoggerConsts.CONFIGURATION, null));
            blocks.Add(BlockTypesEnum.ULOGGER_RECORD_DATA, new MSXBlock(BlockVersionsULoggerConsts.RECORD_DATA, null));
            blocks.Add(BlockTypesEnum.ULOGGER_DEVICE_INFO, new MSXBlock(BlockVersionsULoggerConsts.DEVICE_INFO, null));
            blocks.Add(BlockTypesEnum.ULOGGER_RAM_PRINT, new MSXBlock(BlockVersionsULoggerConsts.RAM_PRINT, null));
            blocks.Add(BlockTypesEnum.ULOGGER_DEV_SERVICE, new MSXBlock(BlockVersionsULoggerConsts.DEV_SERVICE, null));
            blocks.Add(BlockTypesEnum.ULOGGER_JSON_BUFFER, new MSXBlock(BlockVersionsULoggerConsts.JSON_BUFFER, null));
            blocks.Add(BlockTypesEnum.ULOGGER_OPERATING_AREA, new MSXBlock(BlockVersionsULoggerConsts.OPERATING_AREA, null));
        }
    }
}
