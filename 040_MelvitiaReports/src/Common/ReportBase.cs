/*
 * Extends the plain report template with an optional page title, a page footer and a two-column
 * information table, all added to the main page of each freshly built report. BuildReport first
 * lets ReportPure copy the template into the target report. It then appends a title band when
 * hasHeader is set, a footer band when hasFooter is set, and a data band holding the info table
 * when infoRowsCount is positive. Derived classes fill headerTitle and infoTable before an output
 * method triggers BuildReport. The BeforeLayout and BeforePrint handlers stretch bands and table
 * columns to the printable width of the page when the report is laid out, so paper and margin
 * settings are followed.
 */
using Melvitia.Reports.Resources;
using FastReport;
using FastReport.Data;
using FastReport.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;
using Font = System.Drawing.Font;

namespace Melvitia.Reports.Common
{
    public class ReportBase : ReportPure
    {
        //-----------------------------------------------------------
        private bool hasHeader;
        private bool hasFooter;
        private int infoRowsCount;
        /// <summary>
        /// Width in report units given to every info-table column except the last; the last column
        /// takes whatever printable width remains.
        /// </summary>
        private float infoHeadWidth;
        protected string headerTitle;
        /// <summary>
        /// Sized by the constructor as infoRowsCount rows by 2 columns; column 0 holds labels and
        /// column 1 values, and a null entry prints as an empty cell.
        /// </summary>
        protected string[,] infoTable;
        //-----------------------------------------------------------
        private static readonly Font[] INFO_COLUMN_FONTS =
        {
            new Font("Tahoma", 10, FontStyle.Bold),
            new Font("Tahoma", 10, FontStyle.Regular),
        };
        //-----------------------------------------------------------
        private void TableInfoBeforePrintEvent(object sender, EventArgs e)
        {
            // Runs before the info table prints, and once directly from BuildReport. It gives
            // every column but the last the fixed infoHeadWidth and the last column the rest of
            // the printable width, so the table spans the page between the margins.
            if (sender is FastReport.Table.TableObject)
            {
                FastReport.Table.TableObject table = sender as FastReport.Table.TableObject;
                if (table.Page is FastReport.ReportPage)
                {
                    FastReport.ReportPage page = table.Page as FastReport.ReportPage;
                    // PaperWidth and the margins are in millimetres; multiplying by
                    // Units.Millimeters converts the printable width to report units, e.g. a 210
                    // mm sheet with 10 mm margins gives 190 times Units.Millimeters.
                    float width = Units.Millimeters * (page.PaperWidth - page.LeftMargin - page.RightMargin);
                    // Used below as the row height cap, so an auto-sized row grows no taller than
                    // the printable page height.
                    float height = Units.Millimeters * (page.PaperHeight - page.TopMargin - page.BottomMargin);
                    // index counts columns only; rows also appear in ChildObjects and must not
                    // advance it.
                    int index = 0;
                    foreach (FastReport.Base item in table.ChildObjects)
                    {
                        if (item is FastReport.Table.TableColumn)
                        {
                            FastReport.Table.TableColumn column = item as FastReport.Table.TableColumn;
                            // With the two-column info table, column 0 is the label column and
                            // column 1 takes the rest, e.g. 190 mm printable and a 3.91 cm head
                            // width leave 15.09 cm for values.
                            if (index < table.ColumnCount - 1)
                            {

                                // MaxWidth is set along with Width so the column cannot grow past
                                // its assigned share.
                                column.MaxWidth = infoHeadWidth;
                                column.Width = infoHeadWidth;
                            }
                            else
                            {
                                column.MaxWidth = width - infoHeadWidth;
                                column.Width = width - infoHeadWidth;
                            }
                            index++;
                        }
                        else if (item is FastReport.Table.TableRow)
                        {
                            (item as FastReport.Table.TableRow).MaxHeight = height;
                        }
                    }
                }
            }
        }
        //-----------------------------------------------------------  
        protected void TableBeforePrintEventForExcel(object sender, EventArgs e)
        {
            // Handler for derived tables: when a table is wider than the printable area,
            // PaperWidth is raised so the table fits between the margins; the paper is never made
            // narrower.
            if (sender is FastReport.Table.TableObject)
            {
                FastReport.Table.TableObject table = sender as FastReport.Table.TableObject;
                if (table.Page is FastReport.ReportPage)
                {
                    FastReport.ReportPage page = table.Page as FastReport.ReportPage;
                    // Converts the table width back to millimetres and adds both margins, e.g. a
                    // 250 mm table with 10 mm margins needs 270 mm of paper.
                    float size = table.Width / Units.Millimeters + page.LeftMargin + page.RightMargin;
                    if (page.PaperWidth < size)
                    {
                        page.PaperWidth = size;
                    }
                }
            }
        }
        //-----------------------------------------------------------
        protected void BandBeforeLayoutEvent(object sender, EventArgs e)
        {
            // Attached to every band built here and in the derived reports. Just before layout it
            // sets the band width to the printable width of its page, so objects anchored left and
            // right stretch with it.
            if (sender is FastReport.BandBase)
            {
                FastReport.BandBase band = sender as FastReport.BandBase;
                if (band.Parent is FastReport.ReportPage)
                {
                    FastReport.ReportPage page = band.Parent as FastReport.ReportPage;
                    band.Width = Units.Millimeters * (page.PaperWidth - page.LeftMargin - page.RightMargin);
                }
            }
        }
        //-----------------------------------------------------------
        protected override FastReport.ReportPage BuildReport(FastReport.Report report, bool exportToExcel)
        {
            // The base call copies the template into report and returns its page named pageMain;
            // all bands below are attached to that page.
            FastReport.ReportPage pageMain = base.BuildReport(report, exportToExcel);
            //-------------------------------------------------------
            if (hasHeader)
            {
                //-------------------------------------------------------
                FastReport.ReportTitleBand bndMainTitle = new FastReport.ReportTitleBand();
                // The title band prints at the top of the report; CanGrow and CanShrink let its
                // height follow the title text.
                bndMainTitle.Name = "titleMain";
                bndMainTitle.CanGrow = true;
                bndMainTitle.CanShrink = true;
                bndMainTitle.BeforeLayout += BandBeforeLayoutEvent;
                pageMain.ReportTitle = bndMainTitle;
                //-------------------------------------------------------
                FastReport.TextObject textMainTitle = new FastReport.TextObject();
                textMainTitle.Name = "textMainTitle";
                // Expressions are off, so a title containing square brackets is printed as typed
                // rather than evaluated.
                textMainTitle.AllowExpressions = false;
                textMainTitle.CanGrow = true;
                textMainTitle.CanShrink = true;
                textMainTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                textMainTitle.Left = 0 * Units.Centimeters;
                textMainTitle.Top = 0 * Units.Centimeters;
                // Whatever width the band has now, the left and right anchors make the text follow
                // when BandBeforeLayoutEvent widens the band.
                textMainTitle.Width = bndMainTitle.Width;
                textMainTitle.Height = 0.68f * Units.Centimeters;
                textMainTitle.HorzAlign = HorzAlign.Center;
                textMainTitle.VertAlign = VertAlign.Center;
                textMainTitle.Font = new Font("Tahoma", 14, FontStyle.Bold);
                textMainTitle.Text = headerTitle == null ? "" : headerTitle;
                bndMainTitle.Objects.Add(textMainTitle);
                //-------------------------------------------------------
                bndMainTitle.Height = bndMainTitle.CalcHeight();
                //-------------------------------------------------------
            }
            //-----------------------------------------------------------
            if (hasFooter)
            {
                //-------------------------------------------------------
                FastReport.PageFooterBand bndMainFooter = new FastReport.PageFooterBand();
                // The footer holds three 8 pt texts in one row at 0.5 cm: a 5 cm page-number cell
                // on the left, a centred date and time cell in the middle, and a 5 cm
                // end-of-report cell on the right.
                bndMainFooter.Name = "footerMain";
                bndMainFooter.CanGrow = true;
                bndMainFooter.CanShrink = true;
                bndMainFooter.BeforeLayout += BandBeforeLayoutEvent;
                pageMain.PageFooter = bndMainFooter;
                //----------
                FastReport.TextObject textPageNum = new FastReport.TextObject();
                textPageNum.Name = "textPageNum";
                textPageNum.CanGrow = true;
                textPageNum.CanShrink = true;
                textPageNum.WordWrap = false;
                textPageNum.Left = 0 * Units.Centimeters;
                textPageNum.Top = 0.5f * Units.Centimeters;
                textPageNum.Width = 5 * Units.Centimeters;
                textPageNum.Height = 0.4f * Units.Centimeters;
                textPageNum.VertAlign = VertAlign.Center;
                textPageNum.Font = new Font("Tahoma", 8, FontStyle.Regular);
                // Unlike the title, this text and the date text keep AllowExpressions at its
                // default, so any report expressions in the localized format strings are
                // evaluated.
                textPageNum.Text = StrLocal.FmtReportsBasePageNumber;
                bndMainFooter.Objects.Add(textPageNum);
                // Height is recalculated after each object is added; only the last value, taken
                // after all three, is kept.
                bndMainFooter.Height = bndMainFooter.CalcHeight();
                //----------
                FastReport.TextObject textDateTime = new FastReport.TextObject();
                textDateTime.Name = "textDateTime";
                textDateTime.CanGrow = true;
                textDateTime.CanShrink = true;
                textDateTime.WordWrap = false;
                textDateTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                textDateTime.Left = 5 * Units.Centimeters;
                textDateTime.Top = 0.5f * Units.Centimeters;
                // Printable width minus 5 cm for the page-number cell and 5 cm for the end cell,
                // e.g. 19 cm printable leaves 9 cm starting at 5 cm.
                textDateTime.Width = Units.Millimeters * (pageMain.PaperWidth - pageMain.LeftMargin - pageMain.RightMargin) - 5 * Units.Centimeters - 5 * Units.Centimeters;
                textDateTime.Height = 0.4f * Units.Centimeters;
                textDateTime.HorzAlign = HorzAlign.Center;
                textDateTime.VertAlign = VertAlign.Center;
                textDateTime.Font = new Font("Tahoma", 8, FontStyle.Regular);
                textDateTime.Text = StrLocal.FmtReportsBaseDateTime;
                bndMainFooter.Objects.Add(textDateTime);
                bndMainFooter.Height = bndMainFooter.CalcHeight();
                //----------
                FastReport.TextObject textEndReport = new FastReport.TextObject();
                textEndReport.Name = "textEndReport";
                textEndReport.AllowExpressions = false;
                // Printed only on the last page, so it marks where the report ends; expressions
                // are off so the text prints literally.
                textEndReport.PrintOn = PrintOn.LastPage;
                textEndReport.CanGrow = true;
                textEndReport.CanShrink = true;
                textEndReport.WordWrap = false;
                textEndReport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                // Left edge is printable width minus 5 cm so the cell ends at the right margin,
                // e.g. 19 cm printable puts it at 14 cm; the right anchor keeps it there if the
                // band is widened.
                textEndReport.Left = Units.Millimeters * (pageMain.PaperWidth - pageMain.LeftMargin - pageMain.RightMargin) - 5 * Units.Centimeters;
                textEndReport.Top = 0.5f * Units.Centimeters;
                textEndReport.Width = 5 * Units.Centimeters;
                textEndReport.Height = 0.4f * Units.Centimeters;
                textEndReport.HorzAlign = HorzAlign.Right;
                textEndReport.VertAlign = VertAlign.Center;
                textEndReport.Font = new Font("Tahoma", 8, FontStyle.Regular);
                textEndReport.Text = StrLocal.FixReportsBaseEndReport;
                bndMainFooter.Objects.Add(textEndReport);
                bndMainFooter.Height = bndMainFooter.CalcHeight();
            }
            //-----------------------------------------------------------
            if (infoRowsCount > 0)
            {
                // Built only when the report has info rows; this band carries the info table.
                FastReport.DataBand bndDataInfo = new FastReport.DataBand();
                bndDataInfo.Name = "dataInfo";
                bndDataInfo.CanGrow = true;
                bndDataInfo.CanShrink = true;
                bndDataInfo.BeforeLayout += BandBeforeLayoutEvent;
                pageMain.Bands.Add(bndDataInfo);
                //----------
                FastReport.Table.TableObject tableInfo = new FastReport.Table.TableObject();
                tableInfo.Name = "tableInfo";
                // The table takes its shape from infoTable, so its row and column counts always
                // match the array indexed below.
                tableInfo.ColumnCount = infoTable.GetLength(1);
                tableInfo.RowCount = infoTable.GetLength(0);
                tableInfo.FixedColumns = 1;
                tableInfo.FixedRows = 0;
                tableInfo.Left = 0 * Units.Centimeters;
                tableInfo.Top = 0.25f * Units.Centimeters;
                for (int row = 0; row < tableInfo.Rows.Count; row++)
                {
                    FastReport.Table.TableRow tableRow = tableInfo.Rows[row];
                    // AutoSize lets each row grow to fit wrapped cell text, up to the cap that
                    // TableInfoBeforePrintEvent sets.
                    tableRow.AutoSize = true;
                    // column counts cells only and indexes both infoTable and INFO_COLUMN_FONTS.
                    // Column 0 therefore gets the bold font and column 1 the regular one, and the
                    // two fonts match the two columns of infoTable.
                    int column = 0;
                    foreach (FastReport.Base item in tableRow.ChildObjects)
                    {
                        if (item is FastReport.Table.TableCell)
                        {
                            FastReport.Table.TableCell tableCell = item as FastReport.Table.TableCell;
                            // Cell text comes from caller data, so expressions are off and it
                            // prints literally; a null entry becomes an empty string.
                            tableCell.AllowExpressions = false;
                            tableCell.Padding = new Padding(2, 0, 2, 0);
                            tableCell.Font = INFO_COLUMN_FONTS[column];
                            string outText = infoTable[row, column];
                            tableCell.Text = (outText == null ? "" : outText);
                            column++;
                        }
                    }
                }
                tableInfo.BeforePrint += TableInfoBeforePrintEvent;
                bndDataInfo.Objects.Add(tableInfo);
                // Called directly once so the column widths are final before CalcHeight measures
                // the wrapped rows; the BeforePrint hook repeats the sizing when the report is
                // prepared.
                TableInfoBeforePrintEvent(tableInfo, EventArgs.Empty);
                bndDataInfo.Height = bndDataInfo.CalcHeight();
            }
            return pageMain;
        }
        //-----------------------------------------------------------
        public ReportBase(bool hasHeader, bool hasFooter, int infoRowsCount, float infoHeadWidth)
        {
            // Only stores the layout choices; derived classes fill headerTitle and infoTable
            // before building. With infoRowsCount 0 the array is 0 by 2 and no info band is added.
            this.hasHeader = hasHeader;
            this.hasFooter = hasFooter;
            this.infoRowsCount = infoRowsCount;
            this.infoHeadWidth = infoHeadWidth;
            headerTitle = null;
            infoTable = new string[infoRowsCount, 2];
        }
        //-----------------------------------------------------------
    }
}
