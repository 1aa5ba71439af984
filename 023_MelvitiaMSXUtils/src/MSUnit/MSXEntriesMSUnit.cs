using Melvitia.MSXUtils.Constants;
using System;

namespace Melvitia.MSXUtils.MSUnit
{
    /// <summary>
    /// Entries container for the MS device kind; everything beyond the PC info block throws
    /// NotSupportedException, so only the two-argument constructor yields a usable instance.
    /// </summary>
    public class MSXEntriesMSUnit : MSXEntries
    {
        public override MSXDevType DevType => MSXDevType.MS;
        protected override BlockTypesEnum DevConfBlockTypeConst => throw new NotSupportedException();
        protected override BlockTypesEnum DevDataBlockTypeConst => throw new NotSupportedException();
        protected override BlockTypesEnum DevInfoBlockTypeConst => throw new NotSupportedException();

        public override Types.FirmwareMelvitiaType Firmware => throw new NotSupportedException();

        internal MSXEntriesMSUnit(string fileName, byte[] rawPcInfo) : base(fileName, rawPcInfo)
        {
        }

        /// <summary>
        /// Always throws after the base constructor has run, so this overload never returns an
        /// object.
        /// </summary>
        internal MSXEntriesMSUnit(string filename, byte[] rawPcInfo, byte[] rawConf, byte[] rawDevInfo,
            byte[] rawData, byte[] rawRecInfo) : base(filename, rawPcInfo, rawRecInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws, so any base class path that calls this for an MS file fails here.
        /// </summary>
        protected override void InitializeBlocks()
        {
            throw new NotSupportedException();
        }
    }
}
