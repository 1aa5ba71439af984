/*
 * Named fixed intervals, one second to twelve hours; IntervalHelper maps them to TimeSpans.
 */
namespace Melvitia.DateTimeUtils
{
    public enum IntervalEnum
    {
        _1s, _2s, _3s, _4s, _5s, _10s, _15s, _20s, _30s,
        _1min, _2min, _3min, _4min, _5min, _10min, _15min, _20min, _30min,
        _1hour, _2hour, _3hour, _4hour, _6hour, _8hour, _12hour
    }
}
