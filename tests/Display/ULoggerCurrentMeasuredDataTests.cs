using System;
using System.Linq;
using EvdaVan.ConvertUtils;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Xunit;

namespace Melvitia.Tests.Display
{
    public class ULoggerCurrentMeasuredDataTests
    {
        [Fact]
        public void ULoggerResponseGivesChannelValuesStatesAndAlarms()
        {
            Func<float, byte[]> f = BitConverter.GetBytes;
            byte[][] values = Enumerable.Range(1, 8).Select(i => f(i * 1.5f)).ToArray();
            values[6] = BitConverter.GetBytes(0x7F800005u);                // channel 7: no number, code 5
            var response = new ULoggerReadCurrentMeasuredDataResponseData
            {
                Values = values,
                MinValues = Enumerable.Range(1, 8).Select(i => f(-i)).ToArray(),
                MaxValues = Enumerable.Range(1, 8).Select(i => f(10 * i)).ToArray(),
                Alarm1 = 0x04,                                              // channel 3
                Alarm2 = 0x80,                                              // channel 8
            };
            DateTime pcTime = new DateTime(2026, 3, 2, 8, 0, 0);
            var decoded = new ULoggerCurrentMeasuredDataDecoded();

            decoded.ComputeValues(response, pcTime);

            Assert.Equal(Enumerable.Range(1, 13), decoded.Channels.Select(c => c.Number));
            var ch2 = decoded.GetChannelByNumber(2);
            Assert.Equal(3f, ch2.Actual.Value);
            Assert.Equal(-2f, ch2.Min.Value);
            Assert.Equal(20f, ch2.Max.Value);
            Assert.Equal(pcTime, ch2.ValueTime);
            Assert.Equal(FloatStateEnum.DataError, decoded.GetChannelByNumber(7).Actual.State);
            Assert.Equal(new[] { 3, 8 }, decoded.Channels.Where(c => c.IsAlarm).Select(c => c.Number));
            Assert.True(((ULoggerChannelCurrentMeasuredDataDecoded)decoded.GetChannelByNumber(8)).Alarm2);
            Assert.Null(decoded.GetChannelByNumber(9).Actual);                 // computed: set by the display

            response.MinValues = response.MaxValues = null;                    // basic variant: no min/max
            decoded.ComputeValues(response, pcTime);
            Assert.Null(decoded.GetChannelByNumber(2).Min);
        }
    }
}
