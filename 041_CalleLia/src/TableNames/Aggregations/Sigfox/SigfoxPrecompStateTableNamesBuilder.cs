/*
 * A preset precomputed-state builder for Sigfox, using "SigfoxReportPrecompState", the common
 * intervals and the Sigfox time origins.
 */
using CalleLia.Consts;
using CalleLia.TableNames.Aggregations;

namespace CalleLia.TableNames.Aggregations.Sigfox
{
    public class SigfoxPrecompStateTableNamesBuilder : PrecompStateTableNamesBuilder
    {
        public SigfoxPrecompStateTableNamesBuilder() : base(
            "SigfoxReportPrecompState", CommonConsts.AggregationIntervals, SigfoxConsts.TimeOrigins)
        {
        }
    }
}
