/*
 * Formats serial numbers and sorts device series into two groups. IsKeyIdentMelvitiaSN is true for
 * Sigfox, ULogger, WifiSensor and LoraSensor and false for every other serie.
 */
using CalleLia.Enums;

namespace CalleLia.Helpers
{
    public static class MelvitiaDeviceHelper
    {
        public static string GetSnAsStr(int sn)
        {
            // Pads to at least eight digits, so 1234 gives "00001234" and -5 gives "-00000005".
            // Longer numbers are kept whole.
            return string.Format("{0:00000000}", sn);
        }

        public static bool IsKeyIdentMelvitiaSN(DeviceSerieEnum serie)
        {
            switch (serie)
            {
                case DeviceSerieEnum.Sigfox:
                case DeviceSerieEnum.ULogger:
                case DeviceSerieEnum.WifiSensor:
                case DeviceSerieEnum.LoraSensor:
                    return true;
                default:
                    return false;
            }
        }
    }
}
