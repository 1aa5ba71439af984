using System;
using System.Linq;
using EvdaVan.ConvertUtils;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Xunit;

namespace Melvitia.Tests.Display
{
    public class SgxSensorCurrentMeasuredDataTests
    {
        [Fact]
        public void SgxSensorResponseDecodesToChannelValuesAndAlarms()
        {
            byte[] data = new byte[3 * 5];
            BitConverter.GetBytes(4.25f).CopyTo(data, 0);
            BitConverter.GetBytes(1f).CopyTo(data, 5);
            data[9] = 0x02;                                     // channel 2: alarm 2
            BitConverter.GetBytes(0x7F800005u).CopyTo(data, 10);  // channel 3: no number
            DateTime pcTime = new DateTime(2026, 3, 2, 8, 0, 0);

            var decoded = new SgxSensorCurrentMeassuredDataDecoded(new SgxSensorReadCurrentMeasuredDataResponseData { Data = data }.Data, pcTime);

            Assert.Equal(new[] { 1, 2, 3 }, decoded.Channels.Select(c => c.Number));
            Assert.Equal(4.25f, decoded.GetChannelByNumber(1).Actual.Value);
            var ch2 = (SgxSensorChannelCurrentMeassuredDataDecoded)decoded.GetChannelByNumber(2);
            Assert.False(ch2.Alarm1);
            Assert.True(ch2.Alarm2 && ch2.IsAlarm);
            Assert.Equal(pcTime, ch2.ValuePCTime);
            Assert.Equal(FloatStateEnum.DataError, decoded.GetChannelByNumber(3).Actual.State);
            Assert.False(decoded.Channels.Exists(c => c.Number != 2 && c.IsAlarm));
        }
    }
}
