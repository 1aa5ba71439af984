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
    }
}
