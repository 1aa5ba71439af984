/*
 * Maps each IntervalEnum member to a localized label and to its TimeSpan, using two dictionaries
 * keyed by the enum. The labels are public for display, and the durations are reached through two
 * accessors.
 */
using System;
using System.Collections.Generic;

using ResStrLocal = Melvitia.DateTimeUtils.Resources.StrLocal;

namespace Melvitia.DateTimeUtils
{
    public static class IntervalHelper
    {
        /// <summary>
        /// The labels are fetched from resources once, at type initialization, so a later change of
        /// culture does not alter them.
        /// </summary>
        public static readonly Dictionary<IntervalEnum, string> INTERVALS = new Dictionary<IntervalEnum, string>()
        {
            {IntervalEnum._1s, ResStrLocal._1s },
            {IntervalEnum._2s, ResStrLocal._2s },
            {IntervalEnum._3s, ResStrLocal._3s },
            {IntervalEnum._4s, ResStrLocal._4s },
            {IntervalEnum._5s, ResStrLocal._5s },
            {IntervalEnum._10s, ResStrLocal._10s },
            {IntervalEnum._15s, ResStrLocal._15s },
            {IntervalEnum._20s, ResStrLocal._20s },
            {IntervalEnum._30s, ResStrLocal._30s },
            {IntervalEnum._1min, ResStrLocal._1min },
            {IntervalEnum._2min, ResStrLocal._2min },
            {IntervalEnum._3min, ResStrLocal._3min },
            {IntervalEnum._4min, ResStrLocal._4min },
            {IntervalEnum._5min, ResStrLocal._5min },
            {IntervalEnum._10min, ResStrLocal._10min },
            {IntervalEnum._15min, ResStrLocal._15min },
            {IntervalEnum._20min, ResStrLocal._20min },
            {IntervalEnum._30min, ResStrLocal._30min },
            {IntervalEnum._1hour, ResStrLocal._1hour },
            {IntervalEnum._2hour, ResStrLocal._2hour },
            {IntervalEnum._3hour, ResStrLocal._3hour },
            {IntervalEnum._4hour, ResStrLocal._4hour },
            {IntervalEnum._6hour, ResStrLocal._6hour },
            {IntervalEnum._8hour, ResStrLocal._8hour },
            {IntervalEnum._12hour, ResStrLocal._12hour }
        };

        /// <summary>
        /// Every member of IntervalEnum has an entry here and in INTERVALS. A lookup throws
        /// KeyNotFoundException only for an integer cast to the enum outside its members, so a new
        /// member needs an entry in both tables.
        /// </summary>
        private static readonly Dictionary<IntervalEnum, TimeSpan> INTERVAL_TIMESPANS = new Dictionary<IntervalEnum, TimeSpan>()
        {
            {IntervalEnum._1s, new TimeSpan(0, 0,  1) },
            {IntervalEnum._2s, new TimeSpan(0, 0,  2) },
            {IntervalEnum._3s, new TimeSpan(0, 0,  3) },
            {IntervalEnum._4s, new TimeSpan(0, 0,  4) },
            {IntervalEnum._5s, new TimeSpan(0, 0,  5) },
            {IntervalEnum._10s, new TimeSpan(0, 0, 10) },
            {IntervalEnum._15s, new TimeSpan(0, 0, 15) },
            {IntervalEnum._20s, new TimeSpan(0, 0, 20) },
            {IntervalEnum._30s, new TimeSpan(0, 0, 30) },
            {IntervalEnum._1min, new TimeSpan(0, 1,  0) },
            {IntervalEnum._2min, new TimeSpan(0, 2,  0) },
            {IntervalEnum._3min, new TimeSpan(0, 3,  0) },
            {IntervalEnum._4min, new TimeSpan(0, 4,  0) },
            {IntervalEnum._5min, new TimeSpan(0, 5,  0) },
            {IntervalEnum._10min, new TimeSpan(0, 10, 0) },
            {IntervalEnum._15min, new TimeSpan(0, 15, 0) },
            {IntervalEnum._20min, new TimeSpan(0, 20, 0) },
            {IntervalEnum._30min, new TimeSpan(0, 30, 0) },
            {IntervalEnum._1hour, new TimeSpan(1,  0, 0) },
            {IntervalEnum._2hour, new TimeSpan(2,  0, 0) },
            {IntervalEnum._3hour, new TimeSpan(3,  0, 0) },
            {IntervalEnum._4hour, new TimeSpan(4,  0, 0) },
            {IntervalEnum._6hour, new TimeSpan(6,  0, 0) },
            {IntervalEnum._8hour, new TimeSpan(8,  0, 0) },
            {IntervalEnum._12hour, new TimeSpan(12, 0, 0) }
        };

        public static TimeSpan GetIntervalTimeSpan(IntervalEnum interval)
        {
            return INTERVAL_TIMESPANS[interval];
        }

        public static int GetIntervalSeconds(IntervalEnum interval)
        {
            // TotalSeconds is a double, but every entry is a whole number of seconds, so the cast
            // is exact: _12hour gives 43200. The enum's underlying values are positions (_10s is
            // 5), not seconds, so casting the enum itself does not give a duration.
            return (int)(INTERVAL_TIMESPANS[interval].TotalSeconds);
        }

    }
}
