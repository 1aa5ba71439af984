/*
 * Maps each aggregation interval to a pair made of a table-name suffix and the time span that one
 * aggregate covers. Both values sit in one static lookup table, which both public getters and
 * GetValues read through Get. An interval that is not a declared enum member throws
 * NotImplementedException instead of returning a default, and so does a declared member that has
 * no table entry.
 */
using System;
using System.Collections.Generic;

using CalleLia.Enums;

namespace CalleLia.Converters
{
    public static class AggregationIntervalConverter
    {
        private static readonly DataTable dataTable = new DataTable() {
            { AggregationIntervalEnum.OneDay, new Tuple<string, TimeSpan>("", new TimeSpan(1, 0, 0, 0)) },
            { AggregationIntervalEnum.OneHour, new Tuple<string, TimeSpan>("1h", new TimeSpan(0, 1, 0, 0)) },
        };

        private class DataTable : Dictionary<AggregationIntervalEnum, Tuple<string, TimeSpan>>
        {
        }

        /// <summary>
        /// Enum membership is checked before the lookup so the two failure cases give different
        /// messages. For example, a value cast from an undeclared integer fails the first check and
        /// never reaches the table.
        /// </summary>
        private static Tuple<string, TimeSpan> Get(AggregationIntervalEnum interval)
        {
            if (Enum.IsDefined(typeof(AggregationIntervalEnum), interval) == true)
            {
                if (dataTable.TryGetValue(interval, out Tuple<string, TimeSpan> value) == true)
                {
                    return value;
                }

                throw new NotImplementedException($"'{nameof(AggregationIntervalConverter)}.{nameof(dataTable)}' doesn't contain an entry for the value '{Enum.GetName(typeof(AggregationIntervalEnum), interval)}'.");
            }
            throw new NotImplementedException($"'{nameof(AggregationIntervalEnum)}' doesn't contain a member for the value '{interval}'.");
        }

        public static string GetAzureTableSuffix(AggregationIntervalEnum interval) { return Get(interval).Item1; }
        public static TimeSpan GetIntervalRange(AggregationIntervalEnum interval) { return Get(interval).Item2; }

        /// <summary>
        /// Reads the table once and hands out both parts, instead of two separate lookups through
        /// the single-value getters.
        /// </summary>
        public static void GetValues(AggregationIntervalEnum interval, out string azureTableSuffix, out TimeSpan intervalRange)
        {
            Tuple<string, TimeSpan> values = Get(interval);
            azureTableSuffix = values.Item1;
            intervalRange = values.Item2;
        }
    }
}
