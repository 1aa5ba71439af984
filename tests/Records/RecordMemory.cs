/*
 * Builds in-memory record and configuration images for the record tests. U16, Value and Time turn
 * numbers and times into bytes, the header and item builders place them at fixed offsets, Page
 * pads the joined parts to one 4096-byte page of 0xFF, and Join chains pages into a memory. Times
 * are whole intervals after T0 by way of At, and the interval comes from the same code the headers
 * carry. MultiloggerRecord and MultiloggerConfig form the pair the tests decode, while ULogHead
 * and ULoggerConfig lay out the ULogger form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Tests.Records
{
    /// <summary>
    /// Record memories laid out as the codecs read them: 4096-byte pages of a header and items, the rest 0xFF.
    /// </summary>
    internal static class RecordMemory
    {
        public const int PAGE = 4096;
        public static readonly DateTime T0 = new DateTime(2026, 3, 2, 8, 0, 0);
        public const byte INTERVAL_CODE = 6;
        /// <summary>
        /// Computed once, on first use of the class; every At timestamp is a whole multiple of it
        /// after T0.
        /// </summary>
        public static readonly int Interval = new RecordInterval(INTERVAL_CODE, null).ToSeconds();

        /// <summary>
        /// The product is int arithmetic, so very large counts overflow before AddSeconds; At(0) is
        /// T0 itself.
        /// </summary>
        public static DateTime At(int intervals) { return T0.AddSeconds(intervals * Interval); }

        /// <summary>
        /// Callers copy this to offset 4 and write their next field at offset 8, which leaves four
        /// bytes for the time.
        /// </summary>
        public static byte[] Time(DateTime t) { return EvdaVan.ConvertUtils.DateTimeUtils.DateTimeToBytes(t); }

        /// <summary>
        /// The cast keeps only the low 16 bits (0x1FFFF becomes 0xFFFF), and BitConverter writes in
        /// the machine's byte order.
        /// </summary>
        public static byte[] U16(int v) { return BitConverter.GetBytes((ushort)v); }

        public static byte[] Value(float v) { return BitConverter.GetBytes(v); }

        public static byte[] Page(params byte[][] parts)
        {
            byte[] page = Enumerable.Repeat((byte)0xFF, PAGE).ToArray();
            byte[] content = parts.SelectMany(p => p).ToArray();
            // Parts land back to back from offset 0 in argument order. With no parts the page
            // stays all 0xFF, and more than 4096 bytes of content makes Array.Copy throw.
            Array.Copy(content, page, content.Length);
            return page;
        }

        /// <summary>
        /// Every Page is exactly PAGE bytes long, so page n starts at byte n * 4096 of the result.
        /// </summary>
        public static byte[] Join(params byte[][] pages) { return pages.SelectMany(p => p).ToArray(); }

        // Multilogger: simple header (24 B), binary/stop items (12 B), analog mark (8 B)
        public static byte[] MulHead(int pageNumber, DateTime t, int alarm1, int alarm2, int statusWord, int zChannels)
        {
            // Offsets: page number at 0, marker at 2, time at 4, alarm words at 8 and 10, status
            // word at 12, 0x42 at 14 (the ConfNumber MultiloggerConfig sets), interval code at 15,
            // channel word at 16 and 1 at 20. All other bytes stay zero.
            byte[] h = new byte[24];
            U16(pageNumber).CopyTo(h, 0);
            U16(0xFFE1).CopyTo(h, 2);
            Time(t).CopyTo(h, 4);
            U16(alarm1).CopyTo(h, 8);
            U16(alarm2).CopyTo(h, 10);
            U16(statusWord).CopyTo(h, 12);
            h[14] = 0x42;
            h[15] = INTERVAL_CODE;
            U16(zChannels).CopyTo(h, 16);
            h[20] = 1;
            return h;
        }

        public static byte[] Item(int mark, int state, DateTime t, int alarm1 = 0, int alarm2 = 0)
        {
            // Offsets: state at 0, mark at 2, time at 4, alarm words at 8 and 10, with both alarms
            // defaulting to zero.
            byte[] b = new byte[12];
            U16(state).CopyTo(b, 0);
            U16(mark).CopyTo(b, 2);
            Time(t).CopyTo(b, 4);
            U16(alarm1).CopyTo(b, 8);
            U16(alarm2).CopyTo(b, 10);
            return b;
        }

        public static byte[] AnalogMark(int mark, DateTime t)
        {
            byte[] b = new byte[8];
            U16(mark).CopyTo(b, 2);
            Time(t).CopyTo(b, 4);
            return b;
        }

        /// <summary>
        /// A probe on channel 1 (°C, alarm 2 enabled) and the door contact of input 2 on channel 3.
        /// </summary>
        public static byte[] MultiloggerConfig()
        {
            var conf = new ConfigurationMultiLogger { ConfNumber = 0x42, DeviceDescription = "Cold room 3", Model = "M4010" };
            conf.SerialNumber.Data = new byte[] { 0x12, 0x34, 0x56, 0x78 };
            conf.BinaryStateTrueDescriptionA = "open";
            conf.BinaryStateFalseDescriptionA = "closed";
            var probe = new DeviceInput(conf) { Number = 1, Description = "Room" };
            probe.Input.DataValue = 16;
            probe.Probe.DataValue = 16;
            var door = new DeviceInput(conf) { Number = 2, Description = "Door" };
            door.Input.DataValue = 48;
            door.Probe.DataValue = 50;
            conf.Inputs.Add(probe);
            conf.Inputs.Add(door);
            var temperature = new ChannelMultilogger(1, conf) { Input = 1, Description = "T", PhysicalUnit = "°C", Decimals = 1, Recording = true };
            // Index 1 is the second alarm, the one the tests expect to be active on the 22.0
            // value.
            temperature.Alarms[1].Enabled = true;
            conf.Channels.Add(temperature);
            conf.Channels.Add(new ChannelMultilogger(3, conf) { Input = 2, Description = "Contact", Recording = true });
            byte[] image = new byte[EepromSectionPagesHelper.EEPROM_LENGTH];
            new ConfigurationBuilderMultilogger().Encode(conf, image, 0, EepromSectionsEnum.MULTILOGGER_EEPROM_ALL_XPORT);
            return image;
        }

        /// <summary>
        /// Page 0: start, two values, the door closes while alarm 2 of channel 1 rises, a value, stop by
        /// keyboard; page 1: the record starts again an hour later with one value.
        /// </summary>
        public static byte[] MultiloggerRecord()
        {
            // Page 0 holds the header at T0, then 20.5 and 21.0, an item at At(2) with the second
            // alarm word set, an analog mark at At(2), 22.0, and an item at At(3). Page 1 is
            // numbered 1, timed an hour after T0, and holds 23.0. The tests find 21.0 at At(1) and
            // 22.0 at At(2).
            return Join(
                Page(MulHead(0, T0, 0, 0, 0x0001, 0x0001), Value(20.5f), Value(21f),
                    Item(0xFFD0, 0x0000, At(2), 0, 0x0001), AnalogMark(0xFFC0, At(2)), Value(22f),
                    Item(0xFFD1, 0x0000, At(3), 0, 0x0001)),
                Page(MulHead(1, T0.AddHours(1), 0, 0, 0x0000, 0x0001), Value(23f)));
        }

        // ULogger (new series): simple header (24 B) with one-byte alarms and channel bitmap
        public static byte[] ULogHead(int pageNumber, DateTime t, int alarm1, int aState, int channels)
        {
            // Offsets: page number at 0, marker at 2, time at 4, alarm1 as one byte at 8, state
            // word at 10, 1 at 12, interval code at 13 and the channel bitmap byte at 14. The byte
            // casts keep only the low 8 bits.
            byte[] h = new byte[24];
            U16(pageNumber).CopyTo(h, 0);
            U16(0xFFE3).CopyTo(h, 2);
            Time(t).CopyTo(h, 4);
            h[8] = (byte)alarm1;
            U16(aState).CopyTo(h, 10);
            h[12] = 1;
            h[13] = INTERVAL_CODE;
            h[14] = (byte)channels;
            return h;
        }

        /// <summary>
        /// The image layout 002's ConfigurationBuilderULogger reads: a voltage on channel 1 (alarm 1
        /// enabled) and binary input 1 on channel 2.
        /// </summary>
        public static byte[] ULoggerConfig()
        {
            byte[] image = new byte[2048];
            image[255] = 1;
            new byte[] { 0x00, 0x11, 0x22, 0x33 }.CopyTo(image, 256);
            image[260] = 0x80;
            Encoding.ASCII.GetBytes("Boiler").CopyTo(image, 264);
            Channel(image, 0, 0x07, 1, 2, "Voltage", "V", "", "");
            Channel(image, 1, 0x03, 2, 0, "Door", "", "closed", "open");
            return image;
        }

        private static void Channel(byte[] image, int index, byte flags, byte type, byte decimals, string description, string unit, string off, string on)
        {
            // Each channel takes a 128-byte block starting at 512, so index 0 begins at 512 and
            // index 1 at 640.
            int pos = 512 + index * 128;
            image[pos] = flags;
            image[pos + 1] = type;
            image[pos + 2] = decimals;
            // Text slots start at +3, +35, +51 and +67, giving the description 32 bytes and the
            // unit and off text 16 bytes each. Longer text runs into the next field, and ASCII
            // encoding turns characters such as ° into '?'.
            Encoding.ASCII.GetBytes(description).CopyTo(image, pos + 3);
            Encoding.ASCII.GetBytes(unit).CopyTo(image, pos + 35);
            Encoding.ASCII.GetBytes(off).CopyTo(image, pos + 51);
            Encoding.ASCII.GetBytes(on).CopyTo(image, pos + 67);
        }
    }
}
