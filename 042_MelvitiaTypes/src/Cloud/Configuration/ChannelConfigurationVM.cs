using System.Collections.Generic;

namespace Melvitia.Types.Cloud.Configuration
{
    /// <summary>
    /// One channel of a device configuration as the cloud services take it.
    /// </summary>
    public class ChannelConfigurationVM
    {
        public bool Enabled { get; set; }

        public int BinInputType { get; set; }

        public int BinModeH { get; set; }

        public int BinModeL { get; set; }

        public int SuppressChanges { get; set; }

        /// <summary>
        /// Alarms by number, from 1.
        /// </summary>
        public Dictionary<int, AlarmConfigurationVM> Alarms { get; set; } = new Dictionary<int, AlarmConfigurationVM>();
    }

    public class AlarmConfigurationVM
    {
        public bool Enabled { get; set; }

        public int Delay { get; set; }

        public int Direction { get; set; }

        public int Hysteresis { get; set; }

        public float Limit { get; set; }
    }

    /// <summary>
    /// The user's recalculation settings of a device's channels, kept with its configuration.
    /// </summary>
    public class DeviceUserRecalculationVM
    {
        /// <summary>
        /// The user recalculation of each channel, by channel number.
        /// </summary>
        public Dictionary<byte, UserRecalculationVM> UserRecalculationChannels { get; set; } = new Dictionary<byte, UserRecalculationVM>();
    }

    /// <summary>
    /// A channel's two-point user recalculation: the raw values Raw1 and Raw2 are shown as Final1 and Final2,
    /// the values between them on the line through both points, with the user's unit and decimals.
    /// </summary>
    public class UserRecalculationVM
    {
        public bool IsUsed { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public byte Decimal { get; set; }
        public double Raw1 { get; set; }
        public double Raw2 { get; set; }
        public double Final1 { get; set; }
        public double Final2 { get; set; }

        /// <summary>
        /// Slope of the line: final units per raw unit.
        /// </summary>
        public double GetK()
        {
            return (Final2 - Final1) / (Raw2 - Raw1);
        }

        /// <summary>
        /// The final value of a raw value.
        /// </summary>
        public double RecalculationY(double x)
        {
            return Final1 + (x - Raw1) * GetK();
        }

        /// <summary>
        /// The raw value of a final value.
        /// </summary>
        public double RecalculationX(double y)
        {
            return Raw1 + (y - Final1) / GetK();
        }
    }
}
