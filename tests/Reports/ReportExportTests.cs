/*
 * Exports the charts and images reports and checks the PDF and Excel files they write, reading
 * them back with PdfPig and ClosedXML. AnswerSaveDialog, which RecordReportsTests also uses, lets
 * an export that shows a modal Save dialog finish unattended by having a Windows Forms timer click
 * the dialog's accept button. Chart draws the bitmaps the reports embed. Each test writes into its
 * own temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Melvitia.Reports.Multilogger;
using UglyToad.PdfPig;
using Xunit;

namespace Melvitia.Tests.Reports
{
    // Needs an X display (Xvfb): the exports ask for the file name in a Save dialog, answered here with OK.
    [Collection("Save dialogs")]
    public class ReportExportTests
    {
        /// <summary>
        /// A Windows Forms timer ticks only while messages are pumped, which the modal dialog's
        /// loop does. So the tick fires while export is blocked in the dialog; it finds the first
        /// open form with an AcceptButton, stops the timer and clicks that button. A dialog without
        /// an AcceptButton is never answered, and the export stays blocked.
        /// </summary>
        internal static void AnswerSaveDialog(Action export)
        {
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null);
                    if (dialog != null) { timer.Stop(); dialog.AcceptButton.PerformClick(); }
                };
                timer.Start();
                // Runs on the calling thread. The timer is disposed once export returns, whether
                // or not it ever fired.
                export();
            }
        }

        private static Bitmap Chart(Color color, int width = 600, int height = 300)
        {
            // A white image with one line from the bottom-left to the top-right corner, so each
            // chart has visible content in the chosen colour.
            var bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.DrawLine(new Pen(color, 3), 0, height - 1, width - 1, 0);
            }
            return bitmap;
        }

        [Fact]
        public void ChartsReportExportsItsTitlesInfoAndImagesToPdfAndXlsx()
        {
            string dir = Path.Combine(Path.GetTempPath(), "charts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var report = new ReportCharts())
            {
                report.Import("Record charts", "Multilogger M1200", "12345678", "cold-store.msx", "Cold store, week 50",
                    new List<ReportChartDataObject>
                    {
                        new ReportChartDataObject("Channel 1 Temperature", Chart(Color.Red)),
                        new ReportChartDataObject("Channel 2 Humidity", Chart(Color.Blue)),
                    });

                AnswerSaveDialog(() => report.ExportToAdobe(dir, "charts.pdf"));
                AnswerSaveDialog(() => report.ExportToExcel(dir, "charts.xlsx"));
            }

            using (PdfDocument pdf = PdfDocument.Open(Path.Combine(dir, "charts.pdf")))
            {
                string text = string.Join(" ", pdf.GetPages().Select(p => p.Text));
                foreach (string expected in new[] { "Record charts", "Multilogger M1200", "12345678", "cold-store.msx", "Channel 1 Temperature", "Channel 2 Humidity" })
                    Assert.Contains(expected.Replace(" ", ""), text.Replace(" ", ""));
                // Each chart becomes one image, so two charts give two images across all pages.
                Assert.Equal(2, pdf.GetPages().Sum(p => p.GetImages().Count()));
            }

            using (var book = new XLWorkbook(Path.Combine(dir, "charts.xlsx")))
            {
                IXLWorksheet sheet = book.Worksheet(1);
                var cells = sheet.CellsUsed().Select(c => c.GetString()).ToList();
                Assert.Contains("Multilogger M1200", cells);
                Assert.Contains("12345678", cells);
                Assert.Contains("Channel 1 Temperature", cells);
                Assert.Contains("Channel 2 Humidity", cells);
                // The first sheet holds both chart images as pictures.
                Assert.Equal(2, sheet.Pictures.Count);
            }
            // The folder is deleted last, so the files stay readable for the asserts above.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ImagesReportShrinksALargeImageToThePageAndCentresASmallOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), "images-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var report = new ReportImages())
            {
                report.Import(new List<ReportImageDataObject>
                {
                    new ReportImageDataObject(Chart(Color.Red, 2000, 1000)),
                    new ReportImageDataObject(Chart(Color.Blue, 200, 100)),
                });
                AnswerSaveDialog(() => report.ExportToAdobe(dir, "images.pdf"));
            }

            using (PdfDocument pdf = PdfDocument.Open(Path.Combine(dir, "images.pdf")))
            {
                var images = pdf.GetPages().SelectMany(p => p.GetImages()).Select(i => i.Bounds).ToList();
                Assert.Equal(2, images.Count);
                // A4, 10 mm margins: 190 mm = 538.6 pt across; the large image keeps its 2:1 shape
                Assert.InRange(images[0].Width, 537.5, 539.5);
                // Half the width: 538.6 / 2 = 269.3 pt.
                Assert.InRange(images[0].Height, 268.5, 270.5);
                // the small one keeps its size (200 x 100 px = 150 x 75 pt), centred between the margins
                Assert.InRange(images[1].Width, 149, 151);
                // The left margin is 10 mm = 28.35 pt, and centring gives (538.6 - 150) / 2 =
                // 194.3 pt from it.
                Assert.InRange(images[1].Left - 28.35, 193.3, 195.3);
            }
            Directory.Delete(dir, true);
        }
    }
}
