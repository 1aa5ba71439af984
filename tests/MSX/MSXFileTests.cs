/*
 * Writes MSX container files as the download services do, decodes them with MSXCodec, and checks
 * the blocks and record information. It also round-trips the older multilogger-specific file
 * format and feeds the codec broken buffers to check each error code. Bytes makes recognisable
 * payloads and StartsWith compares their leading bytes. Files live in a fresh temporary folder
 * that finally removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Melvitia.MSXUtils;
using Melvitia.MSXUtils.Constants;
using Melvitia.Types;
using Xunit;

namespace Melvitia.Tests.MSX
{
    public class MSXFileTests
    {
        private static byte[] Bytes(int length, byte seed)
        {
            // The byte cast keeps the low eight bits, so values wrap: seed 250 gives 250 to 255,
            // then 0, 1 and on.
            return Enumerable.Range(0, length).Select(i => (byte)(seed + i)).ToArray();
        }

        private static bool StartsWith(byte[] data, byte[] prefix)
        {
            // Only the leading bytes are compared, so a decoded block longer than what was written
            // still matches; a null block gives false instead of throwing.
            return data != null && data.Length >= prefix.Length && data.Take(prefix.Length).SequenceEqual(prefix);
        }

        [Fact]
        public void DownloadedRecordIsWrittenAndParsedBack()
        {
            var time = new DateTime(2021, 3, 5, 7, 8, 9);
            byte[] pcInfo = Encoding.Default.GetBytes("PC info");
            byte[] conf = Bytes(100, 1), devInfo = Bytes(MultiloggerConsts.DEVICE_INFO_BLOCK_LEN, 2), data = Bytes(40, 3);

            string root = Path.Combine(Path.GetTempPath(), "msx-" + Guid.NewGuid().ToString("N"));
            // as the DataLink and Autodownloader services make the file of a downloaded data memory
            MSXEntries entries = MsxMultiloggerHelper.DataMemoryToMsxEntries(data, conf, new byte[] { 1, 2, 3, 4 }, devInfo, root, 42, time, pcInfo, ProgramID.Autodownloader, "note");
            // The name is the serial number zero-padded to eight digits, then the download time as
            // yyyyMMdd_HHmmss; serial 42 becomes 00000042.
            Assert.Equal(Path.Combine(root, "00000042_20210305_070809.msx"), entries.FileName);
            byte[] msx;
            try
            {
                MSXStorage.SaveToFileResultByException(entries);
                // The bytes are read before finally deletes the folder, so the decoding below
                // works only on memory.
                msx = File.ReadAllBytes(entries.FileName);
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }

            // Decode reports the device type found and returns every block keyed by its type.
            Assert.Equal(MSXErrorCodes.NoError, MSXCodec.Decode(msx, 0, msx.Length, out MSXDevType devType, out Dictionary<BlockTypesEnum, MSXBlock> blocks));
            Assert.Equal(MSXDevType.Multilogger, devType);
            Assert.True(StartsWith(blocks[BlockTypesEnum.COMMON_PC_INFO].Data, pcInfo));
            Assert.True(StartsWith(blocks[BlockTypesEnum.MULTILOGGER_CONFIGURATION].Data, conf));
            Assert.True(StartsWith(blocks[BlockTypesEnum.MULTILOGGER_RECORD_DATA].Data, data));
            Assert.True(StartsWith(blocks[BlockTypesEnum.MULTILOGGER_DEVICE_INFO].Data, devInfo));

            RecordInformation info = MSXCodec.ParseRecordInformation(blocks[BlockTypesEnum.COMMON_RECORD_INFO].Data);
            Assert.True(info.IsValid);
            Assert.Equal("note", info.Description);
            Assert.Equal(ProgramID.Autodownloader, info.ProgramID);
            Assert.Equal(time, info.DownloadTime);
            // The four firmware bytes come back as one Int32, read with BitConverter in the
            // machine's byte order.
            Assert.Equal(BitConverter.ToInt32(new byte[] { 1, 2, 3, 4 }, 0), info.FirmwareVersion);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, entries.Firmware.Data);
        }

        [Fact]
        public void LegacyMultiloggerFileIsSavedAndLoaded()
        {
            string dir = Path.Combine(Path.GetTempPath(), "msx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The legacy entries take a folder, serial number and time and build their own
                // file name; each block carries its own version number, and the data block's
                // version 3 must survive save and load.
                var entries = new MSXEntriesMultilogger(dir, 42, new DateTime(2021, 3, 5, 7, 8, 9));
                entries.PCInfoBlock = new MSXBlockMultilogger(1, Bytes(20, 1));
                entries.DevConfBlock = new MSXBlockMultilogger(2, Bytes(64, 2));
                entries.DevDataBlock = new MSXBlockMultilogger(3, Bytes(33, 3));
                entries.DevInfoBlock = new MSXBlockMultilogger(4, Bytes(16, 4));
                Assert.Equal(MSXErrorCodes.NoError, MSXStorageMultilogger.SaveToFile(entries));

                Assert.Equal(MSXErrorCodes.NoError, MSXStorageMultilogger.LoadFromFile(entries.FileName, out MSXEntriesMultilogger loaded));
                Assert.Equal(entries.PCInfoBlock.Data, loaded.PCInfoBlock.Data);
                Assert.Equal(entries.DevConfBlock.Data, loaded.DevConfBlock.Data);
                Assert.Equal(entries.DevDataBlock.Data, loaded.DevDataBlock.Data);
                Assert.Equal(entries.DevInfoBlock.Data, loaded.DevInfoBlock.Data);
                Assert.Equal((ushort)3, loaded.DevDataBlock.Version);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DamagedFilesAreRejected()
        {
            MSXEntries entries = MSXEntriesFactory.CreateNewMSXEntries(DevType.RSLogger, "x.msx", new byte[16], new byte[512], new byte[32], new byte[20]);
            Assert.Equal(MSXErrorCodes.NoError, entries.ToByteArray(out byte[] msx));

            byte[] badId = (byte[])msx.Clone();
            // Changing byte 1 breaks the file identifier; the next check cuts the last 16 bytes to
            // leave the data incomplete.
            badId[1] = 0x00;
            Assert.Equal(MSXErrorCodes.InvalidIdentifier, MSXCodec.Decode(badId, 0, badId.Length, out _, out _));
            Assert.Equal(MSXErrorCodes.IncompleteData, MSXCodec.Decode(msx, 0, msx.Length - 16, out _, out _));

            var twoDevices = new Dictionary<BlockTypesEnum, MSXBlock>
            {
                { BlockTypesEnum.RSLOGGER_CONFIGURATION, new MSXBlock(1, new byte[16]) },
                { BlockTypesEnum.ULOGGER_CONFIGURATION, new MSXBlock(1, new byte[16]) }
            };
            byte[] mixed = new byte[64];
            // Encode accepts blocks of two device families without complaint; only Decode reports
            // MultipleDeviceTypes.
            Assert.Equal(MSXErrorCodes.NoError, MSXCodec.Encode(twoDevices, ref mixed));
            Assert.Equal(MSXErrorCodes.MultipleDeviceTypes, MSXCodec.Decode(mixed, 0, mixed.Length, out _, out _));

            // A block too large for the buffer stays an error even when a later block fits.
            var tooLargeFirst = new Dictionary<BlockTypesEnum, MSXBlock>
            {
                { BlockTypesEnum.RSLOGGER_CONFIGURATION, new MSXBlock(1, new byte[64]) },
                { BlockTypesEnum.RSLOGGER_DEVICE_INFO, new MSXBlock(1, new byte[16]) }
            };
            byte[] small = new byte[32];
            Assert.Equal(MSXErrorCodes.ExceededOutputBufferLength, MSXCodec.Encode(tooLargeFirst, ref small));

            // An unknown device type gives NotSupportedException, and a multilogger with null
            // blocks gives ArgumentNullException.
            Assert.Throws<NotSupportedException>(() => MSXEntriesFactory.CreateNewMSXEntries(DevType.Unknown, "x.msx", new byte[0], null, null));
            Assert.Throws<ArgumentNullException>(() => MSXEntriesFactory.CreateNewMSXEntries(DevType.Multilogger, "x.msx", null, null, null));
        }
    }
}
