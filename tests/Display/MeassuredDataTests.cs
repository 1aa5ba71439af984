/*
 * Builds a 213-byte multilogger current-values frame by hand and checks how MeassuredData reads
 * its header, alarm masks and per-channel floats, including one float carrying an error code, and
 * that short frames and out-of-range channels throw.
 */
using System;
using System.Linq;
using EvdaVan.ConvertUtils;
using Melvitia.Display.MultiLoggers;
using Xunit;

namespace Melvitia.Tests.Display
{
    public class MeassuredDataTests
    {
        [Fact]
        public void MultiloggerCurrentValuesGiveValuesStatesAndAlarmFlags()
        {
            byte[] data = new byte[213];
            data[1] = 7;                                                        // configuration number
            BitConverter.GetBytes((ushort)((1 << 7) | (1 << 13))).CopyTo(data, 2);    // logging, memory limit
            BitConverter.GetBytes((uint)(new DateTime(2026, 3, 2, 8, 0, 0) - new DateTime(2000, 1, 1)).TotalSeconds).CopyTo(data, 6);
            // Alarm masks map bit n to zero-based channel n: 0x0004 is bit 2, so only index 2 is
            // in alarm; 0x8000 gives index 15.
            BitConverter.GetBytes((ushort)0x0004).CopyTo(data, 10);             // alarm 1 on channel 3
            BitConverter.GetBytes((ushort)0x8000).CopyTo(data, 12);             // alarm 2 on channel 16
            // Channels start at offset 14 and take 12 bytes each, actual first and min four bytes
            // later: index 2 begins at 14 + 2 * 12 = 38.
            BitConverter.GetBytes(21.5f).CopyTo(data, 14 + 12 * 2);             // channel 3 actual
            BitConverter.GetBytes(1e8f).CopyTo(data, 14 + 12 * 2 + 4);          // min not set
            BitConverter.GetBytes(0x7F800039u).CopyTo(data, 14 + 12 * 15);     // channel 16: no number, code 57

            var m = new MeassuredData(data);

            Assert.Equal(7, m.ConfNumber);
            Assert.Equal(new DateTime(2026, 3, 2, 8, 0, 0), m.Time);
            Assert.True(Numerics.GetBit(m.DeviceState, 7) && Numerics.GetBit(m.DeviceState, 13) && !Numerics.GetBit(m.DeviceState, 12));
            Assert.Equal(new[] { 2 }, Enumerable.Range(0, 16).Where(m.IsAlarm1));
            Assert.Equal(new[] { 15 }, Enumerable.Range(0, 16).Where(m.IsAlarm2));
            Assert.Equal(21.5f, m.ChannelValues[2].Actual.Value);
            Assert.Equal(1e8f, m.ChannelValues[2].Min.Value);
            Assert.Equal(FloatStateEnum.DataError, m.ChannelValues[15].Actual.State);
            Assert.Equal("DataError (57)", m.ChannelValues[15].Actual.ToString());
            Assert.Throws<ArgumentOutOfRangeException>(() => m.IsAlarm1(16));
            // 213 bytes are accepted and 212 refused; index 16 is one past the sixteen alarm bits.
            Assert.Throws<ArgumentOutOfRangeException>(() => new MeassuredData(new byte[212]));
        }
    }
}
