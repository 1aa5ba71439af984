/*
 * Checks the Commeter range model against the RSLogger one. Its record types must be exactly
 * common and then manual. Its interval choices must be the RSLogger intervals, in the same order,
 * with 20 and 30 removed.
 */
using System.Linq;
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Configuration.Types.Ranges.Commeter;
using Melvitia.Configuration.Types.Ranges.RSLogger;
using Melvitia.Configuration.Types.RSLogger;
using Xunit;

namespace Melvitia.Tests.Configuration
{
    public class CommeterTests
    {
        [Fact]
        public void CommeterRecordChoicesArePeriodicOrManualAtTheRSLoggerIntervalsWithout20And30Seconds()
        {
            var ranges = new CommeterRangesModel(new ConfigurationCommeter());
            Assert.Equal(new[] { RecordTypeCommeterEnum.common, RecordTypeCommeterEnum.manual }, ranges.RecordTypeList.Keys.ToArray());

            var rsLoggerIntervals = new RSLoggerRangesModel(new ConfigurationRSLogger()).RecordInterval;
            Assert.Equal(rsLoggerIntervals.Keys.Except(new[] { 20, 30 }).ToArray(), ranges.RecordInterval.Keys.ToArray());
            // Labels are compared key by key, so an interval with a different label fails even
            // when the list of keys matches.
            Assert.All(ranges.RecordInterval, i => Assert.Equal(rsLoggerIntervals[i.Key], i.Value));
        }
    }
}
