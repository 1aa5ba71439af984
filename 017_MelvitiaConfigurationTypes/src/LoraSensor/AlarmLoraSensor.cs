using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// Configuration of one alarm limit on a LoraSensor channel: the SgxSensor alarm (enable, direction,
    /// delay, hysteresis steps scaled by the channel's data format), as the repo gives no LoraSensor steps.
    /// </summary>
    public class AlarmLoraSensor : AlarmSgxSensor
    {
        /// <summary>
        /// New instance of the AlarmLoraSensor class.
        /// </summary>
        /// <param name="aParentConfiguration">Parent configuration object.</param>
        public AlarmLoraSensor(Configuration aParentConfiguration)
            : base(aParentConfiguration, SgxSensorChannelTypeEnum.none)
        {
        }
    }
}
