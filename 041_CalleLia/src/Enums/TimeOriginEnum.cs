/*
 * Time origin choices; each serie's TimeOrigins array lists both, DeviceTime first.
 */
namespace CalleLia.Enums
{
    public enum TimeOriginEnum
    {
        DeviceTime,
        ArrivalTime
    }
}
