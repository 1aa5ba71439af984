/*
 * A preset precomputed-state builder for WebSensor, using "WebSensorReportPrecompState", the
 * common intervals and the WebSensor time origins.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.WebSensor
{
    public class WebSensorPrecompStateTableNamesBuilder : PrecompStateTableNamesBuilder
    {
        public WebSensorPrecompStateTableNamesBuilder() : base(
            "WebSensorReportPrecompState", CommonConsts.AggregationIntervals, WebSensorConsts.TimeOrigins)
        {
        }
    }
}
