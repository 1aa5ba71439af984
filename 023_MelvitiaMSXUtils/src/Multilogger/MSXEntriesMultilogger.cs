/*
 * Gives the Multilogger the MSX entries shape by telling the base class which block types hold
 * configuration, record data and device info, and by reading the firmware from the record info
 * bytes. A new file is built through the six-argument constructor, which fills the three device
 * blocks with the Multilogger block versions. The two-argument constructor sets no block itself.
 */
using Melvitia.MSXUtils.Constants;
using Melvitia.Types;

namespace Melvitia.MSXUtils.Multilogger
{
    /// <summary>
    /// Entries container for Multilogger files (extended MSX), holding configuration, record data
    /// and device info blocks; the firmware comes from the record info block.
    /// </summary>
    public class MSXEntriesMultilogger : MSXEntries
    {
        public override MSXDevType DevType => MSXDevType.Multilogger;

        protected override BlockTypesEnum DevConfBlockTypeConst => BlockTypesEnum.MULTILOGGER_CONFIGURATION;

        protected override BlockTypesEnum DevDataBlockTypeConst => BlockTypesEnum.MULTILOGGER_RECORD_DATA;

        protected override BlockTypesEnum DevInfoBlockTypeConst => BlockTypesEnum.MULTILOGGER_DEVICE_INFO;

        /// <summary>
        /// Null when there is no record info block or its data is null; otherwise each read builds
        /// a new FirmwareMelvitiaType from those bytes.
        /// </summary>
        public override FirmwareMelvitiaType Firmware => RecInfoBlock?.Data == null ? null : new FirmwareMelvitiaType(RecInfoBlock.Data);

        internal MSXEntriesMultilogger(string fileName, byte[] rawPcInfo) : base(fileName, rawPcInfo)
        {}

        /// <summary>
        /// rawRecInfo goes to the base constructor, and the three device blocks are set after it,
        /// each paired with its Multilogger block version.
        /// </summary>
        internal MSXEntriesMultilogger(string filename, byte[] rawPcInfo, byte[] rawConf, byte[] rawDevInfo,
            byte[] rawData, byte[] rawRecInfo) : base(filename, rawPcInfo, rawRecInfo)
        {
            DevConfBlock = new MSXBlock(BlockVersionsMultiLoggerConsts.CONFIGURATION, rawConf);
            DevDataBlock = new MSXBlock(BlockVersionsMultiLoggerConsts.RECORD_DATA, rawData);
            DevInfoBlock = new MSXBlock(BlockVersionsMultiLoggerConsts.DEVICE_INFO, rawDevInfo);
        }

        /// <summary>
        /// Registers each of the three block types with its version and null data, so a block
        /// carries only its version until data is assigned.
        /// </summary>
        protected override void InitializeBlocks()
        {
            blocks.Add(BlockTypesEnum.MULTILOGGER_CONFIGURATION, new MSXBlock(BlockVersionsMultiLoggerConsts.CONFIGURATION, null));
            blocks.Add(BlockTypesEnum.MULTILOGGER_RECORD_DATA, new MSXBlock(BlockVersionsMultiLoggerConsts.RECORD_DATA, null));
            blocks.Add(BlockTypesEnum.MULTILOGGER_DEVICE_INFO, new MSXBlock(BlockVersionsMultiLoggerConsts.DEVICE_INFO, null));
        }
    }
}
