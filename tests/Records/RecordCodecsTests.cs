/*
 * Decodes hand-built multilogger and ULogger record memories and checks the resulting devices,
 * channels and samples. It then damages pages to check that each problem gives an ErrorReport at
 * its byte position while intact pages still decode. ErrorReportsToString is passed as the
 * assertion message so a failed decode shows its reasons.
 */
using System.Linq;
using Melvitia.Errors;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.Multilogger;
using Melvitia.RecordCodecs.ULogger;
using Xunit;
using static Melvitia.Tests.Records.RecordMemory;

namespace Melvitia.Tests.Records
{
    public class RecordCodecsTests
    {
        [Fact]
        public void MultiloggerRecordDecodesToDeviceChannelsSamplesAndAlarms()
        {
            Codec codec = new CodecMultilogger(MultiloggerRecord(), MultiloggerConfig());

            Assert.True(codec.Decode(), codec.ErrorReportsToString());
            RecordData rec = codec.RecordData;
            Device device = Assert.Single(rec.Devices);
            Assert.Equal(12345678, device.SerialNumber);
            Assert.Equal("Cold room 3", device.Description);
            // Channels come out as alarm channel 17, binary 3, analog 1, so indices 0 to 2 below
            // follow that order.
            Assert.Equal(new[] { 17, 3, 1 }, rec.Channels.Select(c => c.PhysicalNumber));
            Assert.IsType<AlarmChannelMultilogger>(rec.Channels[0]);
            BinaryChannel door = Assert.IsType<BinaryChannel>(rec.Channels[1]);
            Assert.Equal("open", door.StateHTitle);
            AnalogChannel t = Assert.IsType<AnalogChannel>(rec.Channels[2]);
            Assert.Equal("°C", t.QuantityUnit);

            var values = rec.Samples.OfType<AnalogSample>().ToList();
            Assert.Equal(new[] { 20.5f, 21f, 22f, 23f }, values.Select(v => v.Value.Value));
            Assert.Equal(new[] { At(0), At(1), At(2), T0.AddHours(1) }, values.Select(v => v.DateTime));
            // The sample at T0.AddHours(1), after RecOffFromDevice and a second RecOn, is again
            // flagged Interrupt; Alarm2State is set only on the third value.
            Assert.Equal(new[] { true, false, false, true }, values.Select(v => v.Interrupt));
            Assert.Equal(new[] { false, false, true, false }, values.Select(v => v.Alarm2State));

            var states = rec.Samples.OfType<BinarySample>().ToList();
            Assert.Equal(new[] { true, false, false }, states.Select(s => s.State));
            Assert.Equal(new[] { T0, At(2), T0.AddHours(1) }, states.Select(s => s.DateTime));

            var alarms = rec.Samples.OfType<AlarmSampleMultilogger>().ToList();
            Assert.Equal(new[] { "RecOn", "None", "RecOffFromDevice", "RecOn" }, alarms.Select(a => a.AlarmAction.ToString()));
            Assert.Equal((ushort)1, alarms[1].Alarm2States);
            Assert.Equal(T0, rec.MinDateTime);
            Assert.Equal(T0.AddHours(1), rec.MaxDateTime);
        }

        [Fact]
        public void DamagedPagesGiveErrorReportsAndTheRestDecodes()
        {
            byte[] damaged = Page(U16(2), U16(0x1234));
            byte[] cut = Page(MulHead(3, T0.AddHours(2), 0, 0, 0, 0x0001), Value(24f), Item(0xFFD0, 0, T0.AddHours(2)), U16(0), U16(0xFFEE));
            // Pages 0 and 1 are the good record, page 2 has no header, page 3 ends in a bad mark
            // 40 bytes in, and the trailing 100 bytes are shorter than a page.
            Codec codec = new CodecMultilogger(Join(MultiloggerRecord(), damaged, cut, new byte[100]), MultiloggerConfig());

            Assert.False(codec.Decode());
            Assert.Contains(codec.ErrorReports, e => e.ErrorCode == ErrorCodes.NoHeaderPage && e.Position == 2 * PAGE);
            Assert.Contains(codec.ErrorReports, e => e.ErrorCode == ErrorCodes.InvalidMark && e.Position == 3 * PAGE + 40);
            Assert.Contains(codec.ErrorReports, e => e.ErrorCode == ErrorCodes.IncompletePage && e.Position == 4 * PAGE);
            // Five analog samples remain, the four good ones plus 24 read before the bad mark, so
            // decoding continues past each fault.
            Assert.Equal(5, codec.RecordData.Samples.OfType<AnalogSample>().Count());
            Assert.Contains("NoHeaderPage", codec.ErrorReportsToString());
        }

        [Fact]
        public void ULoggerRecordDecodesToDeviceChannelsSamplesAndAlarms()
        {
            byte[] data = Join(Page(ULogHead(0, T0, 0, 0x0001, 0x01), Value(1.25f), Value(1.5f),
                Item(0xFFD4, 0x0000, At(2), 0x01), AnalogMark(0xFFC1, At(2)), Value(1.75f),
                Item(0xFFB4, 0x0000, At(3))));
            Codec codec = new CodecULogger(data, ULoggerConfig(), fwVerArr: new byte[] { 1, 2 });

            Assert.True(codec.Decode(), codec.ErrorReportsToString());
            RecordData rec = codec.RecordData;
            Device device = Assert.Single(rec.Devices);
            Assert.IsType<DeviceULogger>(device);
            Assert.Equal(112233, device.SerialNumber);
            Assert.Equal("Boiler", device.Description);
            Assert.Equal(new[] { 9, 2, 1 }, rec.Channels.Select(c => c.PhysicalNumber));
            Assert.Equal("V", Assert.IsType<AnalogChannel>(rec.Channels[2]).QuantityUnit);
            Assert.Equal("closed", Assert.IsType<BinaryChannel>(rec.Channels[1]).StateLTitle);

            var values = rec.Samples.OfType<AnalogSample>().ToList();
            Assert.Equal(new[] { 1.25f, 1.5f, 1.75f }, values.Select(v => v.Value.Value));
            Assert.Equal(new[] { At(0), At(1), At(2) }, values.Select(v => v.DateTime));
            Assert.Equal(new[] { true, false, false }, values.Select(v => v.Interrupt));
            // For ULogger the alarm flag is Alarm1State, set only on the value after the
            // AnalogMark.
            Assert.Equal(new[] { false, false, true }, values.Select(v => v.Alarm1State));
            Assert.Equal(new[] { true, false }, rec.Samples.OfType<BinarySample>().Select(s => s.State));
            Assert.Equal(new[] { "RecOn", "None", "MuteFromDevice" }, rec.Samples.OfType<AlarmSampleULogger>().Select(a => a.AlarmAction.ToString()));
        }

        [Fact]
        public void DamagedULoggerPagesGiveErrorReportsAndTheRestDecodes()
        {
            byte[] good = Page(ULogHead(0, T0, 0, 0, 0x01), Value(1.25f), Item(0xFFD4, 0, At(1)), U16(0), U16(0xFFEE));
            // The good page ends with the same zero word and bad mark, reported at offset 40; page
            // 1 gives Page_NotEnabledDetailMAven and the 10 trailing bytes Page_IncompleteSize.
            Codec codec = new CodecULogger(Join(good, Page(U16(1), U16(0x1234)), new byte[10]), ULoggerConfig());

            Assert.False(codec.Decode());
            Assert.Contains(codec.ErrorReports, e => e.ErrorCode == ErrorCodes.InvalidMark && e.Position == 40);
            Assert.Contains(codec.ErrorReports, e => e.ErrorCode == ErrorCodes.Page_NotEnabledDetailMAven && e.Position == PAGE);
            Assert.Contains(codec.ErrorReports, e => e.ErrorCode == ErrorCodes.Page_IncompleteSize && e.Position == 2 * PAGE);
            // Only the 1.25 read before the bad mark survives.
            Assert.Equal(1.25f, Assert.Single(codec.RecordData.Samples.OfType<AnalogSample>()).Value.Value);
        }

        [Fact]
        public void RSLoggerRecordWithoutTheNativeLibraryFailsWithAnErrorReport()
        {
            Codec codec = new Melvitia.RecordCodecs.RSLogger.CodecRSLogger(new byte[PAGE], new byte[512], 0x0100);

            // The RSLogger codec reports its failure through ErrorReports and an empty sample list
            // rather than by throwing.
            Assert.False(codec.Decode());
            Assert.Contains(codec.ErrorReports, e => e.ErrorCode == ErrorCodes.RSLib_DecodeRecordError);
            Assert.Empty(codec.RecordData.Samples);
        }
    }
}
