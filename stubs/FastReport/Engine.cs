// Stand-in for the commercial FastReport .NET engine (not served): lays a report out into pages of placed
// texts, pictures and table cells, from the report objects the code built and the data it registered.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastReport.Data;
using FastReport.Table;
using FastReport.Utils;

namespace FastReport
{
    internal class Engine
    {
        /// <summary>A placed text, picture, shape or table cell; bounds in pixels on the page.</summary>
        public class PreparedObject
        {
            public RectangleF Bounds;
            public List<string> Lines = new List<string>();
            public Font Font;
            public Color TextColor = Color.Black;
            public Color FillColor = Color.Transparent;
            public HorzAlign HorzAlign;
            public VertAlign VertAlign;
            public Padding Padding;
            public Border Border = new Border();
            public Image Image;
            public PictureBoxSizeMode SizeMode;
            public bool IsShape;
            /// <summary>Printed by a data band (not a title or footer).</summary>
            public bool IsData;
            /// <summary>For a table cell: the printed table it belongs to, its row and column there.</summary>
            public object Table;
            public int Row = -1, Column = -1;

            public string Text { get { return string.Join("\n", Lines); } }
        }

        public class PreparedPage
        {
            public float Width, Height;
            public List<PreparedObject> Objects = new List<PreparedObject>();
        }

        private readonly Report report;
        private readonly List<PreparedPage> pages = new List<PreparedPage>();
        private ReportPage page;
        private PreparedPage current;
        private float curY, contentTop, contentBottom, contentLeft, footerHeight;

        public Engine(Report report) { this.report = report; }

        public List<PreparedPage> Run()
        {
            foreach (ReportPage reportPage in report.Pages.OfType<ReportPage>())
            {
                page = reportPage;
                int first = pages.Count;
                footerHeight = 0;
                if (page.PageFooter != null)
                {
                    page.PageFooter.OnBeforeLayout();
                    footerHeight = page.PageFooter.Height;
                }
                NewPage();
                if (page.ReportTitle != null) PrintBand(page.ReportTitle, false);
                foreach (BandBase band in page.Bands) PrintBand(band, true);
                if (page.PageFooter != null)
                    for (int i = first; i < pages.Count; i++) PrintFooter(page.PageFooter, i - first, pages.Count - first, pages[i]);
            }
            return pages;
        }

        private void NewPage()
        {
            current = new PreparedPage { Width = page.PaperWidth * Units.Millimeters, Height = page.PaperHeight * Units.Millimeters };
            pages.Add(current);
            contentLeft = page.LeftMargin * Units.Millimeters;
            contentTop = curY = page.TopMargin * Units.Millimeters;
            contentBottom = (page.PaperHeight - page.BottomMargin) * Units.Millimeters - footerHeight;
        }

        private bool PageHasContent { get { return curY > contentTop + 0.5f; } }

        private void PrintBand(BandBase band, bool isData)
        {
            band.OnBeforeLayout();
            DataSourceBase ds = (band as DataBand)?.DataSource;
            if (ds == null && band is DataBand && ((DataBand)band).DataSourceName != null) ds = report.GetDataSource(((DataBand)band).DataSourceName);
            if (ds == null)
            {
                PrintBandOnce(band, isData, null);
                return;
            }
            ds.Init();
            while (ds.HasMoreRows)
            {
                PrintBandOnce(band, isData, ds);
                ds.Next();
            }
        }

        private void PrintBandOnce(BandBase band, bool isData, DataSourceBase ds)
        {
            List<PreparedObject> statics = new List<PreparedObject>();
            TableObject table = null;
            foreach (ReportComponentBase obj in band.Objects)
            {
                if (obj is TableObject) { table = (TableObject)obj; continue; }
                PreparedObject po = PrepareObject(obj, ds);
                if (po != null) { po.IsData = isData; statics.Add(po); }
            }
            float bottom = statics.Count == 0 ? 0 : statics.Max(o => o.Bounds.Bottom);
            if (table == null)
            {
                float height = band.Height;
                if (band.CanGrow) height = Math.Max(height, bottom);
                if (band.CanShrink) height = Math.Min(height, bottom);
                if (curY + height > contentBottom && PageHasContent) NewPage();
                Place(statics, curY);
                curY += height;
                return;
            }
            table.OnBeforePrint();
            table.Build();
            float[] widths, heights;
            Measure(table, out widths, out heights);
            float tableTop = Math.Max(table.Top, statics.Where(o => o.Bounds.Top < table.Top).Select(o => o.Bounds.Bottom).DefaultIfEmpty(0).Max());
            float firstRow = heights.Length > 0 ? heights[0] : 0;
            if (curY + tableTop + firstRow > contentBottom && PageHasContent) NewPage();
            Place(statics, curY);
            curY = FlowTable(table, widths, heights, curY + tableTop, isData);
        }

        private void Place(List<PreparedObject> objects, float y)
        {
            foreach (PreparedObject po in objects)
            {
                po.Bounds.Offset(contentLeft, y);
                current.Objects.Add(po);
            }
        }

        /// <summary>Fills an object from the current data row, runs its AfterData handlers and places it relative to its band.</summary>
        private PreparedObject PrepareObject(ReportComponentBase obj, DataSourceBase ds)
        {
            float left = obj.Left, width = obj.Width, height = obj.Height;
            PreparedObject po;
            if (obj is TextObject)
            {
                TextObject text = (TextObject)obj;
                string saved = text.Text;
                Color textColor = text.TextColor, fillColor = text.FillColor;
                report.FillText(text);
                text.OnAfterData();
                po = MakeText(text, text.Left, text.Top, text.Width, text.Height);
                text.Text = saved; text.Value = null; text.TextColor = textColor; text.FillColor = fillColor;
            }
            else if (obj is PictureObject)
            {
                PictureObject picture = (PictureObject)obj;
                Image saved = picture.Image;
                if (!string.IsNullOrEmpty(picture.DataColumn) && ds != null)
                    picture.Image = ds[picture.DataColumn.Substring(picture.DataColumn.IndexOf('.') + 1)] as Image;
                picture.OnAfterData();
                po = new PreparedObject { Image = picture.Image, SizeMode = picture.SizeMode, Border = picture.Border, FillColor = picture.FillColor,
                    Bounds = new RectangleF(picture.Left, picture.Top, picture.Width, picture.Height) };
                picture.Image = saved;
            }
            else
            {
                // Any object other than a text or picture keeps only its fill and its border, or
                // all four lines if it is a shape. A line, check box or barcode object therefore
                // draws none of its own content here, unlike in FastReport.
                obj.OnAfterData();
                po = new PreparedObject { IsShape = obj is ShapeObject, Border = obj.Border, FillColor = obj.FillColor,
                    Bounds = new RectangleF(obj.Left, obj.Top, obj.Width, obj.Height) };
            }
            obj.Left = left; obj.Width = width; obj.Height = height;
            return po;
        }

        private PreparedObject MakeText(TextObject text, float x, float y, float width, float height)
        {
            PreparedObject po = new PreparedObject
            {
                Font = text.Font, TextColor = text.TextColor, FillColor = text.FillColor, HorzAlign = text.HorzAlign,
                VertAlign = text.VertAlign, Padding = text.Padding, Border = text.Border.Clone()
            };
            po.Lines = Wrap(text.Text, text.Font, width - text.Padding.Horizontal, text.WordWrap);
            float textHeight = string.IsNullOrEmpty(text.Text) ? 0 : po.Lines.Count * LineHeight(text.Font) + text.Padding.Vertical;
            if (text.CanGrow && textHeight > height) height = textHeight;
            if (text.CanShrink && textHeight < height) height = textHeight;
            po.Bounds = new RectangleF(x, y, width, height);
            return po;
        }

        internal static float LineHeight(Font font) { return Fonts.LineHeight(font); }

        internal static float TextWidth(string text, Font font) { return Fonts.TextWidth(text, font); }

        internal static List<string> Wrap(string text, Font font, float width, bool wordWrap)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in (text ?? "").Replace("\r", "").Split('\n'))
            {
                if (!wordWrap || TextWidth(paragraph, font) <= width) { lines.Add(paragraph); continue; }
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && TextWidth(candidate, font) > width) { lines.Add(line); line = word; }
                    else line = candidate;
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>Column widths and row heights of the printed table; auto-sized ones fit their texts.</summary>
        private void Measure(TableObject table, out float[] widths, out float[] heights)
        {
            int columns = table.Columns.Count;
            widths = new float[columns];
            for (int c = 0; c < columns; c++)
            {
                TableColumn column = table.Columns[c];
                widths[c] = column.Width;
                if (!column.AutoSize || table.Result.Count == 0) continue;
                float width = 0;
                foreach (List<TableCell> row in table.Result)
                {
                    TableCell cell = row[c];
                    foreach (string line in (cell.Text ?? "").Replace("\r", "").Split('\n'))
                        width = Math.Max(width, TextWidth(line, cell.Font) + cell.Padding.Horizontal + 2);
                }
                widths[c] = Math.Min(Math.Max(width, column.MinWidth), column.MaxWidth);
                column.Width = widths[c];
            }
            heights = new float[table.Result.Count];
            for (int r = 0; r < heights.Length; r++)
            {
                TableRow row = table.ResultRows[r];
                if (!row.AutoSize) { heights[r] = row.Height; continue; }
                float height = 0;
                for (int c = 0; c < columns; c++)
                {
                    TableCell cell = table.Result[r][c];
                    if (string.IsNullOrEmpty(cell.Text)) continue;
                    int lines = Wrap(cell.Text, cell.Font, widths[c] - cell.Padding.Horizontal, cell.WordWrap).Count;
                    height = Math.Max(height, lines * LineHeight(cell.Font) + cell.Padding.Vertical + 2);
                }
                heights[r] = Math.Min(Math.Max(height, row.MinHeight), row.MaxHeight);
            }
        }

        /// <summary>Places the printed table from y on: its columns in groups that fit the page width (fixed columns
        /// repeated), its rows across page breaks (header rows repeated). Returns the y below it.</summary>
        private float FlowTable(TableObject table, float[] widths, float[] heights, float y, bool isData)
        {
            float available = (page.PaperWidth - page.LeftMargin - page.RightMargin) * Units.Millimeters - table.Left;
            int fixedColumns = Math.Min(table.FixedColumns, widths.Length);
            List<List<int>> groups = new List<List<int>>();
            List<int> group = Enumerable.Range(0, fixedColumns).ToList();
            float fixedWidth = group.Sum(i => widths[i]), used = fixedWidth;
            for (int c = fixedColumns; c < widths.Length; c++)
            {
                if (group.Count > fixedColumns && used + widths[c] > available)
                {
                    groups.Add(group);
                    group = Enumerable.Range(0, fixedColumns).ToList();
                    used = fixedWidth;
                }
                group.Add(c);
                used += widths[c];
            }
            groups.Add(group);
            object printed = table.Result;
            for (int g = 0; g < groups.Count; g++)
            {
                if (g > 0)
                {
                    if (table.Layout == TableLayout.SplitChildToPages) { curY = y; NewPage(); y = curY; }
                    else y += table.WrappedGap;
                }
                for (int r = 0; r < heights.Length; r++)
                {
                    curY = y;
                    if (y + heights[r] > contentBottom && PageHasContent)
                    {
                        NewPage();
                        y = curY;
                        if (table.RepeatHeaders && r >= table.FixedRows)
                            for (int h = 0; h < table.FixedRows && h < heights.Length; h++)
                                y = PlaceRow(table, printed, groups[g], widths, heights, h, y, isData);
                    }
                    y = PlaceRow(table, printed, groups[g], widths, heights, r, y, isData);
                }
            }
            curY = y;
            return y;
        }

        private float PlaceRow(TableObject table, object printed, List<int> columns, float[] widths, float[] heights, int r, float y, bool isData)
        {
            float x = contentLeft + table.Left;
            foreach (int c in columns)
            {
                TableCell cell = table.Result[r][c];
                PreparedObject po = MakeText(cell, x, y, widths[c], heights[r]);
                po.Bounds.Height = heights[r];
                po.Table = printed; po.Row = r; po.Column = c; po.IsData = isData;
                current.Objects.Add(po);
                foreach (ReportComponentBase child in cell.ChildObjects.OfType<ReportComponentBase>())
                {
                    // a child anchored right only follows the right edge of its auto-sized column
                    float left = child.Left + ((child.Anchor & (AnchorStyles.Left | AnchorStyles.Right)) == AnchorStyles.Right ? widths[c] - cell.Width : 0);
                    current.Objects.Add(new PreparedObject { IsShape = child is ShapeObject, Border = child.Border, FillColor = child.FillColor,
                        Bounds = new RectangleF(x + left, y + child.Top, child.Width, child.Height), IsData = isData });
                }
                x += widths[c];
            }
            return y + heights[r];
        }

        private void PrintFooter(PageFooterBand footer, int index, int count, PreparedPage target)
        {
            float y = (page.PaperHeight - page.BottomMargin) * Units.Millimeters - footerHeight;
            foreach (ReportComponentBase obj in footer.Objects)
            {
                bool first = index == 0, last = index == count - 1;
                PrintOn on = obj.PrintOn;
                bool print = (first && (on & PrintOn.FirstPage) != 0) || (last && (on & PrintOn.LastPage) != 0)
                    || (!first && !last && (on & ((index + 1) % 2 == 1 ? PrintOn.OddPages : PrintOn.EvenPages)) != 0);
                if (!print) continue;
                TextObject text = obj as TextObject;
                string saved = text?.Text;
                // Only page footer texts get [Page#] and [TotalPages#], and only by plain string
                // replacement. FastReport evaluates these system variables inside bracketed
                // expressions of any text on any band.
                if (text != null && text.AllowExpressions)
                    text.Text = saved.Replace("[Page#]", (index + 1).ToString()).Replace("[TotalPages#]", count.ToString());
                PreparedObject po = PrepareObject(obj, null);
                if (text != null) text.Text = saved;
                po.Bounds.Offset(page.LeftMargin * Units.Millimeters, y);
                target.Objects.Add(po);
            }
        }
    }
}
