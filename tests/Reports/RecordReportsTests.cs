/*
 * Turns the decoded Multilogger record into the values, record-table and statistics reports and
 * checks what lands in the exported PDF and Excel files. The constructor decodes the record,
 * builds the unfiltered grid model and creates a fresh temporary folder. xUnit builds a new
 * instance for each test and calls Dispose afterwards, which deletes the folder with everything
 * exported into it. ReportValues and ReportStats exports open a Save dialog, so they run inside
 * AnswerSaveDialog. The shared collection keeps these tests from running in parallel with the
 * other dialog tests, so only one dialog is ever open. PDFs are read back with PdfPig and
 * workbooks with ClosedXML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Melvitia.Quantities;
using Melvitia.Record.RecordDataTypes;
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using AnalogSample = Melvitia.Record.RecordDataTypes.DataGridModels.Samples.AnalogSample;
using Melvitia.RecordCodecs;
using Melvitia.ReportUtils.ReportRecordCode.Multilogger;
using Melvitia.ReportUtils.ReportRecordData.Multilogger;
using Melvitia.Reports.Multilogger;
using UglyToad.PdfPig;
using Xunit;
using static Melvitia.Tests.Reports.ReportExportTests;
using static Melvitia.Tests.Records.RecordMemory;

namespace Melvitia.Tests.Reports
{
    // Needs an X display (Xvfb): the 040 exports ask for the file name in a Save dialog, answered here with OK.
    [Collection("Save dialogs")]
    public class RecordReportsTests : IDisposable
    {
        // the decoded record: "T" (°C) 20.5, 21.0, 22.0 (alarm 2 active), 23.0 and the door contact, closed from the third value on
        private readonly RecordData rec;
        private readonly CommonModel model;
        /// <summary>
        /// A GUID in the name gives each test instance its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "records-" + Guid.NewGuid().ToString("N"));

        public RecordReportsTests()
        {
            Codec codec = new CodecMultilogger(MultiloggerRecord(), MultiloggerConfig());
            Assert.True(codec.Decode());
            rec = codec.RecordData;
            Header header = CalculateNewSeriesDeviceData.GetRecordHeader(rec);
            model = new CommonModel(header, CalculateNewSeriesDeviceData.CreateDataGridSource(header, null, rec, null), rec.MinDateTime, rec.MaxDateTime, false);
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Alarm columns are Channel columns too, so they are filtered out. This leaves the analog
        /// and binary channel names the reports print.
        /// </summary>
        private List<string> ChannelNames()
        {
            return model.Header.Device.Columns.OfType<Record.RecordDataTypes.DataGridModels.Columns.Channel>()
                .Where(c => !(c is Record.RecordDataTypes.DataGridModels.Columns.AlarmChannel)).Select(c => c.ToString()).ToList();
        }

        /// <summary>
        /// Removes every space, so the comparisons don't depend on how PDF text extraction spaces
        /// out words.
        /// </summary>
        private static string Squeeze(string s) { return s.Replace(" ", ""); }

        [Fact]
        public void ValuesReportOfADecodedRecordExportsItsChannelsValuesAlarmMarksAndStates()
        {
            using (var report = new ReportValues())
            {
                // The min and max times passed are the record's full span, matching the unfiltered
                // model.
                report.Import("Record values", "Multilogger", "12345678", "record.msx", "Cold room", rec.MinDateTime, rec.MaxDateTime, model);
                AnswerSaveDialog(() => report.ExportToAdobe(dir, "values.pdf"));
                AnswerSaveDialog(() => report.ExportToExcel(dir, "values.xlsx"));
            }

            using (PdfDocument pdf = PdfDocument.Open(Path.Combine(dir, "values.pdf")))
            {
                string text = Squeeze(string.Join(" ", pdf.GetPages().Select(p => p.Text)));
                // RecOffFromDevice is the alarm-column text of the At(3) stop row, the same text
                // the grid test reads.
                foreach (string expected in ChannelNames().Concat(new[] { "20.5", "21.0", "22.0", "23.0", "open", "closed", "RecOffFromDevice" }))
                    Assert.Contains(Squeeze(expected), text);
                // one red mark: alarm 2 of "T" at the third value; the other alarm cells hold empty marks
                var marks = pdf.GetPages().SelectMany(p => p.Letters).Where(l => l.Value == "■").ToList();
                Assert.Single(marks);
                // ToRGBValues gives components from 0 to 1, so (1, 0, 0) is pure red.
                Assert.Equal((1.0, 0.0, 0.0), marks[0].Color.ToRGBValues());
                Assert.Contains(pdf.GetPages().SelectMany(p => p.Letters), l => l.Value == "❒");
            }

            using (var book = new XLWorkbook(Path.Combine(dir, "values.xlsx")))
            {
                var cells = book.Worksheets.SelectMany(w => w.CellsUsed()).ToList();
                var texts = cells.Select(c => c.GetString().Trim()).ToList();
                foreach (string expected in ChannelNames().Concat(new[] { "20.5", "21.0", "22.0", "23.0", "open", "closed", "RecOffFromDevice" }))
                    Assert.Contains(expected, texts);
                // The mark sits two cells to the right of its value, so two CellLeft steps reach
                // the 22.0 cell.
                IXLCell mark = Assert.Single(cells, c => c.GetString() == "■");
                Assert.Equal("22.0", mark.CellLeft().CellLeft().GetString().Trim());
            }
        }

        [Fact]
        public void RecordTableReportOfADecodedRecordExportsItsChannelsValuesAndAlarmMarksToPdf()
        {
            var manager = new ReportRecordManager();
            manager.Import(new ReportRecordInfo(rec.MinDateTime, rec.MaxDateTime, "record.msx", "Cold room", "12345678"), model);
            // The manager lists the channels in the same order and wording as the grid's channel
            // columns.
            Assert.Equal(ChannelNames(), manager.ChannelNames);
            // Only cells holding ReportRecordValue objects are kept, flattened across all rows of
            // the values table.
            var values = manager.ValuesTable.Rows.Cast<System.Data.DataRow>().SelectMany(r => r.ItemArray.OfType<ReportRecordValue>()).ToList();
            // Only the value with alarm 2 active carries a flag, while the plain 21.0 has none at
            // all.
            Assert.Equal(ReportRecordValueFlags.Alarm2Active, values.Single(v => v.Text.Trim() == "22.0").Flags);
            Assert.Equal(ReportRecordValueFlags.ZeroAllFlags, values.Single(v => v.Text.Trim() == "21.0").Flags);

            string file = Path.Combine(dir, "record.pdf");
            manager.ExportToPDF(file);  // loads its template from the working directory, the program's (here the tests') folder

            using (PdfDocument pdf = PdfDocument.Open(file))
            {
                string text = Squeeze(string.Join(" ", pdf.GetPages().Select(p => p.Text)));
                foreach (string expected in ChannelNames().Concat(new[] { "12345678", "Cold room", "record.msx", "20.5", "21.0", "22.0", "23.0", "open", "RecOffFromDevice" }))
                    Assert.Contains(Squeeze(expected), text);
                // the alarm 2 square of the 22.0 cell, and no other, is filled red
                var red = pdf.GetPages().SelectMany(p => p.Paths).Where(p => p.IsFilled && p.FillColor.ToRGBValues() == (1.0, 0.0, 0.0)).ToList();
                Assert.Single(red);
                var value = pdf.GetPages().SelectMany(p => p.GetWords()).First(w => w.Text == "22.0");
                // The square counts as being on the 22.0 row when its bottom lies within 10 points
                // of the word's box.
                Assert.InRange(red[0].GetBoundingRectangle().Value.Bottom, value.BoundingBox.Bottom - 10, value.BoundingBox.Top + 10);
            }
        }

        [Fact]
        public void StatisticsReportExportsCountMinMaxAverageAndMktOfASeries()
        {
            // Takes the first analog sample of each row and skips rows without one, such as the
            // stop row. This leaves the four values in time order.
            float[] series = model.Data.Select(r => r.OfType<AnalogSample>().FirstOrDefault()).Where(s => s != null).Select(s => s.Value.Value).ToArray();
            Assert.Equal(new[] { 20.5f, 21f, 22f, 23f }, series);
            var stats = new RunningStats();
            var mkt = new RunningMKT();
            // Both accumulators see every value exactly once, in series order.
            foreach (float v in series) { stats.Push(v); mkt.Push(v); }
            // The first channel gets the figures computed here. The second uses fixed figures and
            // differs from the first in its first flag.
            var analog = new List<AnalogStatisticsChannel>
            {
                new AnalogStatisticsChannel("T [°C]", 1, false, false, false, (uint)stats.Count, series.Min(), series.Max(), stats.Mean, mkt.Value, stats.StandardDeviation),
                new AnalogStatisticsChannel("Probe 2", 1, true, false, false, 3, 1, 2, 1.5, 1.5, 0.5),
            };

            using (var report = new ReportStats())
            {
                report.Import("Record statistics", "Multilogger", "12345678", "record.msx", "Cold room", rec.MinDateTime, rec.MaxDateTime, analog, new List<BinaryStatisticsChannel>());
                AnswerSaveDialog(() => report.ExportToAdobe(dir, "stats.pdf"));
                AnswerSaveDialog(() => report.ExportToExcel(dir, "stats.xlsx"));
            }

            // count, min, max, average, MKT (ΔH/R = 10000 K) and standard deviation; "! " marks values of a channel with errors
            string[] expected = { "T [°C]", "4", "20.500", "23.000", "21.625", "21.675", "0.960", "Probe 2", "! 1.500", "! 0.500" };
            using (PdfDocument pdf = PdfDocument.Open(Path.Combine(dir, "stats.pdf")))
            {
                string text = Squeeze(string.Join(" ", pdf.GetPages().Select(p => p.Text)));
                foreach (string e in expected)
                    Assert.Contains(Squeeze(e), text);
            }
            using (var book = new XLWorkbook(Path.Combine(dir, "stats.xlsx")))
            {
                var texts = book.Worksheets.SelectMany(w => w.CellsUsed()).Select(c => c.GetString().Trim()).ToList();
                foreach (string e in expected)
                    Assert.Contains(e, texts);
            }
        }
    }
}
