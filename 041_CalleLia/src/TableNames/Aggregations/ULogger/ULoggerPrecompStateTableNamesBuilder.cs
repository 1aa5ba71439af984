/*
 * A preset precomputed-state builder for ULogger, using "ULoggerReportPrecompState", the common
 * intervals and the ULogger time origins.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.ULogger
{
    public class ULoggerPrecompStateTableNamesBuilder : PrecompStateTableNamesBuilder
    {
        public ULoggerPrecompStateTableNamesBuilder() : base(
            "ULoggerReportPrecompState", CommonConsts.AggregationIntervals, ULoggerConsts.TimeOrigins)
        {
        }
    }
}
