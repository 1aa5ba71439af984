using System;
using Melvitia.Types;

namespace Melvitia.MSXUtils
{
    /// <summary>
    /// The record info block of an MSX file, as MSXCodec.ParseRecordInformation reads it;
    /// IsValid is false when the block was missing or not 288 bytes.
    /// </summary>
    public class RecordInformation
    {
        public int FirmwareVersion { get; set; }

        public DateTime DownloadTime { get; set; }

        /// <summary>
        /// The 16 bytes of the writing program's version.
        /// </summary>
        public byte[] SoftwareVersion { get; private set; }

        public string Description { get; set; }

        public ProgramID ProgramID { get; set; }

        public bool IsValid { get; set; }

        public void SetSoftwareVersion(byte[] data)
        {
            SoftwareVersion = (byte[])data.Clone();
        }
    }
}
