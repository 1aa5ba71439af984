/*
 * Builds maps from an aggregation interval length and a time origin to table names.
 * TableNamesBuilder walks every interval and origin pair, turns each into suffixes through the
 * converters, and asks the subclass for the value. That value is one name for precomputed-state
 * tables, or one name per evaluation identifier for aggregation tables. Each name is the base name
 * followed by the interval suffix and the origin suffix.
 */
using System;
using System.Collections.Generic;
using CalleLia.Consts;
using CalleLia.Converters;
using CalleLia.Enums;

namespace CalleLia.TableNames.Aggregations
{
    /// <summary>
    /// The Tuple base gives value equality and hashing on the span and the origin, so a freshly
    /// built key finds an entry stored under an equal pair.
    /// </summary>
    public class TableNamesKey
        : Tuple<TimeSpan, TimeOriginEnum>
    {
        public TableNamesKey(
            TimeSpan item1,
            TimeOriginEnum item2
        )
            : base(item1, item2)
        { }
    }
    
    public class TableNames<TValue>
        : Dictionary<TableNamesKey, TValue>
    { }

    public class PrecompStateTableNames
        : TableNames<string>
    { }

    public class AggregationTableNames
        : TableNames<Dictionary<int, string>>
    { }

    public abstract class TableNamesBuilder<TItem, TSet>
        where TSet : TableNames<TItem>, new()
    {
        protected string baseName;
        protected AggregationIntervalEnum[] intervals;
        protected TimeOriginEnum[] timeOrigins;

        protected abstract TItem CreateItem(string intervalSuffix, string timeOriginSuffix);

        public TableNamesBuilder
        (
            string baseName,
            AggregationIntervalEnum[] intervals,
            TimeOriginEnum[] timeOrigins
        )
        {
            this.baseName = baseName;
            this.intervals = intervals;
            this.timeOrigins = timeOrigins;
        }

        /// <summary>
        /// Returns a new map on each call. A duplicate pair, such as two intervals converting to
        /// the same TimeSpan or a repeated origin, makes Add throw ArgumentException.
        /// </summary>
        public TSet Build()
        {
            var retVal = new TSet();

            foreach (AggregationIntervalEnum interval in intervals)
            {
                // The key uses the interval's TimeSpan while the name uses its suffix, so lookups
                // are made by span.
                AggregationIntervalConverter.GetValues(interval, out string intervalSuffix, out TimeSpan timeSpan);

                foreach (TimeOriginEnum timeOrigin in timeOrigins)
                {
                    var timeOriginSuffix = TimeOriginConverter.GetAzureTableSuffix(timeOrigin);

                    retVal.Add(new TableNamesKey(timeSpan, timeOrigin), CreateItem(intervalSuffix, timeOriginSuffix));
                }
            }

            return retVal;
        }
    }

    public class PrecompStateTableNamesBuilder
        : TableNamesBuilder<string, PrecompStateTableNames>
    {
        /// <summary>
        /// Plain concatenation with no separator, so base "Rep" with suffixes "A" and "B" gives
        /// "RepAB".
        /// </summary>
        protected override string CreateItem(
            string intervalSuffix,
            string timeOriginSuffix
        ) =>
            baseName + intervalSuffix + timeOriginSuffix;

        public PrecompStateTableNamesBuilder
        (
            string baseName,
            AggregationIntervalEnum[] intervals,
            TimeOriginEnum[] timeOrigins
        )
            : base(baseName, intervals, timeOrigins)
        { }
    }

    public class AggregationTableNamesBuilder
        : TableNamesBuilder<Dictionary<int, string>, AggregationTableNames>
    {
        /// <summary>
        /// Assigned after the base constructor finishes, which is safe because only Build reads it
        /// through CreateItem.
        /// </summary>
        private int[] intEvalIdentList;

        /// <summary>
        /// Appends each identifier's digits after both suffixes, so identifiers {1, 2} give
        /// "RepAB1" and "RepAB2". A repeated identifier makes Add throw.
        /// </summary>
        protected override Dictionary<int, string> CreateItem(
            string intervalSuffix,
            string timeOriginSuffix
        )
        {
            var retVal = new Dictionary<int, string>();

            foreach (int intEvalIdentTmp in intEvalIdentList)
                retVal.Add(intEvalIdentTmp, $"{baseName}{intervalSuffix}{timeOriginSuffix}{intEvalIdentTmp}");

            return retVal;
        }

        public AggregationTableNamesBuilder
        (
            string baseName,
            AggregationIntervalEnum[] intervals,
            TimeOriginEnum[] timeOrigins,
            int[] intEvalIdentList
        )
            : base(baseName, intervals, timeOrigins)
        {
            this.intEvalIdentList = intEvalIdentList;
        }
    }
}
