/*
 * Builds the record table for the new series in two steps. GetRecordHeader turns the record's
 * channels into columns and merges channels of the same kind and physical number across devices.
 * CreateDataGridSource then groups the samples by time and fills one row per time, putting each
 * sample in the column whose MergeChannels holds its channel id. Rows are read through the
 * header's MergeDevices and MergeChannels, so the header must come from the same record.
 */
namespace Melvitia.Record.RecordDataTypes.Calculate
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Melvitia.Record.RecordDataTypes.DataGridModels;
    using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
    using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
    using Melvitia.Record.RecordDataTypes.Models;
    using Melvitia.RecordCodecs;
    using BinaryChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.BinaryChannel;
    using BinarySample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.BinarySample;
    using Channel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;
    using Device = Melvitia.Record.RecordDataTypes.DataGridModels.Device;
    using Sample = Melvitia.RecordCodecs.Sample;
    using SampleWithAlarms = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.SampleWithAlarms;

    /// <summary>
    /// Data source of the record table for the new series (Multilogger, ULogger): one row per sample time,
    /// one column per channel; channels of the same number and kind in the record's devices (each
    /// configuration change starts a device) share a column.
    /// </summary>
    public static class CalculateNewSeriesDeviceData
    {
        /// <summary>
        /// Get head of data grid.
        /// </summary>
        public static Header GetRecordHeader(RecordData aRecordData)
        {
            Header header = new Header();
            // The header shows the last device's settings, but MergeDevices lists every device id,
            // so rows take samples from all of them.
            header.Device = new Device(aRecordData.Devices.LastOrDefault());
            header.Device.MergeDevices = aRecordData.Devices.Select(s => s.Id).ToList();
            // The time column comes first, so channel columns start at cell index 1 in every row.
            header.Device.Columns.Add(new DateTimeColumn());

            uint i = 0;
            foreach (Melvitia.RecordCodecs.Channel recordChannel in aRecordData.Channels)
            {
                var channel = ConvertData.ConvertRecordChannelToGridChannel(recordChannel);
                // ConvertData gives null for kinds the table does not show, so such channels get
                // no column and their samples never reach a row.
                if (channel == null)
                {
                    continue;
                }
                // A column is shared on exact column type plus physical number. Example: analog 1
                // of device A, analog 1 of device B and binary 1 of device B give Column1 with two
                // merged ids and Column2 with one.
                var same = header.Device.Columns.OfType<Channel>().FirstOrDefault(c => c.GetType() == channel.GetType() && c.PhysicalNumber == channel.PhysicalNumber);
                if (same != null)
                {
                    same.MergeChannels.Add(recordChannel.Id);
                    continue;
                }
                // i counts only new columns, so property names run Column1, Column2 and so on,
                // with no gaps for skipped or merged channels.
                i++;
                channel.AddDateTimeRange(new Types.DateTimeRange(aRecordData.MinDateTime, aRecordData.MaxDateTime));
                channel.PropertyNameColumn = $"Column{i}";
                channel.MergeChannels.Add(recordChannel.Id);
                header.Device.Columns.Add(channel);
            }

            return header;
        }

        /// <summary>
        /// Create source for data grid. The filter (date range, channels left out, rows where alarms
        /// change) and the worker (its cancellation ends the rows) may be null.
        /// </summary>
        public static List<object[]> CreateDataGridSource(Header header, FilterModel filterData, RecordData aRecordData, BackgroundWorker worker)
        {
            // A column the filter marks as not selected drops all of its merged ids at once; the
            // filter entry is matched to the column by reference.
            HashSet<int> channelIds = new HashSet<int>(header.Device.Columns.OfType<Channel>()
                .Where(c => filterData == null || !filterData.Channels.Exists(f => f.RecordCodecsChannel == c && !f.IsSelected))
                .SelectMany(c => c.MergeChannels));
            HashSet<int> deviceChannelIds = new HashSet<int>(aRecordData.Channels.Where(c => header.Device.MergeDevices.Contains(c.DeviceId)).Select(c => c.Id));

            // samples stays a lazy query, so it is filtered again for each binary column below and
            // for the grouping.
            IEnumerable<Sample> samples = aRecordData.Samples.Where(s => channelIds.Contains(s.ChannelId) && deviceChannelIds.Contains(s.ChannelId));
            Dictionary<Channel, BinarySample> lastBinarValue = new Dictionary<Channel, BinarySample>();
            if (filterData != null && filterData.DateTimeFilter.IsActive)
            {
                foreach (BinaryChannel bChannel in header.Device.Columns.OfType<BinaryChannel>())
                {
                    // from From on a binary input shows the state of its last sample before From
                    var before = samples.OfType<Melvitia.RecordCodecs.BinarySample>().Where(s => s.DateTime < filterData.DateTimeFilter.From && bChannel.IsInMergeChannels(s.ChannelId)).OrderBy(s => s.DateTime).LastOrDefault();
                    if (before != null)
                    {
                        // The copy has Interrupt false, so the carried state does not mark later
                        // rows as interrupted.
                        lastBinarValue[bChannel] = new BinarySample(before, bChannel) { Interrupt = false };
                    }
                }
                samples = samples.Where(s => filterData.DateTimeFilter.From <= s.DateTime && s.DateTime <= filterData.DateTimeFilter.To);
            }

            Dictionary<Channel, SampleWithAlarms> lastAlarmValue = new Dictionary<Channel, SampleWithAlarms>();
            bool onlyAlarmChanges = filterData != null && filterData.Alarms.IsAlarmChanged;

            List<object[]> dataSource = new List<object[]>();
            // Groups are sorted by time, so carried binary and alarm states always come from
            // earlier times.
            foreach (var group in samples.GroupBy(s => s.DateTime).OrderBy(g => g.Key))
            {
                if (worker != null && worker.CancellationPending)
                {
                    // Cancellation returns the rows built so far.
                    break;
                }

                bool interrupt = group.Any(s => s.Interrupt);
                bool alarmChanged = false;
                // A column with no sample at this time and no carried state stays null.
                object[] row = new object[header.CountColumns];
                int indexCell = -1;
                foreach (var hCh in header.Device.Columns)
                {
                    indexCell++;
                    if (hCh is DateTimeColumn)
                    {
                        row[indexCell] = new DateTimeCell(group.Key) { Interrupt = interrupt };
                        continue;
                    }
                    Channel hChannel = hCh as Channel;
                    // If several merged channels have a sample at the same time, only the first in
                    // the group is shown.
                    Sample recordSample = group.FirstOrDefault(s => hChannel.IsInMergeChannels(s.ChannelId));
                    if (recordSample != null)
                    {
                        var sample = ConvertData.ConvertRecordSampleToGridSample(recordSample, hChannel);
                        row[indexCell] = sample;
                        if (sample is SampleWithAlarms && (sample as SampleWithAlarms).ExistAlarms)
                        {
                            SampleWithAlarms last;
                            SampleWithAlarms current = sample as SampleWithAlarms;
                            // A column's first sample with alarms always counts as a change; after
                            // that, only a different Alarm1State or Alarm2State does. The state is
                            // stored even for rows dropped below, so each comparison is with the
                            // previous time, not the previous shown row.
                            alarmChanged |= !lastAlarmValue.TryGetValue(hChannel, out last) || last.Alarm1State != current.Alarm1State || last.Alarm2State != current.Alarm2State;
                            lastAlarmValue[hChannel] = current;
                        }
                        if (hChannel is BinaryChannel && sample is BinarySample)
                        {
                            lastBinarValue[hChannel] = new BinarySample(sample as BinarySample, hChannel as BinaryChannel) { Interrupt = false };
                        }
                    }
                    else if (hChannel is BinaryChannel && lastBinarValue.ContainsKey(hChannel))
                    {
                        // a binary input keeps its state until its next sample
                        row[indexCell] = lastBinarValue[hChannel];
                    }
                }

                // Example: alarm states A at 10:00, A at 10:01 and B at 10:02 keep the 10:00 and
                // 10:02 rows. An interrupted row is always kept.
                if (onlyAlarmChanges && !alarmChanged && !interrupt)
                {
                    continue;
                }
                dataSource.Add(row);
            }

            return dataSource;
        }
    }
}
