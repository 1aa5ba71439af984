/*
 * A preset aggregation builder for WifiSensor: base name "WifiSensorReportAggregations", the
 * common intervals, the WifiSensor time origins and the allowed evaluation identifiers.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.WifiSensor
{
    public class WifiSensorAggregationTableNamesBuilder : AggregationTableNamesBuilder
    {
        public WifiSensorAggregationTableNamesBuilder() : base(
            "WifiSensorReportAggregations", CommonConsts.AggregationIntervals, WifiSensorConsts.TimeOrigins,
            CommonConsts.AllowedIntEvalIdents)
        {
        }
    }
}
