/*
 * Translates a nullable device series value into its DevSeriesEnum counterpart.
 */
using TransferJSONProtocolLibrary.DataTypes;

using CalleLia.Enums;

namespace CalleLia.Converters.CC_CV_Converters
{
    public static class SerieConvert
    {
        /// <summary>
        /// Only Sigfox, ULogger and WifiSensor have a counterpart. Null and any other series value
        /// fall through every check and give Undef rather than throwing.
        /// </summary>
        public static DevSeriesEnum CCToCV(DeviceSerieEnum? deviceSerie)
        {
            if (deviceSerie != null)
            {
                if (deviceSerie == DeviceSerieEnum.Sigfox)
                {
                    return DevSeriesEnum.Sigfox;
                }
                else
                {
                    if (deviceSerie == DeviceSerieEnum.ULogger)
                    {
                        return DevSeriesEnum.ULogger;
                    }
                    else
                    {
                        if (deviceSerie == DeviceSerieEnum.WifiSensor)
                        {
                            return DevSeriesEnum.Wifi;
                        }
                    }
                }
            }

            return DevSeriesEnum.Undef;
        }
    }
}
