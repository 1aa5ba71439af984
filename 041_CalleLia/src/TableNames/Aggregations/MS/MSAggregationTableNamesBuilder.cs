/*
 * A preset aggregation builder for MS: base name "MSReportAggregations", the common intervals, the
 * MS time origins and the allowed evaluation identifiers.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.MS
{
    public class MSAggregationTableNamesBuilder : AggregationTableNamesBuilder
    {
        public MSAggregationTableNamesBuilder() : base(
            "MSReportAggregations", CommonConsts.AggregationIntervals, MSConsts.TimeOrigins,
            CommonConsts.AllowedIntEvalIdents)
        {
        }
    }
}
