/*
 * Maps the RS logger onto MSX entries by naming its configuration, record data and device info
 * block types for the base class and by taking the firmware from the record info bytes. The
 * six-argument constructor builds a complete file from raw buffers, while the two-argument one
 * sets no block itself.
 */
using Melvitia.MSXUtils.Constants;
using Melvitia.Types;

namespace Melvitia.MSXUtils.RSLogger
{
    /// <summary>
    /// Entries container for RS logger files, holding configuration, record data
    /// and device info blocks; the firmware comes from the record info block.
    /// </summary>
    public class MSXEntriesRSLogger : MSXEntries
    {
        public override MSXDevType DevType => MSXDevType.RSLogger;

        protected override BlockTypesEnum DevConfBlockTypeConst => BlockTypesEnum.RSLOGGER_CONFIGURATION;

        protected override BlockTypesEnum DevDataBlockTypeConst => BlockTypesEnum.RSLOGGER_RECORD_DATA;

        protected override BlockTypesEnum DevInfoBlockTypeConst => BlockTypesEnum.RSLOGGER_DEVICE_INFO;

        /// <summary>
        /// Null when the record info block or its data is missing; otherwise each read builds a
        /// fresh FirmwareMelvitiaType from those bytes.
        /// </summary>
        public override FirmwareMelvitiaType Firmware => RecInfoBlock?.Data == null ? null : new FirmwareMelvitiaType(RecInfoBlock.Data);

        internal MSXEntriesRSLogger(string fileName, byte[] rawPcInfo) : base(fileName, rawPcInfo)
        {}

        /// <summary>
        /// After the base constructor has taken rawRecInfo, each device buffer is wrapped with its
        /// RS logger block version.
        /// </summary>
        internal MSXEntriesRSLogger(string filename, byte[] rawPcInfo, byte[] rawConf, byte[] rawDevInfo,
            byte[] rawData, byte[] rawRecInfo) : base(filename, rawPcInfo, rawRecInfo)
        {
            DevConfBlock = new MSXBlock(BlockVersionsRSLoggerConsts.CONFIGURATION, rawConf);
            DevDataBlock = new MSXBlock(BlockVersionsRSLoggerConsts.RECORD_DATA, rawData);
            DevInfoBlock = new MSXBlock(BlockVersionsRSLoggerConsts.DEVICE_INFO, rawDevInfo);
        }

        /// <summary>
        /// Registers the three RS logger block types with their versions and null data.
        /// </summary>
        protected override void InitializeBlocks()
        {
            blocks.Add(BlockTypesEnum.RSLOGGER_CONFIGURATION, new MSXBlock(BlockVersionsRSLoggerConsts.CONFIGURATION, null));
            blocks.Add(BlockTypesEnum.RSLOGGER_RECORD_DATA, new MSXBlock(BlockVersionsRSLoggerConsts.RECORD_DATA, null));
            blocks.Add(BlockTypesEnum.RSLOGGER_DEVICE_INFO, new MSXBlock(BlockVersionsRSLoggerConsts.DEVICE_INFO, null));
        }
    }
}
