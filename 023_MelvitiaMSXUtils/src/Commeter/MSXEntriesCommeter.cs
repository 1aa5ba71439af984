using Melvitia.MSXUtils.Constants;
using Melvitia.Types;
using System;

namespace Melvitia.MSXUtils.Commeter
{
    /// <summary>
    /// Entries container for Commeter files, holding configuration, record data and device info
    /// blocks, all at version 1.
    /// </summary>
    public class MSXEntriesCommeter : MSXEntries
    {
        public override MSXDevType DevType => MSXDevType.Commeter;

        protected override BlockTypesEnum DevConfBlockTypeConst => BlockTypesEnum.COMMETER_CONFIGURATION;

        protected override BlockTypesEnum DevDataBlockTypeConst => BlockTypesEnum.COMMETER_RECORD_DATA;

        protected override BlockTypesEnum DevInfoBlockTypeConst => BlockTypesEnum.COMMETER_DEVICE_INFO;

        /// <summary>
        /// Commeter files carry no firmware value this class exposes, so reading it throws.
        /// </summary>
        public override FirmwareMelvitiaType Firmware { get => throw new NotSupportedException("Not supported for msxEntriesCommeter"); }

        internal MSXEntriesCommeter(string fileName, byte[] rawPcInfo) : base(fileName, rawPcInfo)
        {}

        /// <summary>
        /// The three device blocks are built from the raw arrays in a fixed pairing; swapping
        /// rawConf, rawDevInfo or rawData here mislabels the blocks without any error.
        /// </summary>
        internal MSXEntriesCommeter(string filename, byte[] rawPcInfo, byte[] rawConf, byte[] rawDevInfo,
            byte[] rawData, byte[] rawRecInfo) : base(filename, rawPcInfo, rawRecInfo)
        {
            DevConfBlock = new MSXBlock(BlockVersionsCommeterConsts.CONFIGURATION, rawConf);
            DevDataBlock = new MSXBlock(BlockVersionsCommeterConsts.RECORD_DATA, rawData);
            DevInfoBlock = new MSXBlock(BlockVersionsCommeterConsts.DEVICE_INFO, rawDevInfo);
        }

        /// <summary>
        /// Adds one empty block per Commeter block type; Dictionary.Add throws on a duplicate key,
        /// so this must run only once per instance.
        /// </summary>
        protected override void InitializeBlocks()
        {
            blocks.Add(BlockTypesEnum.COMMETER_CONFIGURATION, new MSXBlock(BlockVersionsCommeterConsts.CONFIGURATION, null));
            blocks.Add(BlockTypesEnum.COMMETER_RECORD_DATA, new MSXBlock(BlockVersionsCommeterConsts.RECORD_DATA, null));
            blocks.Add(BlockTypesEnum.COMMETER_DEVICE_INFO, new MSXBlock(BlockVersionsCommeterConsts.DEVICE_INFO, null));
        }
    }
}
