/*
 * The bytes of the Multilogger configuration memory image (64 KiB), field by field: the one place where
 * encoding and decoding read their positions. Which pages hold each section: EepromSectionPagesHelper (021).
 * Multi-byte numbers are little-endian like the device's floats and record words (036), floats IEEE 754
 * single, times seconds since 2000-01-01 (EvdaVan.ConvertUtils.DateTimeUtils), the serial number and NConf
 * BCD, texts NUL-padded in fixed fields, IPv4 addresses 4 bytes.
 *  page 0       serial number 0..3, model 4..11, kind 12..13, dealer 14, hardware bits 15, memory 16, NConf 255
 *  page 1       record/time settings 0..11, PIN protection and PINs 12..17, sensor 18..31,
 *               binary state texts 32..63 (4 x 8, at most 7 characters), inputs 64 (count) + 6 x 19   (pages 1..5 = a record's extended header)
 *  pages 2..5   channels 1..16, 64 bytes each: number, input, type, bits, decimals, description 8, unit 8,
 *               alarms 1 and 2 at 21 and 35 (bits, direction, limit, hysteresis, delay)
 *  page 6       device settings (signals, terminal, power, system alarms, restricted alarm time, calibration)
 *  page 7       users: security on 0, count 1, 8 x 30 (name 16, PIN 4, password 8, permission)
 *  pages 8..11  per channel recalculation and user calibration, 64 bytes each
 *  pages 12..15 LAN module: addresses and services 0..52, DataLink 64..180, SOAP 256..456
 *  pages 16..27 e-mail: settings 0..234, notices 256..383, sending on memory, system error and keep-alive
 *               384 + 3 x 51, recipients 544 (count) + 8 x 91, each channel's two alarms' sending
 *               1280 + 16 x 102 (a sending: flag, message texts, then the IDs of its recipients)
 *  page 28      device description
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using EvdaVan.ConvertUtils;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.StringUtils;
using Pages = Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol.EepromSectionPagesHelper;

namespace Melvitia.Configuration.Builder.Multilogger
{
    /// <summary>
    /// One value of an object at a fixed position of the image (relative to a block's start).
    /// </summary>
    public sealed class EepromField<T>
    {
        /// <summary>
        /// Position of the value relative to the block start given to Encode and Decode; ConfFields
        /// put absolute image addresses here, so their values land in the right place only with
        /// block 0.
        /// </summary>
        private readonly int offset;
        /// <summary>
        /// Writes the object's value into the image at the absolute index it receives; the maker
        /// methods below build it together with its matching read.
        /// </summary>
        private readonly Action<T, byte[], int> write;
        /// <summary>
        /// Reads the bytes at the absolute index and passes the converted value to the object's
        /// setter, so decoding changes the object handed in instead of creating one.
        /// </summary>
        private readonly Action<T, byte[], int> read;

        /// <summary>
        /// The maker methods pair each write with a read of the same width and byte order, so a
        /// value that fits its field decodes back to what was encoded.
        /// </summary>
        public EepromField(int offset, Action<T, byte[], int> write, Action<T, byte[], int> read)
        {
            this.offset = offset;
            this.write = write;
            this.read = read;
        }

        /// <summary>
        /// Adds the block start to the field's offset. Example: alarm 2 of channel 3 uses block
        /// ChannelAddress(PAGE_CHANNELS, 3) + ALARM_2_OFFSET, and that alarm's Limit field (offset
        /// 2) is then written at byte 37 of the channel's slot.
        /// </summary>
        public void Encode(T obj, byte[] data, int block) { write(obj, data, block + offset); }

        /// <summary>
        /// Mirror of Encode at the same address; the image is only read, and because each value
        /// goes through a setter, setters with side effects see the fields in the order they are
        /// decoded.
        /// </summary>
        public void Decode(T obj, byte[] data, int block) { read(obj, data, block + offset); }
    }

    /// <summary>
    /// The field tables are built once by static initializers and shared; an EepromField holds only
    /// readonly parts and keeps nothing between calls, so the same arrays serve every image.
    /// </summary>
    public static class MultiloggerEepromLayout
    {
        /// <summary>
        /// The byte at page 1 offset 64 holds the number of inputs used; entries follow from the
        /// next byte, 6 x 19 = 114 bytes, so the last one (i = 5) starts at offset 64 + 1 + 95 =
        /// 160 and ends at 178.
        /// </summary>
        public const int INPUTS_COUNT_ADDRESS = Pages.PAGE_GLOBAL * Pages.PAGE_LENGTH + 64;
        /// <summary>
        /// InputFields cover exactly these bytes: number 0, input 1, probe 2, description 3..18.
        /// </summary>
        public const int INPUT_LENGTH = 19;
        /// <summary>
        /// Upper bound for the input count; with 19-byte entries it keeps the entries at offsets up
        /// to 178.
        /// </summary>
        public const int INPUTS_MAX = 6;
        /// <summary>
        /// ChannelFields end with the unit at 13..20, so alarm 1 starts right after it; AlarmFields
        /// take 14 bytes (flags 0, direction 1, limit 2..5, hysteresis 6..9, delay 10..13), which
        /// places alarm 1 at 21..34.
        /// </summary>
        public const int ALARM_1_OFFSET = 21;
        /// <summary>
        /// Alarm 2 follows alarm 1 without a gap, at 35..48, inside the channel's 64-byte slot.
        /// </summary>
        public const int ALARM_2_OFFSET = 35;
        /// <summary>
        /// Byte 0 of page 7 carries the security flag, encoded with the NVParameters section as bit
        /// 0; byte 1 is the user count, and users start at byte 2.
        /// </summary>
        public const int USERS_ADDRESS = Pages.PAGE_USERS * Pages.PAGE_LENGTH;
        /// <summary>
        /// UserFields use bytes 0..28 of each entry: name 0..15, PIN 16..19, password 20..27,
        /// permission 28.
        /// </summary>
        public const int USER_LENGTH = 30;
        /// <summary>
        /// Eight entries of 30 bytes fill USERS_ADDRESS + 2 through USERS_ADDRESS + 241.
        /// </summary>
        public const int USERS_MAX = 8;
        /// <summary>
        /// Every e-mail address below is a plain byte offset counted from here, running on across
        /// the e-mail pages.
        /// </summary>
        public const int EMAIL_ADDRESS = Pages.PAGE_EMAIL * Pages.PAGE_LENGTH;
        /// <summary>
        /// Three sendings of 51 bytes in the order EmailSendings returns: memory at +384, system
        /// error at +435, keep-alive at +486, ending at +536.
        /// </summary>
        public const int SENDINGS_ADDRESS = EMAIL_ADDRESS + 384;
        /// <summary>
        /// A sending is its flag byte 0, beginning message 1..16, expiration message 17..32, then
        /// two recipient lists of 9 bytes each (count plus up to 8 IDs) at 33 and 42: 33 + 9 = 42,
        /// 42 + 9 = 51.
        /// </summary>
        public const int SENDING_LENGTH = 51;
        /// <summary>
        /// Each recipient list of a sending holds one count byte followed by this many ID bytes.
        /// </summary>
        public const int SENDING_RECIPIENTS_MAX = 8;
        /// <summary>
        /// Count byte at +544; recipient i starts at +545 + i * 91, so the eighth (i = 7) runs from
        /// +1182 to +1272.
        /// </summary>
        public const int RECIPIENTS_COUNT_ADDRESS = EMAIL_ADDRESS + 544;
        /// <summary>
        /// RecipientFields fill all 91 bytes: ID 0, message type 1, flags 2, alias 3..26, address
        /// 27..66, note 67..90.
        /// </summary>
        public const int RECIPIENT_LENGTH = 91;
        /// <summary>
        /// With 8 recipients the list ends at +1272, before the alarm sendings begin at +1280.
        /// </summary>
        public const int RECIPIENTS_MAX = 8;
        /// <summary>
        /// Two sendings per channel for 16 channels, 32 x 51 = 1632 bytes, from +1280 to +2911.
        /// </summary>
        public const int ALARM_SENDINGS_ADDRESS = EMAIL_ADDRESS + 1280;

        /// <summary>
        /// Absolute address from a page number and an offset; the offset is not limited to one
        /// page, so large offsets continue into the following pages. ChannelAddress adds (number -
        /// 1) * CHANNEL_LENGTH, so channel 1 sits at the page start and number 0 would point before
        /// it.
        /// </summary>
        private static int At(int page, int offset) { return page * Pages.PAGE_LENGTH + offset; }

        /// <summary>Address of channel number's slot (1..16) in the pages that start at page.</summary>
        public static int ChannelAddress(int page, int number) { return At(page, (number - 1) * Pages.CHANNEL_LENGTH); }

        #region Field makers
        /// <summary>
        /// Single byte, stored and read as is; getters that cast an enum or an int to byte keep
        /// only its low 8 bits.
        /// </summary>
        private static EepromField<T> U8<T>(int off, Func<T, byte> get, Action<T, byte> set)
        {
            return new EepromField<T>(off, (o, d, i) => d[i] = get(o), (o, d, i) => set(o, d[i]));
        }

        /// <summary>
        /// Two bytes, low byte first, independent of the platform's byte order because the shifts
        /// are written out by hand.
        /// </summary>
        private static EepromField<T> U16<T>(int off, Func<T, int> get, Action<T, int> set)
        {
            // Bits above 16 are dropped. Example: a restricted alarm time from 07:30 is 450
            // minutes = 0x01C2, stored as C2 01; decoding computes 0xC2 | 0x01 << 8 = 450, since
            // << binds tighter than |. A decoded value is always in 0..65535.
            return new EepromField<T>(off, (o, d, i) => { int v = get(o); d[i] = (byte)v; d[i + 1] = (byte)(v >> 8); },
                (o, d, i) => set(o, d[i] | d[i + 1] << 8));
        }

        /// <summary>
        /// Four bytes in BitConverter's order, which follows the platform; uint values cast to int
        /// in getters and back in setters keep all 32 bits, so a value above int.MaxValue survives
        /// the round trip as its bit pattern.
        /// </summary>
        private static EepromField<T> I32<T>(int off, Func<T, int> get, Action<T, int> set)
        {
            // GetBytes yields a 4-byte array that is copied to i..i+3; ToInt32 reads the same four
            // bytes back.
            return new EepromField<T>(off, (o, d, i) => Array.Copy(BitConverter.GetBytes(get(o)), 0, d, i, 4),
                (o, d, i) => set(o, BitConverter.ToInt32(d, i)));
        }

        /// <summary>
        /// IEEE 754 single through BitConverter, in the same byte order as I32; the float's bit
        /// pattern is copied, so NaN and infinities are stored like any other value.
        /// </summary>
        private static EepromField<T> F32<T>(int off, Func<T, float> get, Action<T, float> set)
        {
            return new EepromField<T>(off, (o, d, i) => Array.Copy(BitConverter.GetBytes(get(o)), 0, d, i, 4),
                (o, d, i) => set(o, BitConverter.ToSingle(d, i)));
        }

        /// <summary>
        /// Raw bytes, such as the serial number or a password, copied without any conversion.
        /// </summary>
        private static EepromField<T> Bytes<T>(int off, int len, Func<T, byte[]> get, Action<T, byte[]> set)
        {
            // Encoding copies exactly len bytes, so the getter's array must hold at least len of
            // them or Array.Copy throws; decoding fills a new array, so the object never shares
            // the image buffer.
            return new EepromField<T>(off, (o, d, i) => Array.Copy(get(o), 0, d, i, len),
                (o, d, i) => { byte[] v = new byte[len]; Array.Copy(d, i, v, 0, len); set(o, v); });
        }

        /// <summary>
        /// Fixed-width text in Encoding.Default, cut to len bytes and padded with zero bytes;
        /// decoding passes the same len bytes to StringHelper.GetTerminatedString.
        /// </summary>
        private static EepromField<T> Text<T>(int off, int len, Func<T, string> get, Action<T, string> set)
        {
            return new EepromField<T>(off, (o, d, i) =>
            {
                // A null text is written as empty, which leaves an all-zero field.
                byte[] text = Encoding.Default.GetBytes(get(o) ?? "");
                // Clearing first removes what a longer earlier text left behind, so a shorter text
                // is followed by zeros; only len bytes are cleared, so with the 7-byte binary
                // state texts the eighth byte of each 8-byte slot is not touched.
                Array.Clear(d, i, len);
                // A text longer than len bytes is cut at len, so a field filled completely has no
                // zero byte after it within the field.
                Array.Copy(text, 0, d, i, Math.Min(text.Length, len));
            }, (o, d, i) => set(o, StringHelper.GetTerminatedString(d, i, len, 0)));
        }

        private static EepromField<T> Time<T>(int off, Func<T, DateTime> get, Action<T, DateTime> set)
        {
            // DateTimeUtils does the conversion both ways; only the first 4 bytes of its result
            // are copied, to i..i+3, and BytesToDateTime reads from the same position.
            return new EepromField<T>(off, (o, d, i) => Array.Copy(DateTimeUtils.DateTimeToBytes(get(o)), 0, d, i, 4),
                (o, d, i) => set(o, DateTimeUtils.BytesToDateTime(d, i)));
        }

        /// <summary>
        /// An IPv4 address held as text on the object and as 4 bytes in the image.
        /// </summary>
        private static EepromField<T> Ip<T>(int off, Func<T, string> get, Action<T, string> set)
        {
            return new EepromField<T>(off, (o, d, i) =>
            {
                IPAddress ip;
                // Only text that parses to a 4-byte address is stored; null, empty or unparsable
                // text, or an IPv6 address, is written as 0.0.0.0.
                byte[] v = IPAddress.TryParse(get(o) ?? "", out ip) && ip.GetAddressBytes().Length == 4 ? ip.GetAddressBytes() : new byte[4];
                Array.Copy(v, 0, d, i, 4);
            }, (o, d, i) => set(o, string.Format("{0}.{1}.{2}.{3}", d[i], d[i + 1], d[i + 2], d[i + 3])));
        }

        /// <summary>Flags, bit k of the list in bit k % 8 of byte off + k / 8.</summary>
        private static EepromField<T> Bits<T>(int off, params (Func<T, bool> get, Action<T, bool> set)[] bits)
        {
            // The write sets or clears only the listed bits and leaves every other bit of these
            // bytes as the image held it. Example: the device flags at page 6 offset 16 list 33
            // flags, which fill bytes 16..19 and bit 0 of byte 20 (SwitchedOn, k = 32), while the
            // system alarm delay starts at 24.
            return new EepromField<T>(off, (o, d, i) =>
            {
                // Flag k goes to byte k / 8, bit k % 8; for example k = 16, Monday in the device
                // flags, lands in bit 0 of the third byte.
                for (int k = 0; k < bits.Length; k++)
                {
                    // Precedence makes 1 << k % 8 shift by the remainder; clearing ANDs with the
                    // complement of that mask, cast back to byte.
                    if (bits[k].get(o)) d[i + k / 8] |= (byte)(1 << k % 8);
                    else d[i + k / 8] &= (byte)~(1 << k % 8);
                }
            }, (o, d, i) =>
            {
                // Reading shifts the byte right by k % 8 and tests the lowest bit; bits not in the
                // list are ignored.
                for (int k = 0; k < bits.Length; k++) bits[k].set(o, (d[i + k / 8] >> k % 8 & 1) != 0);
            });
        }
        #endregion

        /// <summary>
        /// Fields of the configuration itself per section, at absolute addresses of the image.
        /// </summary>
        public static readonly Dictionary<EepromSectionsEnum, EepromField<ConfigurationMultiLogger>[]> ConfFields =
            new Dictionary<EepromSectionsEnum, EepromField<ConfigurationMultiLogger>[]>
        {
            { EepromSectionsEnum.SerialNumber, new[] {
                Bytes<ConfigurationMultiLogger>(At(Pages.PAGE_PRODUCTION, 0), 4, c => c.SerialNumber.Data, (c, v) => c.SerialNumber.Data = v) } },
            { EepromSectionsEnum.ProductionModelCode, new[] {
                Text<ConfigurationMultiLogger>(At(Pages.PAGE_PRODUCTION, 4), 8, c => c.Model, (c, v) => c.Model = v),
                U16<ConfigurationMultiLogger>(At(Pages.PAGE_PRODUCTION, 12), c => c.Kind, (c, v) => c.Kind = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_PRODUCTION, 14), c => c.DealerID, (c, v) => c.DealerID = v),
                Bits<ConfigurationMultiLogger>(At(Pages.PAGE_PRODUCTION, 15),
                    (c => c.EthernetInterface, (c, v) => c.EthernetInterface = v),
                    (c => c.AlarmOutIncluded, (c, v) => c.AlarmOutIncluded = v),
                    (c => c.ModemPowerControlled, (c, v) => c.ModemPowerControlled = v)),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_PRODUCTION, 16), c => (byte)c.DatamemoryCapacity, (c, v) => c.DatamemoryCapacity = (DataMemoryCapacityEnum)v) } },
            { EepromSectionsEnum.DeviceConfNumber, new[] {
                U8<ConfigurationMultiLogger>(Pages.NCONF_ADDRESS, c => c.ConfNumber, (c, v) =>
                {
                    // Only decoding checks NConf: a byte whose BCD value is below 1, such as 0x00,
                    // stops decoding with a FormatException, while encoding writes ConfNumber
                    // without a check.
                    if (Numerics.BcdToInt(v) < 1) throw new FormatException(string.Format("NConf {0:X2} is no BCD 01..99", v));
                    // The raw BCD byte is kept, not its decimal value: 0x12 stays 0x12 (18), which
                    // reads as 12 in BCD.
                    c.ConfNumber = v;
                }) } },
            { EepromSectionsEnum.TimeSettings, new[] {
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 0), c => c.RecordInterval.DataValue, (c, v) => c.RecordInterval.DataValue = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 1), c => (byte)c.RecordType, (c, v) => c.RecordType = (RecordTypeEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 2), c => (byte)c.RecordMode, (c, v) => c.RecordMode = (RecordModeEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 3), c => (byte)c.RecordStartTimeMode, (c, v) => c.RecordStartTimeMode = (RecordStartTimeModeEnum)v),
                Bits<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 4),
                    (c => c.RecordOn, (c, v) => c.RecordOn = v),
                    (c => c.RecordAlarms, (c, v) => c.RecordAlarms = v),
                    (c => c.DelayedStart, (c, v) => c.DelayedStart = v)),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 5), c => c.HourOfFirstRecord, (c, v) => c.HourOfFirstRecord = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 6), c => c.TimeZone.DataValue, (c, v) => c.TimeZone.DataValue = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 7), c => (byte)c.RecordBinarPolarityForControlling, (c, v) => c.RecordBinarPolarityForControlling = (RecordBinarPolarityForControllingEnum)v),
                Time<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 8), c => c.DelayedStartTime, (c, v) => c.DelayedStartTime = v) } },
            { EepromSectionsEnum.NVParameters, new[] {
                Bits<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 12),
                    (c => c.DeviceConfPINProtection, (c, v) => c.DeviceConfPINProtection = v),
                    (c => c.DeactPINProtection, (c, v) => c.DeactPINProtection = v),
                    (c => c.ConfSavedInRecord, (c, v) => c.ConfSavedInRecord = v),
                    (c => c.CFR21Part11, (c, v) => c.CFR21Part11 = v)),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 13), c => (byte)c.RecordWriteMethod, (c, v) => c.RecordWriteMethod = (RecordWriteMethodEnum)v),
                U16<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 14), c => c.MenuPIN, (c, v) => c.MenuPIN = (ushort)v),
                U16<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 16), c => c.DeactPIN, (c, v) => c.DeactPIN = (ushort)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 0), c => (byte)c.RS232Speed, (c, v) => c.RS232Speed = (RS232SpeedEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 1), c => (byte)c.BatteryType, (c, v) => c.BatteryType = (BatteryTypeEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 2), c => (byte)c.LEDOption, (c, v) => c.LEDOption = (LEDOptionEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 3), c => (byte)c.AcousticSignalVolume, (c, v) => c.AcousticSignalVolume = (AcousticSignalVolumeEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 4), c => (byte)c.GeneralAlarmConfirmationMode, (c, v) => c.GeneralAlarmConfirmationMode = (AlarmSignalConfirmationEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 5), c => (byte)c.GeneralAlarmAlarmOutInversion, (c, v) => c.GeneralAlarmAlarmOutInversion = (SignalOUTActivityTypeEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 6), c => (byte)c.TerminalLanguage, (c, v) => c.TerminalLanguage = (TerminalLanguageEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 7), c => c.RAMLimit, (c, v) => c.RAMLimit = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 8), c => c.AlarmConfirmationInterval, (c, v) => c.AlarmConfirmationInterval = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 9), c => (byte)c.TerminalBacklightActivity, (c, v) => c.TerminalBacklightActivity = (LCDActivityEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 10), c => (byte)c.TerminalBacklightIntensity, (c, v) => c.TerminalBacklightIntensity = (LCDIntensityEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 11), c => c.ModemFirstStart, (c, v) => c.ModemFirstStart = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 12), c => c.ModemLastStart, (c, v) => c.ModemLastStart = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 13), c => c.CalibrationInterval, (c, v) => c.CalibrationInterval = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 14), c => c.PowerEthBatteryWakeUpInterval, (c, v) => c.PowerEthBatteryWakeUpInterval = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 15), c => c.ModemWakeUpInterval.DataValue, (c, v) => c.ModemWakeUpInterval.DataValue = v),
                Bits<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 16),
                    (c => c.EnergySavingMode, (c, v) => c.EnergySavingMode = v),
                    (c => c.LEDFlashPowerFromBattery, (c, v) => c.LEDFlashPowerFromBattery = v),
                    (c => c.LEDRedWithSystemAlarm, (c, v) => c.LEDRedWithSystemAlarm = v),
                    (c => c.LEDRedWithRAMOverstep, (c, v) => c.LEDRedWithRAMOverstep = v),
                    (c => c.PowerOffFromTerminal, (c, v) => c.PowerOffFromTerminal = v),
                    (c => c.CounterErrorOnOverflow, (c, v) => c.CounterErrorOnOverflow = v),
                    (c => c.GeneralAlarmAcoustic, (c, v) => c.GeneralAlarmAcoustic = v),
                    (c => c.GeneralAlarmAlarmOut, (c, v) => c.GeneralAlarmAlarmOut = v),
                    (c => c.GeneralAlarmForcedConfirmation, (c, v) => c.GeneralAlarmForcedConfirmation = v),
                    (c => c.GeneralAlarmConfirmFromDevice, (c, v) => c.GeneralAlarmConfirmFromDevice = v),
                    (c => c.GeneralAlarmConfirmFromPC, (c, v) => c.GeneralAlarmConfirmFromPC = v),
                    (c => c.GeneralAlarmLED, (c, v) => c.GeneralAlarmLED = v),
                    (c => c.PowerEthBatteryEnabled, (c, v) => c.PowerEthBatteryEnabled = v),
                    (c => c.PowerEthBatteryOnAlarm, (c, v) => c.PowerEthBatteryOnAlarm = v),
                    (c => c.AlarmTimeRestrictedEnabled, (c, v) => c.AlarmTimeRestrictedEnabled = v),
                    (c => c.AlarmTimeRestrictedSystemAlarm, (c, v) => c.AlarmTimeRestrictedSystemAlarm = v),
                    (c => c.AlarmTimeRestrictedDayMonday, (c, v) => c.AlarmTimeRestrictedDayMonday = v),
                    (c => c.AlarmTimeRestrictedDayTuesday, (c, v) => c.AlarmTimeRestrictedDayTuesday = v),
                    (c => c.AlarmTimeRestrictedDayWednesday, (c, v) => c.AlarmTimeRestrictedDayWednesday = v),
                    (c => c.AlarmTimeRestrictedDayThursday, (c, v) => c.AlarmTimeRestrictedDayThursday = v),
                    (c => c.AlarmTimeRestrictedDayFriday, (c, v) => c.AlarmTimeRestrictedDayFriday = v),
                    (c => c.AlarmTimeRestrictedDaySaturday, (c, v) => c.AlarmTimeRestrictedDaySaturday = v),
                    (c => c.AlarmTimeRestrictedDaySunday, (c, v) => c.AlarmTimeRestrictedDaySunday = v),
                    (c => c.AlarmTimeRestrictedDailyTimeIntervalEnabled, (c, v) => c.AlarmTimeRestrictedDailyTimeIntervalEnabled = v),
                    (c => c.SystemAlarmExternalPowerLost, (c, v) => c.SystemAlarmExternalPowerLost = v),
                    (c => c.SystemAlarmDataError, (c, v) => c.SystemAlarmDataError = v),
                    (c => c.SystemAlarmConfigError, (c, v) => c.SystemAlarmConfigError = v),
                    (c => c.SystemAlarmSelfTestError, (c, v) => c.SystemAlarmSelfTestError = v),
                    (c => c.SystemAlarmMemoryLimitWithAcoustic, (c, v) => c.SystemAlarmMemoryLimitWithAcoustic = v),
                    (c => c.SystemAlarmMemoryLimitWithAlarmOut, (c, v) => c.SystemAlarmMemoryLimitWithAlarmOut = v),
                    (c => c.SystemAlarmAcoustic, (c, v) => c.SystemAlarmAcoustic = v),
                    (c => c.SystemAlarmAlarmOut, (c, v) => c.SystemAlarmAlarmOut = v),
                    (c => c.SwitchedOn, (c, v) => c.SwitchedOn = v)),
                I32<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 24), c => c.SystemAlarmDelay, (c, v) => c.SystemAlarmDelay = v),
                U16<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 28), c => (int)c.AlarmTimeRestrictedTimeFrom.TotalMinutes, (c, v) => c.AlarmTimeRestrictedTimeFrom = TimeSpan.FromMinutes(v)),
                U16<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 30), c => (int)c.AlarmTimeRestrictedTimeTo.TotalMinutes, (c, v) => c.AlarmTimeRestrictedTimeTo = TimeSpan.FromMinutes(v)),
                Time<ConfigurationMultiLogger>(At(Pages.PAGE_DEVICE, 32), c => c.CalibrationExpiration, (c, v) => c.CalibrationExpiration = v),
                Bits<ConfigurationMultiLogger>(USERS_ADDRESS, (c => c.Security.Enabled, (c, v) => c.Security.Enabled = v)) } },
            { EepromSectionsEnum.Sensor, new[] {
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 18), c => (byte)c.TemperatureUnit, (c, v) => c.TemperatureUnit = (TemperatureUnitEnum)v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 19), c => c.PressureUnit.DataValue, (c, v) => c.PressureUnit.DataValue = v),
                F32<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 20), c => c.PressureCorrection, (c, v) => c.PressureCorrection = v),
                F32<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 24), c => c.AtmosphericPressure, (c, v) => c.AtmosphericPressure = v),
                U8<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 28), c => c.CO2MeasureInterval.DataValue, (c, v) => c.CO2MeasureInterval.DataValue = v) } },
            { EepromSectionsEnum.DigitalBinaryInputSetting, new[] {
                Text<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 32), 7, c => c.BinaryStateTrueDescriptionA, (c, v) => c.BinaryStateTrueDescriptionA = v),
                Text<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 40), 7, c => c.BinaryStateFalseDescriptionA, (c, v) => c.BinaryStateFalseDescriptionA = v),
                Text<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 48), 7, c => c.BinaryStateTrueDescriptionB, (c, v) => c.BinaryStateTrueDescriptionB = v),
                Text<ConfigurationMultiLogger>(At(Pages.PAGE_GLOBAL, 56), 7, c => c.BinaryStateFalseDescriptionB, (c, v) => c.BinaryStateFalseDescriptionB = v) } },
            { EepromSectionsEnum.DeviceDescription, new[] {
                Text<ConfigurationMultiLogger>(At(Pages.PAGE_DESCRIPTION, 0), 32, c => c.DeviceDescription, (c, v) => c.DeviceDescription = v) } },
        };

        /// <summary>One input (of at most 6), from INPUTS_COUNT_ADDRESS + 1 + i * INPUT_LENGTH.</summary>
        public static readonly EepromField<DeviceInput>[] InputFields =
        {
            U8<DeviceInput>(0, n => n.Number, (n, v) => n.Number = v),
            U8<DeviceInput>(1, n => n.Input.DataValue, (n, v) => n.Input.DataValue = v),
            U8<DeviceInput>(2, n => n.Probe.DataValue, (n, v) => n.Probe.DataValue = v),
            Text<DeviceInput>(3, 16, n => n.Description, (n, v) => n.Description = v),
        };

        /// <summary>One channel slot (ChannelAddress(PAGE_CHANNELS, number)); number 0 marks a free slot.</summary>
        public static readonly EepromField<ChannelMultilogger>[] ChannelFields =
        {
            U8<ChannelMultilogger>(0, h => h.Number, (h, v) => h.Number = v),
            U8<ChannelMultilogger>(1, h => h.Input, (h, v) => h.Input = v),
            U8<ChannelMultilogger>(2, h => h.Type.DataValue, (h, v) => h.Type.DataValue = v),
            Bits<ChannelMultilogger>(3,
                (h => h.Measuring, (h, v) => h.Measuring = v),
                (h => h.Recording, (h, v) => h.Recording = v),
                (h => h.UseDefault, (h, v) => h.UseDefault = v)),
            U8<ChannelMultilogger>(4, h => h.Decimals, (h, v) => h.Decimals = v),
            Text<ChannelMultilogger>(5, 8, h => h.Description, (h, v) => h.Description = v),
            Text<ChannelMultilogger>(13, 8, h => h.PhysicalUnit, (h, v) => h.PhysicalUnit = v),
        };

        /// <summary>One alarm of a channel, at ALARM_1_OFFSET or ALARM_2_OFFSET of its slot.</summary>
        public static readonly EepromField<AlarmMultilogger>[] AlarmFields =
        {
            Bits<AlarmMultilogger>(0,
                (a => a.Enabled, (a, v) => a.Enabled = v),
                (a => a.ActivateAcoustic, (a, v) => a.ActivateAcoustic = v),
                (a => a.ActivateAlarmOut, (a, v) => a.ActivateAlarmOut = v),
                (a => a.ActivateOnError, (a, v) => a.ActivateOnError = v),
                (a => a.LEDSignal, (a, v) => a.LEDSignal = v)),
            U8<AlarmMultilogger>(1, a => (byte)a.Direction, (a, v) => a.Direction = (AlarmDirectionEnum)v),
            F32<AlarmMultilogger>(2, a => a.Limit, (a, v) => a.Limit = v),
            F32<AlarmMultilogger>(6, a => a.Hysteresis, (a, v) => a.Hysteresis = v),
            I32<AlarmMultilogger>(10, a => a.Delay, (a, v) => a.Delay = v),
        };

        /// <summary>Recalculation and user calibration of a channel (ChannelAddress(PAGE_CHANNEL_COMPUTE, number)).</summary>
        public static readonly EepromField<ChannelMultilogger>[] ComputeFields =
        {
            Bits<ChannelMultilogger>(0,
                (h => h.Recalculation.Enabled, (h, v) => h.Recalculation.Enabled = v),
                (h => h.UserCalibration.Enabled, (h, v) => h.UserCalibration.Enabled = v)),
            U8<ChannelMultilogger>(1, h => h.Recalculation.ChannelX, (h, v) => h.Recalculation.ChannelX = v),
            U8<ChannelMultilogger>(2, h => h.Recalculation.ChannelY, (h, v) => h.Recalculation.ChannelY = v),
            U8<ChannelMultilogger>(3, h => h.Recalculation.Formula, (h, v) => h.Recalculation.Formula = v),
            F32<ChannelMultilogger>(4, h => h.Recalculation.KoeficientA, (h, v) => h.Recalculation.KoeficientA = v),
            F32<ChannelMultilogger>(8, h => h.Recalculation.KoeficientB, (h, v) => h.Recalculation.KoeficientB = v),
            F32<ChannelMultilogger>(12, h => h.Recalculation.KoeficientC, (h, v) => h.Recalculation.KoeficientC = v),
            F32<ChannelMultilogger>(16, h => h.UserCalibration.PointASource, (h, v) => h.UserCalibration.PointASource = v),
            F32<ChannelMultilogger>(20, h => h.UserCalibration.PointBSource, (h, v) => h.UserCalibration.PointBSource = v),
            F32<ChannelMultilogger>(24, h => h.UserCalibration.PointATarget, (h, v) => h.UserCalibration.PointATarget = v),
            F32<ChannelMultilogger>(28, h => h.UserCalibration.PointBTarget, (h, v) => h.UserCalibration.PointBTarget = v),
        };

        /// <summary>One user (of at most 8), from USERS_ADDRESS + 2 + i * USER_LENGTH; the count at USERS_ADDRESS + 1.</summary>
        public static readonly EepromField<User>[] UserFields =
        {
            Text<User>(0, 16, u => u.Name, (u, v) => u.Name = v),
            I32<User>(16, u => (int)u.Pin, (u, v) => u.Pin = (uint)v),
            Bytes<User>(20, 8, u => u.Password, (u, v) => u.Password = v),
            U8<User>(28, u => (byte)u.UserPermissions.Permission, (u, v) => u.UserPermissions.Permission = (UserPermissionsEnum)v),
        };

        /// <summary>One e-mail recipient (of at most 8), from RECIPIENTS_COUNT_ADDRESS + 1 + i * RECIPIENT_LENGTH.</summary>
        public static readonly EepromField<MsgRecipient>[] RecipientFields =
        {
            U8<MsgRecipient>(0, r => r.ID, (r, v) => r.ID = v),
            U8<MsgRecipient>(1, r => (byte)r.MessageType, (r, v) => r.MessageType = (MsgSendingType)v),
            Bits<MsgRecipient>(2, (r => r.Enabled, (r, v) => r.Enabled = v), (r => r.IsUsed, (r, v) => r.IsUsed = v)),
            Text<MsgRecipient>(3, 24, r => r.Alias, (r, v) => r.Alias = v),
            Text<MsgRecipient>(27, 40, r => r.Address, (r, v) => r.Address = v),
            Text<MsgRecipient>(67, 24, r => r.Note, (r, v) => r.Note = v),
        };

        /// <summary>
        /// A sending's own values; the IDs of its recipients follow, on beginning at 33 (count, 8 IDs) and on
        /// expiration at 42.
        /// </summary>
        public static readonly EepromField<MsgSending>[] SendingFields =
        {
            Bits<MsgSending>(0, (m => m.SendOnExpirationIsUsed, (m, v) => m.SendOnExpirationIsUsed = v)),
            Text<MsgSending>(1, 16, m => m.MessageOnBeginning, (m, v) => m.MessageOnBeginning = v),
            Text<MsgSending>(17, 16, m => m.MessageOnExpiration, (m, v) => m.MessageOnExpiration = v),
        };
        /// <summary>
        /// The beginning message's recipient list starts here within a sending: a count byte at 33
        /// and up to 8 ID bytes at 34..41. SendingFields covers only bytes 0..32, not these lists.
        /// </summary>
        public const int SENDING_ON_BEGINNING_OFFSET = 33;
        /// <summary>
        /// The expiration list follows with its count at 42 and IDs at 43..50, ending exactly at
        /// SENDING_LENGTH, 51.
        /// </summary>
        public const int SENDING_ON_EXPIRATION_OFFSET = 42;

        /// <summary>The sendings of the e-mail settings, in their order from SENDINGS_ADDRESS.</summary>
        public static MsgSending[] EmailSendings(EmailMultilogger email)
        {
            // Index i of this array is the sending at SENDINGS_ADDRESS + i * SENDING_LENGTH, so
            // the order must match the image: i = 2, keep-alive, is at EMAIL_ADDRESS + 384 + 102 =
            // +486. Each call builds a new array.
            return new[] { email.MemoryOccupancyAlarmRecipients, email.SystemErrorAlarmRecipients, email.KeepAliveRecipients };
        }

        /// <summary>Address of the sending of a channel's alarm (0 or 1).</summary>
        public static int AlarmSendingAddress(int number, int alarm)
        {
            // The channel number is 1..16 and alarm is 0 or 1, which gives sending index (number -
            // 1) * 2 + alarm. Example: channel 3, alarm 1 gives index 5, ALARM_SENDINGS_ADDRESS +
            // 255; channel 16, alarm 1 gives index 31, +1581, ending at +1632. Arguments are not
            // checked, and values out of range give addresses outside this table.
            return ALARM_SENDINGS_ADDRESS + ((number - 1) * 2 + alarm) * SENDING_LENGTH;
        }

        /// <summary>The LAN module's settings, from page PAGE_XPORT.</summary>
        public static readonly EepromField<XPortMultilogger>[] XPortFields =
        {
            Ip<XPortMultilogger>(0, x => x.IPAddr, (x, v) => x.IPAddr = v),
            Ip<XPortMultilogger>(4, x => x.NetMask, (x, v) => x.NetMask = v),
            Bits<XPortMultilogger>(8,
                (x => x.IsDHCP, (x, v) => x.IsDHCP = v),
                (x => x.TunnelEnabled, (x, v) => x.TunnelEnabled = v),
                (x => x.WebEnabled, (x, v) => x.WebEnabled = v),
                (x => x.WebConfig, (x, v) => x.WebConfig = v),
                (x => x.ModbusEnabled, (x, v) => x.ModbusEnabled = v)),
            Ip<XPortMultilogger>(9, x => x.DNS, (x, v) => x.DNS = v),
            U16<XPortMultilogger>(13, x => x.MTUSize, (x, v) => x.MTUSize = v),
            U16<XPortMultilogger>(15, x => x.TunnelPort, (x, v) => x.TunnelPort = v),
            U16<XPortMultilogger>(17, x => x.WebPort, (x, v) => x.WebPort = v),
            U16<XPortMultilogger>(19, x => x.ModbusPort, (x, v) => x.ModbusPort = v),
            Text<XPortMultilogger>(21, 16, x => x.SNMPReadCommunity, (x, v) => x.SNMPReadCommunity = v),
            Text<XPortMultilogger>(37, 16, x => x.SNMPWriteCommunity, (x, v) => x.SNMPWriteCommunity = v),
            Bits<XPortMultilogger>(64,
                (x => x.DataLink.Enabled, (x, v) => x.DataLink.Enabled = v),
                (x => x.DataLink.AsynchronousConnection, (x, v) => x.DataLink.AsynchronousConnection = v),
                (x => x.DataLink.EraseMemory, (x, v) => x.DataLink.EraseMemory = v)),
            U16<XPortMultilogger>(65, x => x.DataLink.Port, (x, v) => x.DataLink.Port = v),
            I32<XPortMultilogger>(67, x => x.DataLink.Interval, (x, v) => x.DataLink.Interval = v),
            I32<XPortMultilogger>(71, x => x.DataLink.RecordDownloadInterval, (x, v) => x.DataLink.RecordDownloadInterval = v),
            Text<XPortMultilogger>(75, 60, x => x.DataLink.Address, (x, v) => x.DataLink.Address = v),
            Text<XPortMultilogger>(135, 46, x => x.DataLink.DatabaseKey, (x, v) => x.DataLink.DatabaseKey = v),
            Bits<XPortMultilogger>(256,
                (x => x.Soap.Enabled, (x, v) => x.Soap.Enabled = v),
                (x => x.Soap.AsynchronousConnection, (x, v) => x.Soap.AsynchronousConnection = v)),
            I32<XPortMultilogger>(257, x => (int)x.Soap.Port, (x, v) => x.Soap.Port = (uint)v),
            I32<XPortMultilogger>(261, x => (int)x.Soap.SendingInterval, (x, v) => x.Soap.SendingInterval = (uint)v),
            Text<XPortMultilogger>(265, 64, x => x.Soap.Server, (x, v) => x.Soap.Server = v),
            Text<XPortMultilogger>(329, 64, x => x.Soap.TargetPage, (x, v) => x.Soap.TargetPage = v),
            Text<XPortMultilogger>(393, 64, x => x.Soap.Address, (x, v) => x.Soap.Address = v),
        };

        /// <summary>E-mail sending, from page PAGE_EMAIL. The enabling bits go first: they reset the intervals.</summary>
        public static readonly EepromField<EmailMultilogger>[] EmailFields =
        {
            Bits<EmailMultilogger>(0,
                (e => e.Enabled, (e, v) => e.Enabled = v),
                (e => e.SMTPAuth, (e, v) => e.SMTPAuth = v),
                (e => e.ReducedEmails, (e, v) => e.ReducedEmails = v),
                (e => e.ChannelAlarmRepetitionEnabled, (e, v) => e.ChannelAlarmRepetitionEnabled = v),
                (e => e.KeepAliveEnabled, (e, v) => e.KeepAliveEnabled = v)),
            U16<EmailMultilogger>(1, e => (int)e.Port, (e, v) => e.Port = (uint)v),
            I32<EmailMultilogger>(3, e => e.ChannelAlarmRepetitionInterval, (e, v) => e.ChannelAlarmRepetitionInterval = v),
            I32<EmailMultilogger>(7, e => e.KeepAliveRepetitionInterval, (e, v) => e.KeepAliveRepetitionInterval = v),
            Text<EmailMultilogger>(11, 64, e => e.Server, (e, v) => e.Server = v),
            Text<EmailMultilogger>(75, 32, e => e.Address, (e, v) => e.Address = v),
            Text<EmailMultilogger>(107, 32, e => e.UserName, (e, v) => e.UserName = v),
            Text<EmailMultilogger>(139, 32, e => e.Password, (e, v) => e.Password = v),
            Text<EmailMultilogger>(171, 64, e => e.From, (e, v) => e.From = v),
            Text<EmailMultilogger>(256, 32, e => e.CustomizedAlarmNotice, (e, v) => e.CustomizedAlarmNotice = v),
            Text<EmailMultilogger>(288, 32, e => e.CustomizedClearNotice, (e, v) => e.CustomizedClearNotice = v),
            Text<EmailMultilogger>(320, 32, e => e.CustomizedSystemNotice, (e, v) => e.CustomizedSystemNotice = v),
            Text<EmailMultilogger>(352, 32, e => e.CustomizedMemoryNotice, (e, v) => e.CustomizedMemoryNotice = v),
        };
    }
}
