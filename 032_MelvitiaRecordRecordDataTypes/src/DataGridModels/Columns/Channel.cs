/*
 * Base grid column for one recorded channel, copying the physical number and description from the
 * codec channel. It keeps two lists that start empty: merged channel ids and time ranges. Callers
 * fill MergeChannels through the returned list itself, since there is no add method for ids, and
 * add ranges with AddDateTimeRange. The query methods then test by id, by instant or by range
 * against those lists.
 */
using Melvitia.RecordCodecs;
using Melvitia.Types;
using System;
using System.Collections.Generic;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    public class Channel : ColumnDataGrid
    {
        public int PhysicalNumber { get; set; }

        List<int> mergeChannels = new List<int>();

        List<DateTimeRange> mergeDateTimeRanges = new List<DateTimeRange>();

        public string Description { get; set; }

        public List<int> MergeChannels
        {
            get
            {
                return mergeChannels;
            }
        }

        /// <summary>
        /// True only with two or more ids, so a single id is not a merge.
        /// </summary>
        public bool IsMargeChannels
        {
            get
            {
                return (mergeChannels.Count > 1);
            }
        }

        public Channel(RecordCodecs.Channel channel)
        {
            PhysicalNumber = channel.PhysicalNumber;
            Description = channel.Description;
        }

        public bool IsInMergeChannels(int idChannel)
        {
            return mergeChannels.Exists(ch => { return ch == idChannel; });
        }

        public void AddDateTimeRange(DateTimeRange aDateTimeRange)
        {   
            mergeDateTimeRanges.Add(aDateTimeRange);
        }

        /// <summary>
        /// Returns false while no ranges have been added.
        /// </summary>
        public bool IsInDateTimeRanges(DateTime aDateTime)
        {           
            foreach(var dateTimeRange in mergeDateTimeRanges)
            {
                if (dateTimeRange.IsInRange(aDateTime))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A range matches when IsInRange holds in either direction against any stored range; with
        /// no stored ranges the result is false.
        /// </summary>
        public bool IsIntersectionRange(DateTimeRange aDateTimeRange)
        {
            foreach (var dateTimeRange in mergeDateTimeRanges)
            {
                if(dateTimeRange.IsInRange(aDateTimeRange))
                {
                    return true;
                }

                if(aDateTimeRange.IsInRange(dateTimeRange))
                {
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
