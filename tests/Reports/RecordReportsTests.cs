using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.RecordCodecs;
using Melvitia.Reports.Multilogger;
using Xunit;
using static Melvitia.Tests.Records.RecordMemory;

namespace Melvitia.Tests.Reports
{
    public class RecordReportsTests
    {
        [Fact]
        public void ValuesReportOfADecodedRecordExportsItsValuesAndStates()
        {
            Codec codec = new CodecMultilogger(MultiloggerRecord(), MultiloggerConfig());
            Assert.True(codec.Decode());
            RecordData rec = codec.RecordData;
            Header header = CalculateNewSeriesDeviceData.GetRecordHeader(rec);
            var model = new CommonModel(header, CalculateNewSeriesDeviceData.CreateDataGridSource(header, null, rec, null), rec.MinDateTime, rec.MaxDateTime, false);

            string dir = Path.Combine(Path.GetTempPath(), "values-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (var report = new ReportValues())
                {
                    report.Import("Record values", "Multilogger", "12345678", "record.msx", "Cold room", rec.MinDateTime, rec.MaxDateTime, model);
                    using (var timer = new Timer { Interval = 100 })
                    {
                        timer.Tick += (s, e) =>
                        {
                            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null);
                            if (dialog != null) { timer.Stop(); dialog.AcceptButton.PerformClick(); }
                        };
                        timer.Start();
                        report.ExportToExcel(dir, "values.xlsx");
                    }
                }

                using (var book = new XLWorkbook(Path.Combine(dir, "values.xlsx")))
                {
                    var cells = book.Worksheets.SelectMany(w => w.CellsUsed()).Select(c => c.GetString().Trim()).ToList();
                    Assert.Contains("22.0", cells);
                    Assert.Contains("open", cells);
                    Assert.Contains("RecOffFromDevice", cells);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
