/*
 * Maps the SgxSensor onto MSX entries with configuration, record data and device info block types,
 * and takes the firmware from the record info bytes. Its full constructor takes no record data
 * buffer, so it fills only the configuration and device info blocks.
 */
using Melvitia.MSXUtils.Constants;
using Melvitia.Types;

namespace Melvitia.MSXUtils.SgxSensor
{
    /// <summary>
    /// Entries container for SgxSensor files: configuration and device info; the record data
    /// block stays empty when a file is made. The firmware comes from the record info block.
    /// </summary>
    public class MSXEntriesSgxSensor : MSXEntries
    {
        public override MSXDevType DevType => MSXDevType.SgxSensor;

        protected override BlockTypesEnum DevConfBlockTypeConst => BlockTypesEnum.SGXSENSOR_CONFIGURATION;

        protected override BlockTypesEnum DevDataBlockTypeConst => BlockTypesEnum.SGXSENSOR_RECORD_DATA;

        protected override BlockTypesEnum DevInfoBlockTypeConst => BlockTypesEnum.SGXSENSOR_DEVICE_INFO;

        /// <summary>
        /// Null when the record info block or its data is missing; otherwise each read builds a new
        /// FirmwareMelvitiaType.
        /// </summary>
        public override FirmwareMelvitiaType Firmware => RecInfoBlock?.Data == null ? null : new FirmwareMelvitiaType(RecInfoBlock.Data);

        internal MSXEntriesSgxSensor(string fileName, byte[] rawPcInfo) : base(fileName, rawPcInfo)
        {}

        /// <summary>
        /// DevDataBlock is not assigned here, because this constructor has no record data argument.
        /// </summary>
        internal MSXEntriesSgxSensor(string filename, byte[] rawPcInfo, byte[] rawConf, byte[] rawDevInfo,
            byte[] rawRecInfo) : base(filename, rawPcInfo, rawRecInfo)
        {
            DevConfBlock = new MSXBlock(BlockVersionsSgxSensorConsts.CONFIGURATION, rawConf);
            DevInfoBlock = new MSXBlock(BlockVersionsSgxSensorConsts.DEVICE_INFO, rawDevInfo);
        }

        /// <summary>
        /// The record data type is registered with null data like the others, so the SgxSensor
        /// still has an entry for it.
        /// </summary>
        protected override void InitializeBlocks()
        {
            blocks.Add(BlockTypesEnum.SGXSENSOR_CONFIGURATION, new MSXBlock(BlockVersionsSgxSensorConsts.CONFIGURATION, null));
            blocks.Add(BlockTypesEnum.SGXSENSOR_RECORD_DATA, new MSXBlock(BlockVersionsSgxSensorConsts.RECORD_DATA, null));
            blocks.Add(BlockTypesEnum.SGXSENSOR_DEVICE_INFO, new MSXBlock(BlockVersionsSgxSensorConsts.DEVICE_INFO, null));
        }
    }
}
