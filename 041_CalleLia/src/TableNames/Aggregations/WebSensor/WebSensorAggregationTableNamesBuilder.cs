/*
 * A preset aggregation builder for WebSensor: base name "WebSensorReportAggregations", the common
 * intervals, the WebSensor time origins and the allowed evaluation identifiers.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.WebSensor
{
    public class WebSensorAggregationTableNamesBuilder : AggregationTableNamesBuilder
    {
        public WebSensorAggregationTableNamesBuilder() : base(
            "WebSensorReportAggregations", CommonConsts.AggregationIntervals, WebSensorConsts.TimeOrigins,
            CommonConsts.AllowedIntEvalIdents)
        {
        }
    }
}
