using System.Collections.Generic;

namespace Melvitia.Types.Cloud.Configuration.SgxSensor
{
    /// <summary>
    /// The changes of an SgxSensor configuration sent to the cloud services.
    /// </summary>
    public class SgxSensorConfigurationPatchVM
    {
        public int SendingInterval { get; set; }

        public int CorrectionPress { get; set; }

        public int AtmosphericPress { get; set; }

        /// <summary>
        /// Channels by number.
        /// </summary>
        public Dictionary<int, ChannelConfigurationVM> Channels { get; set; } = new Dictionary<int, ChannelConfigurationVM>();
    }
}
