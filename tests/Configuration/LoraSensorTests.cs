using System.Globalization;
using Melvitia.Configuration.Types.LoraSensor;
using Xunit;

namespace Melvitia.Tests.Configuration
{
    public class LoraSensorTests
    {
        /// <summary>
        /// The channel summary shows an alarm's hysteresis step in display units with the channel's decimals.
        /// </summary>
        [Fact]
        public void ChannelDataFormatScalesAlarmHysteresisAndDecimals()
        {
            var channel = new ChannelLoraSensor(new ConfigurationLoraSensor()) { DataFormat = 100 };
            AlarmLoraSensor alarm = channel.Alarms[1];
            alarm.Hysteresis = 3;
            string Shown() => alarm.HysteresisRangesCommon[alarm.Hysteresis].ToString($"f{LoraSensorChannelHelper.GetChannelDecimals(channel.DataFormat)}", CultureInfo.InvariantCulture);
            Assert.Equal("0.05", Shown());

            channel.DataFormat = 1;
            Assert.Equal("5", Shown());
        }
    }
}
