/*
 * Stand-in device (stubs/, not shipped): the memory image of a Multilogger and the one place where the
 * stand-in keeps what it assumes of the device's byte layout.
 * The addresses and data-flash sizes come from 021's Multilogger protocol Consts, the one place the
 * library, the builder (002) and the codec (036) share. What else the project's own code shows:
 *  - configuration EEPROM 64 KiB = 256 pages of 256 bytes, addressed as {0x81, 0x00, page, offset}
 *    (001 WriteConfigurationOpThread), the configuration number NConf (BCD 01..99) at byte 255
 *    (036 CodecMultilogger: rawConfig[255], global part from 256, channels from 512); its page map is
 *    021 EepromSectionPagesHelper, its bytes 002 MultiloggerEepromLayout (an image to load: 002 Encode);
 *  - RTC: 16 bytes read in the order of 021 ReadRtcDataPosConsts, 7 bytes written in the order of
 *    WriteRtcDataPosConsts, all BCD;
 *  - data flash pages read by cmd 0x13 with data {0x10} and the page address as sub-address; page id
 *    little-endian in bytes 0..1, page mark in bytes 2..3 (001 ReadDataMemoryOpThread);
 *  - the record-pointer reply [AState(2), pointer(3, big-endian), page id(2, big-endian)] (001), read
 *    with data {0x00};
 *  - the first 32 bytes of the info block (036 CodecMultilogger.Decode: Firmware, FirmwareX, SCom,
 *    NConf, SetupAct, Slf300mV, SlfBat, IntTem, AState, RamOccP, DeviceTime, Alarm1, Alarm2, MValueTS,
 *    Aux0, Aux1), the setup-act bits (021 SetupActHelper), state words low byte first (021
 *    AStateHelper), reply lengths: ping 56, measured data 0xD5, device states 0x1A (001).
 * Assumed here, nothing in the repository shows them (the builder 002 and codec 036 must agree):
 *  - the ping reply is those 32 info bytes, then the serial number in BCD (4 bytes, most significant
 *    digits first, as 009 Numerics.IntToBcd) at 32, then the device description (ASCII, NUL-padded)
 *    at 36..55;
 *  - device states: AState(2), Alarm1(2), Alarm2(2), SetupAct(1), then the rest of DevStates;
 *    measured data: the MeasuredData bytes as they are set;
 *  - the OK reply's two data bytes are the AState word; the PIN of "deactivate alarms" is its data
 *    bytes big-endian; DeviceTime is 009's device time (seconds since 2000, as 036 reads it);
 *  - set setup act (0x1C, data[0]): 0 start PC setup, 1 cancel it, 2 confirm it (NConf + 1 when pages
 *    were written), 9 start record read, 10 cancel it; a keyboard setup rejects them.
 */
using System;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using AStateHelper = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.AStateHelper;
using EvdaVan.ConvertUtils;

namespace DeviceStandIn
{
    public class MultiloggerImage
    {
        public const int EEPROM_LENGTH = EepromSectionPagesHelper.EEPROM_LENGTH;
        public const int NCONF_POS = EepromSectionPagesHelper.NCONF_ADDRESS;
        public const int DATAFLASH_PAGE_LENGTH = Consts.DATAFLASH_PAGE_LENGTH;
        public const int DATAFLASH_PAGES_COUNT = Consts.DATAFLASH_PAGES_COUNT;
        public const byte AREA_EEPROM = 0x81;
        public const byte READ_FLASH_PAGE = 0x10;
        public const int PING_LENGTH = 56;
        public const int MEASURED_DATA_LENGTH = 0xD5;
        public const int DEV_STATES_LENGTH = 0x1A;
        public const int RTC_READ_LENGTH = 16;

        // setup-act bits (021 SetupActHelper)
        public const byte SETUP_KEYBOARD = 0x01, SETUP_PC = 0x02, SETUP_WEB = 0x04, SETUP_RECORD_READ = 0x08;

        public readonly byte[] Eeprom = new byte[EEPROM_LENGTH];
        public readonly byte[] DataFlash = new byte[DATAFLASH_PAGE_LENGTH * DATAFLASH_PAGES_COUNT];
        public readonly byte[] MeasuredData = new byte[MEASURED_DATA_LENGTH];
        public readonly byte[] DevStates = new byte[DEV_STATES_LENGTH];
        public byte[] Firmware = { 0x02, 0x10 };
        public byte[] FirmwareX = { 0x02, 0x10, 0x00, 0x00 };
        public int SerialNumber = 12345678;
        public string Description = "Stand-in";
        public ushort AState;
        public ushort Alarm1, Alarm2;
        public byte SetupAct;
        public uint RecordPointer;
        public ushort RecordPageId;
        public uint DeactivationPin = 1234;
        /// <summary>When each channel's counters and min/max values were last cleared (device time).</summary>
        public readonly DateTime[] MinMaxClearTimes = new DateTime[16];
        /// <summary>Offset of the device clock from this machine's clock.</summary>
        public TimeSpan RtcOffset = TimeSpan.Zero;
        /// <summary>Pages written since the PC setup started; confirm raises NConf when set.</summary>
        public bool ConfWrittenInSetup;

        public MultiloggerImage()
        {
            Eeprom[NCONF_POS] = 0x01;
            EraseDataFlash();
        }

        public byte NConf { get { return Eeprom[NCONF_POS]; } }

        public DateTime Now { get { return DateTime.Now + RtcOffset; } }

        public void EraseDataFlash()
        {
            for (int i = 0; i < DataFlash.Length; i++)
            {
                DataFlash[i] = 0xFF;
            }
            RecordPointer = 0;
            RecordPageId = 0;
        }

        /// <summary>Appends bytes to the record, starting a page with its id and mark where needed.</summary>
        public void AppendRecord(byte[] bytes, byte[] pageMark)
        {
            foreach (byte b in bytes)
            {
                if (RecordPointer % DATAFLASH_PAGE_LENGTH == 0)
                {
                    DataFlash[RecordPointer] = (byte)RecordPageId;
                    DataFlash[RecordPointer + 1] = (byte)(RecordPageId >> 8);
                    DataFlash[RecordPointer + 2] = pageMark[0];
                    DataFlash[RecordPointer + 3] = pageMark[1];
                    RecordPointer += 4;
                }
                DataFlash[RecordPointer] = b;
                RecordPointer = (RecordPointer + 1) % (uint)DataFlash.Length;
                if (RecordPointer % DATAFLASH_PAGE_LENGTH == 0)
                {
                    RecordPageId++;
                }
            }
        }

        public static byte ToBcd(int value) { return Numerics.IntToBcd(value % 100); }

        public static int FromBcd(byte value) { return (value >> 4) * 10 + (value & 0x0F); }

        public static byte[] SnToBcd(int sn)
        {
            var bcd = new byte[4];
            Numerics.IntToBcd(sn % 100000000, bcd, 0, 4);
            return bcd;
        }

        public static int BcdToSn(byte[] bcd, int offset) { return Numerics.BcdSnToInt(bcd, offset); }

        /// <summary>State words go low byte first (021 AStateHelper, 036 BitConverter).</summary>
        public byte[] StateWord(ushort value) { return AStateHelper.AStateToByteArray(value); }

        public byte[] PingData()
        {
            var d = new byte[PING_LENGTH];
            Array.Copy(Firmware, 0, d, 0, 2);
            Array.Copy(FirmwareX, 0, d, 2, 4);
            d[7] = NConf;
            d[8] = SetupAct;
            Array.Copy(StateWord(AState), 0, d, 15, 2);
            d[17] = (byte)(RecordPointer * 100L / DataFlash.Length);
            DateTime t = Now;
            Array.Copy(EvdaVan.ConvertUtils.DateTimeUtils.DateTimeToBytes(t), 0, d, 18, 4);
            Array.Copy(StateWord(Alarm1), 0, d, 22, 2);
            Array.Copy(StateWord(Alarm2), 0, d, 24, 2);
            Array.Copy(SnToBcd(SerialNumber), 0, d, 32, 4);
            byte[] descr = System.Text.Encoding.ASCII.GetBytes(Description);
            Array.Copy(descr, 0, d, 36, Math.Min(descr.Length, PING_LENGTH - 36));
            return d;
        }

        /// <summary>The ping's 32 info bytes, then 16 display values of 24 bytes (zero here).</summary>
        public byte[] DeviceInfoData()
        {
            var d = new byte[Consts.DEVICE_INFO_READ_LENGTH];
            Array.Copy(PingData(), d, 32);
            return d;
        }

        public byte[] DevStatesData()
        {
            var d = (byte[])DevStates.Clone();
            Array.Copy(StateWord(AState), 0, d, 0, 2);
            Array.Copy(StateWord(Alarm1), 0, d, 2, 2);
            Array.Copy(StateWord(Alarm2), 0, d, 4, 2);
            d[6] = SetupAct;
            return d;
        }

        public byte[] RtcData()
        {
            DateTime t = Now;
            var d = new byte[RTC_READ_LENGTH];
            d[2] = ToBcd(t.Second);
            d[3] = ToBcd(t.Minute);
            d[4] = ToBcd(t.Hour);
            d[5] = ToBcd(t.Day);
            d[6] = (byte)t.DayOfWeek;
            d[7] = ToBcd(t.Month);
            d[8] = ToBcd(t.Year % 100);
            return d;
        }

        public void WriteRtc(byte[] d)
        {
            var t = new DateTime(2000 + FromBcd(d[6]), FromBcd((byte)(d[5] & 0x1F)), FromBcd((byte)(d[3] & 0x3F)),
                FromBcd((byte)(d[2] & 0x3F)), FromBcd((byte)(d[1] & 0x7F)), FromBcd((byte)(d[0] & 0x7F)));
            RtcOffset = t - DateTime.Now;
        }

        public byte[] RecordPointerData()
        {
            return new[] { (byte)AState, (byte)(AState >> 8), (byte)(RecordPointer >> 16), (byte)(RecordPointer >> 8),
                (byte)RecordPointer, (byte)(RecordPageId >> 8), (byte)RecordPageId };
        }
    }
}
