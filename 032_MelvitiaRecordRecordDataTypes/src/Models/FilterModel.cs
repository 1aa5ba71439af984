/*
 * Groups a record filter's three parts: a date range, one entry per channel column, and an alarms
 * filter. The data-driven constructor builds them from the record's time span and the device
 * columns in the header, adding only Channel columns. IsActive reports whether any part narrows
 * the data. IsDefault checks for the default state, in which every ordinary channel is selected,
 * every alarm channel is deselected, and the date and alarms filters are both inactive.
 */
using System.Collections.Generic;

using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.RecordCodecs;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using AlarmChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.AlarmChannel;
using Channel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;

namespace Melvitia.Record.RecordDataTypes.Models
{
    public class FilterModel : ModelBase
    {
        #region Properties

        public DateTimeFilterModel DateTimeFilter
        {
            get;
            private set;
        }

        public List<ChannelFilterModel> Channels
        {
            get;
            private set;
        }

        public AlarmsFilterModel Alarms
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true as soon as one channel entry is deselected, and alarm channels count here
        /// too.
        /// </summary>
        public bool IsFilteredSomeChannel
        {
            get
            {
                foreach (ChannelFilterModel channelFilter in Channels)
                {
                    if (!channelFilter.IsSelected)
                        return true;
                }
                return false;
            }
        }

        public bool IsActive
        {
            get
            {
                // This is the same channel scan as IsFilteredSomeChannel, run after the date and
                // alarm flags.
                if (DateTimeFilter.IsActive || Alarms.IsActive)
                    return true;
                foreach (ChannelFilterModel channelFilter in Channels)
                {
                    if (!channelFilter.IsSelected)
                        return true;
                }
                return false;
            }
        }

        public bool IsDefault
        {
            get
            {
                if (DateTimeFilter.IsActive || Alarms.IsActive) return false;
                foreach (ChannelFilterModel channelFilter in Channels)
                {
                    // && binds tighter than ||, so this returns false on a deselected ordinary
                    // channel or on a selected alarm channel.
                    if (!channelFilter.IsAlarmChannel && !channelFilter.IsSelected || channelFilter.IsAlarmChannel && channelFilter.IsSelected) return false;
                }
                return true;
            }
        }

        #endregion Properties

        #region Constructor

        public FilterModel(DateTimeFilterModel aDateTimeFilter, List<ChannelFilterModel> aChannels, AlarmsFilterModel aAlarms)
        {
            DateTimeFilter = aDateTimeFilter;
            Channels = aChannels;
            Alarms = aAlarms;
        }

        public FilterModel(RecordData aRecordData, Header header, bool aIsDefault)
        {
            // The date range covers the whole record but starts inactive.
            DateTimeFilter = new DateTimeFilterModel(aRecordData.MinDateTime, aRecordData.MaxDateTime, false);
            Channels = new List<ChannelFilterModel>();
            Alarms = new AlarmsFilterModel();
            foreach (ColumnDataGrid column in header.Device.Columns)
            {
                if (column is Channel)
                {
                    if (column is AlarmChannel)
                    {
                        // When aIsDefault is true, alarm channels start deselected, which matches
                        // IsDefault. Ordinary channels always start selected.
                        Channels.Add(new ChannelFilterModel(column as Channel) { IsSelected = !aIsDefault });
                        continue;
                    }
                    Channels.Add(new ChannelFilterModel(column as Channel));
                }
            }
        }

        #endregion Constructor
    }
}
