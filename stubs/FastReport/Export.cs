// Stand-in for the commercial FastReport .NET engine (not served): exports of a prepared report, PDF through
// PDFsharp and XLSX through ClosedXML (both MIT), each written from the pages the report laid out.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace FastReport.Export
{
    public abstract class ExportBase : IDisposable
    {
        public abstract void Export(Report report, string fileName);
        public void Dispose() { }

        internal static MemoryStream ToPng(Image image)
        {
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return stream;
        }
    }
}

namespace FastReport.Export.Pdf
{
    public class PDFExport : ExportBase
    {
        public override void Export(Report report, string fileName)
        {
            List<Stream> streams = new List<Stream>();
            using (PdfDocument document = new PdfDocument())
            {
                foreach (Engine.PreparedPage prepared in report.PreparedPages)
                {
                    PdfPage page = document.AddPage();
                    page.Width = XUnit.FromPoint(prepared.Width * 0.75);
                    page.Height = XUnit.FromPoint(prepared.Height * 0.75);
                    using (XGraphics g = XGraphics.FromPdfPage(page))
                    {
                        g.ScaleTransform(0.75);
                        PageDrawer.Draw(prepared, new PdfCanvas(g, streams));
                    }
                }
                document.Save(fileName);
            }
            foreach (Stream s in streams) s.Dispose();
        }

        /// <summary>Draws in report pixels on a PDF page scaled to points.</summary>
        private class PdfCanvas : ICanvas
        {
            private readonly XGraphics g;
            private readonly List<Stream> streams;
            public PdfCanvas(XGraphics g, List<Stream> streams) { this.g = g; this.streams = streams; }

            public void Fill(RectangleF rect, Color color)
            {
                g.DrawRectangle(new XSolidBrush(XColor.FromArgb(color.ToArgb())), rect.X, rect.Y, rect.Width, rect.Height);
            }

            public void Line(PointF from, PointF to, BorderLine line)
            {
                XPen pen = new XPen(XColor.FromArgb(line.Color.ToArgb()), line.Width);
                pen.DashStyle = line.Style == LineStyle.Dot ? XDashStyle.Dot : line.Style == LineStyle.Dash ? XDashStyle.Dash : XDashStyle.Solid;
                g.DrawLine(pen, from.X, from.Y, to.X, to.Y);
            }

            public void Text(string text, Font font, Color color, RectangleF lineRect, HorzAlign align)
            {
                XFont xfont = Fonts.ToXFont(font);
                XStringFormat format = new XStringFormat
                {
                    Alignment = align == HorzAlign.Center ? XStringAlignment.Center : align == HorzAlign.Right ? XStringAlignment.Far : XStringAlignment.Near,
                    LineAlignment = XLineAlignment.Center
                };
                g.DrawString(text, xfont, new XSolidBrush(XColor.FromArgb(color.ToArgb())),
                    new XRect(lineRect.X, lineRect.Y, lineRect.Width, lineRect.Height), format);
            }

            public void Clip(RectangleF? rect)
            {
                if (!rect.HasValue) { g.Restore(); return; }
                g.Save();
                g.IntersectClip(new XRect(rect.Value.X, rect.Value.Y, rect.Value.Width, rect.Value.Height));
            }

            public void Picture(Image image, RectangleF rect)
            {
                MemoryStream stream = ToPng(image);
                streams.Add(stream);
                g.DrawImage(XImage.FromStream(stream), rect.X, rect.Y, rect.Width, rect.Height);
            }
        }
    }
}

namespace FastReport.Export.OoXML
{
    /// <summary>Writes the laid-out report into one worksheet: each printed table cell at its row and column
    /// (once, however its columns were split over the page), other texts on rows of their own.</summary>
    public class Excel2007Export : ExportBase
    {
        /// <summary>
        /// Export never reads Wysiwyg, so the sheet comes out the same whichever value it holds; in
        /// FastReport this setting changes how closely the sheet follows the page layout.
        /// </summary>
        public bool Wysiwyg { get; set; } = true;
        public bool PageBreaks { get; set; } = true;
        /// <summary>Only what data bands printed (no title, no page footer).</summary>
        public bool DataOnly { get; set; }

        public override void Export(Report report, string fileName)
        {
            using (XLWorkbook workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.AddWorksheet("Page 1");
                Dictionary<object, int> tableRows = new Dictionary<object, int>();
                HashSet<Tuple<object, int, int>> written = new HashSet<Tuple<object, int, int>>();
                int row = 0, column = 1;
                float lastTop = float.NaN;
                foreach (Engine.PreparedPage page in report.PreparedPages)
                {
                    foreach (Engine.PreparedObject o in page.Objects)
                    {
                        if (DataOnly && !o.IsData) continue;
                        if (o.Table != null)
                        {
                            int first;
                            if (!tableRows.TryGetValue(o.Table, out first)) tableRows[o.Table] = first = row + 1;
                            if (written.Add(Tuple.Create(o.Table, o.Row, o.Column))) Write(sheet.Cell(first + o.Row, o.Column + 1), o);
                            row = Math.Max(row, first + o.Row);
                            lastTop = float.NaN;
                        }
                        else if (o.Image != null)
                        {
                            sheet.AddPicture(ToPng(o.Image)).MoveTo(sheet.Cell(row + 1, 1));
                            row += Math.Max(1, (int)Math.Ceiling(o.Bounds.Height / 20));
                            lastTop = float.NaN;
                        }
                        else if (o.Lines.Any(l => l.Length > 0))
                        {
                            if (o.Bounds.Top == lastTop) column++;
                            else { row++; column = 1; }
                            Write(sheet.Cell(row, column), o);
                            lastTop = o.Bounds.Top;
                        }
                    }
                    if (PageBreaks && row > 0) sheet.PageSetup.AddHorizontalPageBreak(row);
                }
                sheet.Columns().AdjustToContents();
                workbook.SaveAs(fileName);
            }
        }

        private static void Write(IXLCell cell, Engine.PreparedObject o)
        {
            cell.Value = o.Text;
            if (o.Font != null && o.Font.Bold) cell.Style.Font.Bold = true;
            if (o.TextColor.ToArgb() != Color.Black.ToArgb()) cell.Style.Font.FontColor = XLColor.FromColor(o.TextColor);
            if (o.FillColor.A > 0 && o.FillColor.ToArgb() != Color.White.ToArgb()) cell.Style.Fill.BackgroundColor = XLColor.FromColor(o.FillColor);
            cell.Style.Alignment.Horizontal = o.HorzAlign == HorzAlign.Center ? XLAlignmentHorizontalValues.Center
                : o.HorzAlign == HorzAlign.Right ? XLAlignmentHorizontalValues.Right : XLAlignmentHorizontalValues.Left;
            if (o.Table != null && o.Border.Lines != BorderLines.None) cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
        }
    }
}
