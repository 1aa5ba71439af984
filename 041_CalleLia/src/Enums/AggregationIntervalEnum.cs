/*
 * Aggregation intervals; CommonConsts.AggregationIntervals lists both, OneDay first.
 */
namespace CalleLia.Enums
{
    public enum AggregationIntervalEnum
    {
        OneDay,
        OneHour
    }
}
