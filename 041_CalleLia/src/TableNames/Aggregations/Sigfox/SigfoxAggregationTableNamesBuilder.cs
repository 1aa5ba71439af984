/*
 * A preset aggregation builder for Sigfox: base name "SigfoxReportAggregations", the common
 * intervals, the Sigfox time origins and the allowed evaluation identifiers.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.Sigfox
{
    public class SigfoxAggregationTableNamesBuilder : AggregationTableNamesBuilder
    {
        public SigfoxAggregationTableNamesBuilder() : base(
            "SigfoxReportAggregations", CommonConsts.AggregationIntervals, SigfoxConsts.TimeOrigins,
            CommonConsts.AllowedIntEvalIdents)
        {
        }
    }
}
