/*
 * What a ULogger record needs of its configuration image (CodecULogger): the device and its channels.
 * The repository shows only where the record keeps the image's parts (036 RawDataHelperNewSeries: an
 * extended page header carries 0x100 bytes of global and 0x400 bytes of channel configuration, which the
 * codec lays at 256 and 512 of the image, the configuration number at 255, as the Multilogger does).
 * The byte layout inside those parts is defined nowhere in the repository; this decoder assumes:
 *  - global part at 256: serial number (4 bytes BCD, most significant digits first), kind (1),
 *    record mode (1: 0 sample, 1 average with minimum and maximum), record interval in seconds (2, little
 *    endian), device description (32 bytes ASCII, NUL-padded);
 *  - channel part at 512: channels 1..8 of CHANNEL_LENGTH bytes each: flags (1: bit 0 measuring, bit 1
 *    recording, bit 2 alarm 1 enabled, bit 3 alarm 2 enabled), channel type (1, ChannelTypeEnum),
 *    decimals (1), description (32), physical unit (16), binary state texts off and on (16 each).
 */
using System;
using System.Text;
using Melvitia.Configuration.Builder.SgxSensor;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.Builder.ULogger
{
    public class ConfigurationBuilderULogger
    {
        public const int CONF_NUMBER_POS = 255;
        public const int GLOBAL_POS = 256;
        public const int CHANNELS_POS = 512;
        public const int CHANNELS_COUNT = 8;
        public const int CHANNEL_LENGTH = 128;

        /// <summary>
        /// Fills conf with the device and channels of a ULogger configuration image.
        /// </summary>
        public bool DecodeForRecord(byte[] raw, ConfigurationULogger conf, out ConfigurationBuilderULoggerErrorEnum? error)
        {
            error = null;
            try
            {
                conf.ConfNumber = raw[CONF_NUMBER_POS];
                conf.SerialNumber.Data = new byte[] { raw[GLOBAL_POS], raw[GLOBAL_POS + 1], raw[GLOBAL_POS + 2], raw[GLOBAL_POS + 3] };
                conf.Kind = raw[GLOBAL_POS + 4];
                conf.RecordMode = (Melvitia.Configuration.Types.Multilogger.RecordModeEnum)raw[GLOBAL_POS + 5];
                conf.RecordInterval = BitConverter.ToUInt16(raw, GLOBAL_POS + 6);
                conf.DeviceDescription = GetString(raw, GLOBAL_POS + 8, 32);
            }
            catch (Exception)
            {
                error = ConfigurationBuilderULoggerErrorEnum.globalSectionUnexpectedDecodeError;
                return false;
            }
            try
            {
                conf.Channels.Clear();
                for (byte i = 0; i < CHANNELS_COUNT; i++)
                {
                    int pos = CHANNELS_POS + i * CHANNEL_LENGTH;
                    ChannelULogger ch = new ChannelULogger((byte)(i + 1), conf);
                    byte flags = raw[pos];
                    ch.Measuring = (flags & 0x01) != 0;
                    ch.Recording = (flags & 0x02) != 0;
                    ch.Alarms[0].Enabled = (flags & 0x04) != 0;
                    ch.Alarms[1].Enabled = (flags & 0x08) != 0;
                    ch.Type = (ChannelTypeEnum)raw[pos + 1];
                    ch.Decimals = raw[pos + 2];
                    ch.Description = GetString(raw, pos + 3, 32);
                    ch.PhysicalUnit = GetString(raw, pos + 35, 16);
                    ch.BinarDescriptionOff = GetString(raw, pos + 51, 16);
                    ch.BinarDescriptionOn = GetString(raw, pos + 67, 16);
                    conf.Channels.Add(ch);
                }
            }
            catch (Exception)
            {
                error = ConfigurationBuilderULoggerErrorEnum.channelsSectionUnexpectedDecodeError;
                return false;
            }
            return true;
        }

        private static string GetString(byte[] raw, int pos, int length)
        {
            return Encoding.ASCII.GetString(raw, pos, length).TrimEnd('\0');
        }
    }
}
