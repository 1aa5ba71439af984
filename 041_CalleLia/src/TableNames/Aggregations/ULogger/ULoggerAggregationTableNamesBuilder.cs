/*
 * A preset aggregation builder for ULogger: base name "ULoggerReportAggregations", the common
 * intervals, the ULogger time origins and the allowed evaluation identifiers.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.ULogger
{
    public class ULoggerAggregationTableNamesBuilder : AggregationTableNamesBuilder
    {
        public ULoggerAggregationTableNamesBuilder() : base(
            "ULoggerReportAggregations", CommonConsts.AggregationIntervals, ULoggerConsts.TimeOrigins,
            CommonConsts.AllowedIntEvalIdents)
        {
        }
    }
}
