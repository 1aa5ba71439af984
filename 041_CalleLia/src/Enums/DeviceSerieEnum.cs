/*
 * Device series; values follow declaration order, Sigfox 0 to LoraSensor 5.
 */
namespace CalleLia.Enums
{
    public enum DeviceSerieEnum
    {
        Sigfox,
        ULogger,
        WifiSensor,
        WebSensor,
        MS,
        LoraSensor
    }
}
