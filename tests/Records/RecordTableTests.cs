/*
 * Decodes the Multilogger record and configuration built by RecordMemory, then checks the grid
 * rows CalculateNewSeriesDeviceData builds from them, with and without a date and channel filter.
 * It also checks the CSV rows ConvertRecordDataTypeToCSV makes of the unfiltered grid. Each test
 * decodes afresh, so a filter changed in one test never reaches another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melvitia.ReadWriteCsv;
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordDataTypes.Models;
using Melvitia.RecordCodecs;
using Xunit;
using static Melvitia.Tests.Records.RecordMemory;
using AnalogSample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.AnalogSample;
using AlarmChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.AlarmChannel;
using AnalogChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.AnalogChannel;
using BinaryChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.BinaryChannel;

namespace Melvitia.Tests.Records
{
    public class RecordTableTests
    {
        /// <summary>
        /// Asserting on Decode stops the test at once if decoding fails, so later asserts only ever
        /// see a record the codec accepted.
        /// </summary>
        private static RecordData DecodedMultilogger()
        {
            Codec codec = new CodecMultilogger(MultiloggerRecord(), MultiloggerConfig());
            Assert.True(codec.Decode());
            return codec.RecordData;
        }

        [Fact]
        public void RecordTableKeepsTheDateRangeAndTheSelectedChannels()
        {
            RecordData rec = DecodedMultilogger();
            Header header = CalculateNewSeriesDeviceData.GetRecordHeader(rec);
            var filter = new FilterModel(rec, header, false);
            // Both ends count as in range, so the rows kept are exactly At(1), At(2) and At(3).
            filter.DateTimeFilter.From = At(1);
            filter.DateTimeFilter.To = At(3);
            filter.DateTimeFilter.IsActive = true;
            // The door contact is the only binary channel, so Single finds it. Deselected, it
            // keeps its column in the header, but every cell in that column is null.
            filter.Channels.Single(c => c.RecordCodecsChannel is BinaryChannel).IsSelected = false;

            List<object[]> rows = CalculateNewSeriesDeviceData.CreateDataGridSource(header, filter, rec, null);

            // Rows are object arrays indexed in this column order: time, alarm, binary, analog.
            Assert.Equal(new[] { typeof(DateTimeColumn), typeof(AlarmChannel), typeof(BinaryChannel), typeof(AnalogChannel) }, header.Device.Columns.Select(c => c.GetType()));
            Assert.Equal(new[] { At(1), At(2), At(3) }, rows.Select(r => ((DateTimeCell)r[0]).DateTime));
            Assert.All(rows, r => Assert.Null(r[2]));
            // Analog cells print with the channel's one decimal in six characters. The At(3) row
            // has no value, only the stop entry in its alarm column.
            Assert.Equal(new[] { "  21.0", "  22.0", null }, rows.Select(r => (r[3] as AnalogSample)?.ToString()));
            Assert.True(((AnalogSample)rows[1][3]).Alarm2State);
            Assert.Equal("RecOffFromDevice", ((AlarmSample)rows[2][1]).ActionText);

            // The same filter object is read again at each CreateDataGridSource call, so
            // reselecting the channel changes the next grid.
            filter.Channels.Single(c => c.RecordCodecsChannel is BinaryChannel).IsSelected = true;
            // the door was open before From: the range starts with that state
            Assert.Equal(new[] { "open", "closed", "closed" }, CalculateNewSeriesDeviceData.CreateDataGridSource(header, filter, rec, null).Select(r => r[2]?.ToString()));
        }

        [Fact]
        public void CsvRowsFollowTheChosenDecimalSeparator()
        {
            RecordData rec = DecodedMultilogger();
            Header header = CalculateNewSeriesDeviceData.GetRecordHeader(rec);
            // A null filter keeps every row, and the span handed over is the record's whole time
            // range.
            var model = new CommonModel(header, CalculateNewSeriesDeviceData.CreateDataGridSource(header, null, rec, null), rec.MinDateTime, rec.MaxDateTime, false);

            List<CsvRow> dot = ConvertRecordDataTypeToCSV.Decode(model, ConvertRecordDataTypeToCSV.DecimalSeparator.dot);
            List<CsvRow> comma = ConvertRecordDataTypeToCSV.Decode(model, ConvertRecordDataTypeToCSV.DecimalSeparator.comma);

            // Row 0 is the header row. The analog title joins the input description, the channel
            // description and the unit.
            Assert.Equal(4, dot[0].Count);
            Assert.Equal("Room T °C", dot[0][3]);
            // CSV values carry three decimals, unlike the one-decimal grid text, and they are
            // padded, hence the Trim.
            Assert.Equal("20.500", dot[1][3].Trim());
            Assert.Equal("20,500", comma[1][3].Trim());
            Assert.Equal("open", dot[1][2]);
            string file = Path.GetTempFileName();
            try
            {
                // Disposing the writer before the read ensures its rows are flushed to the file.
                using (var writer = new CsvFileWriter(file))
                {
                    comma.ForEach(writer.WriteRow);
                }
                // A value holding the separator comma is written quoted, so it stays one field.
                Assert.Contains("\"20,500\"", File.ReadAllLines(file)[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
