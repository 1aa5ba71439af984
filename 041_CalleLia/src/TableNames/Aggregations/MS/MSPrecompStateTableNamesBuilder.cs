/*
 * A preset precomputed-state builder for MS, using "MSReportPrecompState", the common intervals
 * and the MS time origins.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.MS
{
    public class MSPrecompStateTableNamesBuilder : PrecompStateTableNamesBuilder
    {
        public MSPrecompStateTableNamesBuilder() : base(
            "MSReportPrecompState", CommonConsts.AggregationIntervals, MSConsts.TimeOrigins)
        {
        }
    }
}
