using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// Information about a LoraSensor channel derived from its settings.
    /// </summary>
    public static class LoraSensorChannelHelper
    {
        /// <summary>
        /// Number of decimal places of a channel value for its data format, as for the SgxSensor.
        /// </summary>
        public static byte GetChannelDecimals(int aValuesFormat)
        {
            return SgxSensorChannelHelper.GetChannelDecimals(aValuesFormat);
        }
    }
}
