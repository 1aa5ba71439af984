/*
 * Builds the rows of a data grid from a record. GetRecordHeader turns the record's devices and
 * channels into a header with a date-time column followed by one column per channel that the
 * converter accepts. CreateDataGridSource uses that header to produce at most one object row per
 * distinct sample timestamp, in ascending order. PrepareData joins devices, channels and samples
 * into channel/sample pairs, optionally limited to a date window, and seeds the last binary values
 * and first-row flag that CreateDataGridSource then updates row by row. Column order and each
 * column's MergeChannels and MergeDevices drive every lookup, so the header passed in must match
 * the record.
 */
namespace Melvitia.Record.RecordDataTypes.Calculate
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melvitia.Record.RecordDataTypes.DataGridModels;
    using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
    using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
    using Melvitia.Record.RecordDataTypes.Models;
    using Melvitia.RecordCodecs;
    using AnalogChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.AnalogChannel;
    using BinaryChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.BinaryChannel;
    using InterruptSample = Melvitia.RecordCodecs.InterruptSample;
    using SampleWithAlarms = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.SampleWithAlarms;
    using AnalogSample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.AnalogSample;
    using BinarySample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.BinarySample;
    using Channel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;
    using Device = Melvitia.Record.RecordDataTypes.DataGridModels.Device;
    using Sample = Melvitia.RecordCodecs.Sample;

    /// <summary>
    /// Class of methods that calculate data source of data grid.
    /// </summary>
    public static class CalculateRSLoggerSeriesDeviceData
    {
        /// <summary>
        /// Get head of data grid.
        /// </summary>
        /// <param name="aRecordData">Record data.</param>
        /// <returns>Header of record.</returns>
        public static Header GetRecordHeader(RecordData aRecordData)
        {
            Header header = new Header();
            // The header device is built from the last device in the record, but MergeDevices
            // lists the ids of every device, so PrepareData later keeps samples from all of them.
            header.Device = new Device(aRecordData.Devices.LastOrDefault());
            
            header.Device.MergeDevices = aRecordData.Devices.Select(s => s.Id).ToList();
            header.Device.Columns.Add(new DateTimeColumn());

            // i counts every record channel, including ones the converter rejects, so column names
            // follow the channel's position in Channels rather than the column index: with three
            // channels where the second converts to null, the columns are Column1 and Column3.
            uint i = 0;
            foreach (Melvitia.RecordCodecs.Channel recordChannel in aRecordData.Channels)
            {
                i++;
                var channel = ConvertData.ConvertRecordChannelToGridChannel(recordChannel);
                if (channel != null)
                {
                    // Every channel column gets the whole record's span, MinDateTime to
                    // MaxDateTime, as its range.
                    channel.AddDateTimeRange(new Types.DateTimeRange(aRecordData.MinDateTime, aRecordData.MaxDateTime));
                    channel.PropertyNameColumn = $"Column{i}";
                    // The record channel id put into MergeChannels is what later matches samples
                    // to this column.
                    channel.MergeChannels.Add(recordChannel.Id);
                    header.Device.Columns.Add(channel);
                }
            }

            return header;
        }

        /// <summary>
        /// Create source for data grid.
        /// </summary>
        /// <param name="header">Header of data grid.</param>
        /// <param name="filterData">Filter of data.</param>
        /// <param name="aRecordData">Record data.</param>
        /// <returns>Records in data grid.</returns>
        public static List<object[]> CreateDataGridSource(Header header, FilterModel filterData, RecordData aRecordData)
        {
            // PrepareData returns channel id and sample pairs, plus the seeded binary values and
            // first-row flag that the loop below changes as it goes.
            var data = PrepareData(header, aRecordData, filterData, out Dictionary<Channel, BinarySample> lastBinarValue, out bool isFirstRow);          

            // When some channel is filtered, keep samples whose channel belongs to a header
            // column, plus interrupt samples chosen by the column kinds left: only analog columns
            // keep interrupts whose cause is not binary, only binary columns keep binary-cause
            // interrupts, and a mix keeps all interrupts.
            if (filterData != null && filterData.IsFilteredSomeChannel)
            {
                if (header.Device.Columns.Exists(ch => ch is AnalogChannel) && (!header.Device.Columns.Exists(ch => ch is BinaryChannel)))
                {
                    data = data.Where(d => header.Device.Columns.Exists(hCh => (hCh is Channel && (hCh as Channel).IsInMergeChannels(d.ChannelID)) || (d.Sample is InterruptSample && (d.Sample as InterruptSample).Cause != InterruptCause.Binary)));
                }
                else if (header.Device.Columns.Exists(ch => ch is BinaryChannel) && !header.Device.Columns.Exists(ch => ch is AnalogChannel))
                {
                    data = data.Where(d => header.Device.Columns.Exists(hCh => (hCh is Channel && (hCh as Channel).IsInMergeChannels(d.ChannelID)) || (d.Sample is InterruptSample && (d.Sample as InterruptSample).Cause == InterruptCause.Binary)));
                }
                else
                {
                    data = data.Where(d => header.Device.Columns.Exists(hCh => (hCh is Channel && (hCh as Channel).IsInMergeChannels(d.ChannelID)) || d.Sample is InterruptSample));
                }
            }

            // Samples are grouped by exact timestamp and sorted ascending, and each group yields
            // at most one row.
            var groupsOfDate = data.GroupBy(d => d.Sample.DateTime).OrderBy(g => g.Key).Select(g => new { Datum = g.Key, Zbytek = g });
            
            // Both dictionaries map a channel id to its sample in the current and the previously
            // processed timestamp, and they are rotated at the start of each group.
            Dictionary<int, Sample> lastSampleInPreviousDate = null;
            Dictionary<int, Sample> lastSampleInDate = null;

            List<object[]> dataSource = new List<object[]>();
            foreach (var group in groupsOfDate)
            {
                // A group stamped with the fixed DateTime compared here yields no row and does not
                // rotate the dictionaries.
                if (group.Datum.Equals(new DateTime(1899, 12, 30, 0, 0, 0)) == false)
                {
                    lastSampleInPreviousDate = lastSampleInDate;
                    lastSampleInDate = new Dictionary<int, Sample>();
                    foreach (var item in group.Zbytek)
                    {
                        // Only the first sample of each channel in a group is kept; later samples
                        // of that channel at the same timestamp are ignored.
                        if (!lastSampleInDate.ContainsKey(item.ChannelID))
                        {
                            lastSampleInDate.Add(item.ChannelID, item.Sample);
                        }
                    }

                    bool interrupt = false;
                    // The row's interrupt flag is the Interrupt property of the first interrupt
                    // sample in the group, or false when there is none.
                    var interruptSample = group.Zbytek.FirstOrDefault(ch => ch.Sample is InterruptSample);
                    if (interruptSample != null)
                    {
                        interrupt = (interruptSample.Sample as InterruptSample).Interrupt;
                    }

                    // While isFirstRow holds, the first group is always marked interrupted because
                    // no previous timestamp exists; on the next group the row is marked
                    // interrupted if the previous group had no analog sample and this one has, and
                    // only then is isFirstRow cleared, so the flag covers two groups.
                    if (isFirstRow)
                    {
                        if ((lastSampleInPreviousDate == null) && (lastSampleInDate != null))
                        {
                            interrupt = true;
                        }
                        else
                        {
                            if (lastSampleInPreviousDate.Values.FirstOrDefault(ch => ch is Melvitia.RecordCodecs.AnalogSample) == null && lastSampleInDate.Values.FirstOrDefault(ch => ch is Melvitia.RecordCodecs.AnalogSample) != null)
                            {
                                interrupt = true;
                            }
                            isFirstRow = false;
                        }
                    }
                    else
                    {
                        // After the first rows, an interrupt resets binary carry-over when binary
                        // columns exist and the previous timestamp had no interrupt sample or its
                        // first interrupt's cause was not binary: every binary column's last value
                        // becomes null, so its cells stay empty until a new binary sample arrives.
                        if (interrupt)
                        {
                            if (header.Device.Columns.Exists(ch => ch is BinaryChannel))
                            {
                                if ((lastSampleInPreviousDate == null) || (lastSampleInPreviousDate.Values.FirstOrDefault(ch => ch is InterruptSample) == null || (lastSampleInPreviousDate.Values.FirstOrDefault(ch => ch is InterruptSample) as InterruptSample).Cause != InterruptCause.Binary))
                                {
                                    lastBinarValue.Clear();
                                    foreach (DataGridModels.Columns.ColumnDataGrid column in header.Device.Columns)
                                    {
                                        if (column is BinaryChannel)
                                        {
                                            lastBinarValue.Add(column as BinaryChannel, null);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (filterData != null)
                    {
                        // Alarm-change filtering applies only to rows that are not interrupted,
                        // and only when the filter is active.
                        if (filterData.IsActive && !interrupt)
                        {
                            if (filterData.Alarms.IsAlarmChanged)
                            {
                                bool alarmChanged = false;
                                if (lastSampleInPreviousDate != null)
                                {
                                    int i = -1;
                                    // For each channel column, the group's sample is compared with
                                    // the previous timestamp's sample of the column's first merged
                                    // channel; a change counts only when both convert to
                                    // SampleWithAlarms, both have ExistAlarms, and Alarm1State or
                                    // Alarm2State differs.
                                    foreach (var hCh in header.Device.Columns)
                                    {
                                        i++;
                                        if (hCh is Channel)
                                        {
                                            Channel hChannel = hCh as Channel;
                                            var channel = group.Zbytek.FirstOrDefault(w => hChannel.MergeChannels.Contains(w.ChannelID));
                                            lastSampleInPreviousDate.TryGetValue(hChannel.MergeChannels.FirstOrDefault(), out Sample sampleInPreviousDate);

                                            if (channel != null && sampleInPreviousDate != null)
                                            {
                                                var prevoiusSample = ConvertData.ConvertRecordSampleToGridSample(sampleInPreviousDate, hCh as Channel);
                                                var currentSample = ConvertData.ConvertRecordSampleToGridSample(channel.Sample, hCh as Channel);

                                                if (prevoiusSample is SampleWithAlarms && currentSample is SampleWithAlarms)
                                                {
                                                    var alarmPrev = prevoiusSample as SampleWithAlarms;
                                                    var alarmCurr = currentSample as SampleWithAlarms;
                                                    if (alarmPrev.ExistAlarms && alarmCurr.ExistAlarms)
                                                    {
                                                        alarmChanged |= (alarmPrev.Alarm1State != alarmCurr.Alarm1State) || (alarmPrev.Alarm2State != alarmCurr.Alarm2State);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With no previous timestamp there is nothing to compare, so
                                    // the row counts as changed and is kept.
                                    alarmChanged = true;
                                }

                                if (!alarmChanged)
                                {
                                    // The row is dropped, but the dictionaries were already
                                    // rotated, so the next group is compared with this skipped
                                    // timestamp rather than with the last shown row.
                                    continue;
                                }
                            }
                        }
                    }

                    // Cells follow header column order, so the DateTimeColumn added first by
                    // GetRecordHeader lands in cell 0.
                    object[] row = new object[header.CountColumns];
                    int indexCell = -1;
                    foreach (var hCh in header.Device.Columns)
                    {
                        indexCell++;
                        if (hCh is DateTimeColumn)
                        {
                            var dateTimeCell = new DateTimeCell(group.Datum);
                            dateTimeCell.Interrupt = interrupt;
                            row[indexCell] = dateTimeCell;
                        }
                        else if (hCh is Channel)
                        {
                            Channel hChannel = hCh as Channel;

                            // A cell takes the first sample in the group from any of the column's
                            // merged channels; a non-binary column with no sample keeps a null
                            // cell.
                            var channel = group.Zbytek.FirstOrDefault(w => hChannel.MergeChannels.Contains(w.ChannelID));

                            if (channel != null)
                            {
                                var sample = ConvertData.ConvertRecordSampleToGridSample(channel.Sample, hChannel);
                                if (header.Device.Kind == CodecsSettings.DeviceTypeID.RSLogger_Thermohygrometer && hChannel.PhysicalNumber == (int)CodecsSettings.ThermohygrometerMeasuringChannel.Sensor3 && sample is AnalogSample && (sample as AnalogSample).Value.State == EvdaVan.ConvertUtils.FloatStateEnum.Normal && (sample as AnalogSample).Value.Value < 10)
                                {
                                    (sample as AnalogSample).Value = new Types.FloatAndStateCommon(17.0f) ;
                                }

                                // Each sample cell carries the row's interrupt flag, matching the
                                // date-time cell.
                                sample.Interrupt = interrupt;
                                row[indexCell] = sample;

                                if (hChannel is BinaryChannel && sample is BinarySample)
                                {
                                    // A copy with Interrupt false is stored, so when later rows
                                    // repeat this binary value they don't inherit this row's
                                    // interrupt mark.
                                    lastBinarValue[hChannel] = new BinarySample(sample as BinarySample, hChannel as BinaryChannel){Interrupt = false};
                                }
                            }
                            else
                            {
                                if (hChannel is BinaryChannel)
                                {
                                    // A binary column with no sample at this timestamp repeats its
                                    // last known value, which is null after an interrupt reset and
                                    // absent if no binary value was ever seen.
                                    if (lastBinarValue.ContainsKey(hChannel))
                                    {
                                        row[indexCell] = lastBinarValue[hChannel];
                                    }
                                    else
                                    {
                                        row[indexCell] = null;
                                    }
                                }
                            }
                        }
                    }
                    dataSource.Add(row);
                }
            }

            return dataSource;
        } 

        /// <summary>
        /// Builds the channel id and sample pairs for the header's devices and initialises the
        /// carry-over state: lastBinarValue starts empty and isFirstRow true unless the date filter
        /// seeds them.
        /// </summary>
        private static IEnumerable<dynamic> PrepareData(Header header, RecordData aRecordData, FilterModel filterData, out Dictionary<Channel, BinarySample> lastBinarValue, out bool isFirstRow)
        {
            lastBinarValue = new Dictionary<Channel, BinarySample>();
            isFirstRow = true;

            IEnumerable<dynamic> dataSource;
            // Without an active date filter, all samples of channels belonging to devices in
            // MergeDevices are taken; ToList runs the join once, so the repeated enumerations in
            // CreateDataGridSource don't repeat it.
            if (filterData == null || !filterData.DateTimeFilter.IsActive)
            {
                dataSource = (from device in aRecordData.Devices
                             where header.Device.MergeDevices.Contains(device.Id)
                             join channel in aRecordData.Channels on device.Id equals channel.DeviceId
                             join sample in aRecordData.Samples on channel.Id equals sample.ChannelId
                             select new { ChannelID = channel.Id, Sample = sample }).ToList();
            }
            else
            {
                DateTime fromDateTime = filterData.DateTimeFilter.From;
                DateTime toDateTime = filterData.DateTimeFilter.To;

                // With the date filter, both From and To are inclusive bounds on the sample
                // timestamp.
                dataSource = (from device in aRecordData.Devices
                             where header.Device.MergeDevices.Contains(device.Id)
                             join channel in aRecordData.Channels on device.Id equals channel.DeviceId
                             join sample in aRecordData.Samples on channel.Id equals sample.ChannelId
                             where (fromDateTime <= sample.DateTime && sample.DateTime <= toDateTime)
                             select new { ChannelID = channel.Id, Sample = sample }).ToList();
                             

                // When the window starts after the record begins, the binary state in effect at
                // From is rebuilt from earlier samples; startRecord is the latest DateTimeAfter
                // among interrupts that end before From, or MinDateTime when there are none.
                if (aRecordData.MinDateTime < fromDateTime)
                {
                    var interrupts = aRecordData.Samples.Where(s => s is InterruptSample && (s as InterruptSample).DateTimeAfter < fromDateTime).Select(s => s as InterruptSample);
                    DateTime startRecord = aRecordData.MinDateTime;

                    if (interrupts.Count() > 0)
                    {
                        startRecord = interrupts.OrderBy(s => s.DateTimeAfter).LastOrDefault().DateTimeAfter;
                        isFirstRow = aRecordData.Samples.Exists(s => !(s is InterruptSample) && s.DateTime == startRecord && s.DateTime > fromDateTime);
                    }
                    else
                    {
                        // With no interrupts ending before From, the first row in the window is
                        // not forced to be marked interrupted.
                        isFirstRow = false;
                    }

                    // Only binary samples from startRecord up to, but not including, From count.
                    // For example, with binary samples at 08:00 and 09:30, From at 10:00 and no
                    // earlier interrupts, the 09:30 value seeds the column.
                    var binarySamples = aRecordData.Samples.Where(s => s is Melvitia.RecordCodecs.BinarySample && (startRecord <= s.DateTime && s.DateTime < fromDateTime)).Select(s => s as Melvitia.RecordCodecs.BinarySample);
                    foreach (var column in header.Device.Columns)
                    {
                        if (column is BinaryChannel)
                        {
                            Channel channel = column as Channel;
                            // The latest binary sample from any of the column's merged channels is
                            // chosen, and it is stored with Interrupt false so the first rows in
                            // the window show it without an interrupt mark.
                            var binarSample = binarySamples.Where(s => channel.MergeChannels.Contains(s.ChannelId)).ToList().OrderBy(s => s.DateTime).LastOrDefault();
                            if (binarSample != null)
                            {
                                var sample = ConvertData.ConvertRecordSampleToGridSample(binarSample, channel);                                
                                lastBinarValue.Add(channel, new BinarySample(sample as BinarySample, channel as BinaryChannel){Interrupt = false});
                            }
                        }
                    }
                }
            }

            return dataSource;
        }
    }
}
