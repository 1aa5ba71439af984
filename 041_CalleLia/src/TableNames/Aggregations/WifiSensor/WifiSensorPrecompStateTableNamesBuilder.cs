/*
 * A preset precomputed-state builder for WifiSensor, using "WifiSensorReportPrecompState", the
 * common intervals and the WifiSensor time origins.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.WifiSensor
{
    public class WifiSensorPrecompStateTableNamesBuilder : PrecompStateTableNamesBuilder
    {
        public WifiSensorPrecompStateTableNamesBuilder() : base(
            "WifiSensorReportPrecompState", CommonConsts.AggregationIntervals, WifiSensorConsts.TimeOrigins)
        {
        }
    }
}
