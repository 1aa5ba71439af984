/*
 * Controller of the record chart screens: one shared data series per channel column of 032's
 * table model (a decoded record's rows), with the alarm ranges of the channel and, for binary
 * channels, their state texts. The combined and per-channel chart view models draw these series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Abt.Controls.SciChart.Model.DataSeries;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Turtle.ControlLibrary;
using Melvitia.Types;

namespace Melvitia.Record.RecordGUI.RecordDataGraph
{
    /// <summary>
    /// Builds everything in the constructor: one SharedSeriesDataItem per analog or binary column,
    /// in column order, reading every row of the model once per such column.
    /// </summary>
    public class RecordDataGraphController
    {
        private List<SharedSeriesDataItem> seriesDataContainer = new List<SharedSeriesDataItem>();

        public IEnumerable<SharedSeriesDataItem> SeriesDataContainer { get { return seriesDataContainer; } }

        /// <summary>
        /// Counts only the items made for binary columns; analog items are not counted.
        /// </summary>
        public int BinarChannelsCount { get; private set; }

        public CommonModel DataModel { get; private set; }

        public RecordDataGraphController(CommonModel dataModel)
        {
            DataModel = dataModel;
            List<ColumnDataGrid> columns = dataModel.Header.Device.Columns;
            // col indexes both Columns and each row, and cell 0 of every row is read as its time.
            for (int col = 0; col < columns.Count; col++)
            {
                Channel channel = columns[col] as Channel;
                // Columns that are not Channel objects, or are channels of another kind, get no
                // series.
                if (!(channel is AnalogChannel) && !(channel is BinaryChannel))
                    continue;

                var series = new XyDataSeries<DateTime, double> { SeriesName = channel.ToString() };
                var alarms = new AlarmPaletteProvider(false);
                bool inAlarm = false;
                foreach (object[] row in dataModel.Data)
                {
                    SampleWithAlarms sample = row[col] as SampleWithAlarms;
                    DateTimeCell time = row[0] as DateTimeCell;
                    // A row without a sample in this column or without a time cell adds no point
                    // and leaves the alarm state unchanged.
                    if (sample == null || time == null)
                        continue;

                    // NaN stays for an analog value whose State is not Normal, which draws as a
                    // gap; a binary state plots as 1 or 0.
                    double value = double.NaN;
                    if (sample is AnalogSample && (sample as AnalogSample).Value.State == EvdaVan.ConvertUtils.FloatStateEnum.Normal)
                        value = (sample as AnalogSample).Value.Value;
                    else if (sample is BinarySample)
                        value = (sample as BinarySample).State ? 1 : 0;
                    series.Append(time.DateTime, sample.Interrupt ? double.NaN : value);

                    bool alarm = sample.Alarm1State || sample.Alarm2State;
                    // A range opens on the first alarm row and closes on the next non-alarm row:
                    // states off, on, on, off at t1..t4 give one range from t2 to t4. A range
                    // still open after the last row gets no end point from this loop.
                    if (alarm && !inAlarm)
                        alarms.AlarmRanges.Add(new AlarmRange(time.DateTime));
                    else if (!alarm && inAlarm)
                        alarms.AlarmRanges[alarms.AlarmRanges.Count - 1].EndPoint.X = time.DateTime;
                    inAlarm = alarm;
                }

                var item = new SharedSeriesDataItem(series, alarms, channel is BinaryChannel);
                if (channel is BinaryChannel)
                {
                    item.BinarStateTrueDescription = (channel as BinaryChannel).StateHTitle;
                    item.BinarStateFalseDescription = (channel as BinaryChannel).StateLTitle;
                    BinarChannelsCount++;
                }
                seriesDataContainer.Add(item);
            }
        }
    }
}
