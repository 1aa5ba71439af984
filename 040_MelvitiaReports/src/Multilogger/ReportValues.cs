/*
 * Builds a FastReport page with two tables for a multilogger record: channel samples per
 * timestamp, and device state flags per timestamp. Import must run first: it fills valuesHead,
 * valuesTable and statesTable from a CommonModel. BuildReport then registers both DataTables as
 * data sources and lays out one header row and one template data row per table. At print time,
 * ManualBuild handlers print the header once and the data row once per source row. AfterData
 * handlers turn alarm and flag values into symbols or titles with colors, and AlarmSettings
 * decides whether each channel takes one printed column or three.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;

using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Reports.Common;
using Melvitia.Reports.Resources;

using FastReport;
using FastReport.Data;
using FastReport.Table;
using FastReport.Utils;

namespace Melvitia.Reports.Multilogger
{
#pragma warning disable 1591
    public sealed class ReportValues : ReportBase
    {
        /// <summary>
        /// Role of a printed column. The values table uses DateTime, Value, Alarm1 and Alarm2,
        /// while the states table uses DateTime, State and, for its Action text, Value.
        /// </summary>
        private enum ColumnTypes
        {
            DateTime,
            Value,
            Alarm1,
            Alarm2,
            State
        }

        /// <summary>
        /// Header texts for the eleven states table columns, indexed by the same positions as the
        /// columns Import adds to statesTable.
        /// </summary>
        private static readonly string[] STATES_TITLES = new string[] {
                                                                          StrLocal.FixReportsValuesStatesTitleCol01,
                                                                          StrLocal.FixReportsValuesStatesTitleCol02,
                                                                          StrLocal.FixReportsValuesStatesTitleCol03,
                                                                          StrLocal.FixReportsValuesStatesTitleCol04,
                                                                          StrLocal.FixReportsValuesStatesTitleCol05,
                                                                          StrLocal.FixReportsValuesStatesTitleCol06,
                                                                          StrLocal.FixReportsValuesStatesTitleCol07,
                                                                          StrLocal.FixReportsValuesStatesTitleCol08,
                                                                          StrLocal.FixReportsValuesStatesTitleCol09,
                                                                          StrLocal.FixReportsValuesStatesTitleCol10,
                                                                          StrLocal.FixReportsValuesStatesTitleCol11
                                                                      };

        /// <summary>
        /// Width of each of the eleven states table columns by position; columns 0 and 10 are also
        /// set to AutoSize in BuildReport.
        /// </summary>
        private static readonly float[] STATES_COLUMN_WIDTHS = new float[] {
                                                                               2.75f * Units.Centimeters,
                                                                               1.50f * Units.Centimeters,
                                                                               1.50f * Units.Centimeters,
                                                                               1.75f * Units.Centimeters,
                                                                               1.50f * Units.Centimeters,
                                                                               1.50f * Units.Centimeters,
                                                                               1.75f * Units.Centimeters,
                                                                               1.75f * Units.Centimeters,
                                                                               1.25f * Units.Centimeters,
                                                                               1.50f * Units.Centimeters,
                                                                               1.50f * Units.Centimeters
                                                                           };

        /// <summary>
        /// Column titles for the values table: the date-time column's title first, then one title
        /// per binary or analog channel in device order. Because the count includes the date-time
        /// title, the code subtracts one to get the channel count.
        /// </summary>
        private List<string> valuesHead;

        /// <summary>
        /// One row per timestamp, with a DateTimes column and one SampleWithAlarms column per
        /// channel; rebuilt by each Import.
        /// </summary>
        private DataTable valuesTable;

        /// <summary>
        /// One row per timestamp that carries an AlarmSample: the timestamp, nine Boolean flags and
        /// an action text.
        /// </summary>
        private DataTable statesTable;

        /// <summary>
        /// Decides whether alarm columns appear and how alarm states and headers are written. The
        /// constructor sets it, and both BuildReport and TableValuesCellAfterData read it.
        /// </summary>
        public ReportAlarmsSettings AlarmSettings { get; private set; }

        /// <summary>
        /// Maps a printed values table column to its role. Column 0 is the date-time. With alarms
        /// enabled, each channel spans three columns in the order Value, Alarm1, Alarm2; for index
        /// 5, ((5 - 1) % 3) + 1 = 2, which casts to Alarm1. Without alarms, every column after the
        /// first is a Value.
        /// </summary>
        private ColumnTypes GetTableValuesColumnType(int index)
        {
            switch (index)
            {
                case 0:
                    return ColumnTypes.DateTime;
                default:
                {
                    if (this.AlarmSettings.Enabled)
                        return (ColumnTypes)(((index - 1) % 3) + 1);
                    return ColumnTypes.Value;
                }
            }
        }

        /// <summary>
        /// With alarms enabled, each channel takes three columns plus one shared date-time column,
        /// so a head of four titles gives 3 * 3 + 1 = 10 columns. Otherwise there is one column per
        /// title.
        /// </summary>
        private int GetTableValuesColumnCount()
        {
            if (this.AlarmSettings.Enabled)
                return (3 * (this.valuesHead.Count - 1)) + 1;
            return this.valuesHead.Count;
        }

        /// <summary>
        /// Column 0 is the timestamp and columns 1 to 9 are Boolean flags. Column 10, the Action
        /// text, counts as a Value, so it gets the regular font and AutoSize.
        /// </summary>
        private ColumnTypes GetTableStatesColumnType(int index)
        {
            switch (index)
            {
                case 0:
                    return ColumnTypes.DateTime;
                case 10:
                    return ColumnTypes.Value;
                default:
                    return ColumnTypes.State;
            }
        }

        /// <summary>
        /// Prints header row 0 once, then template row 1 once per data source row. Init moves the
        /// source to its first row, and Next after each print makes row 1's bracketed expressions
        /// read the following row. If the source is empty, only the header prints. A sender that is
        /// not a TableObject is ignored.
        /// </summary>
        private void ManualBuildTable(object sender, string dataSourceName)
        {
            if (sender is TableObject)
            {
                TableObject table = sender as TableObject;
                DataSourceBase dataSource = table.Report.GetDataSource(dataSourceName);

                dataSource.Init();
                // Each PrintRow is followed by PrintColumns so that the row is emitted across
                // every column.
                table.PrintRow(0);
                table.PrintColumns();

                while (dataSource.HasMoreRows)
                {
                    table.PrintRow(1);
                    table.PrintColumns();
                    dataSource.Next();
                }
            }
        }

        /// <summary>
        /// ManualBuild handler for tableValues; the name passed must match the one BuildReport
        /// registers valuesTable under.
        /// </summary>
        private void TableValuesManualBuildEvent(object sender, EventArgs e)
        {
            this.ManualBuildTable(sender, "ValuesTable");
        }

        /// <summary>
        /// Runs for each values data cell after its expression is evaluated. Value, Alarm1 and
        /// Alarm2 cells of a channel all bind the same SampleWithAlarms, so the alarm cells are
        /// rewritten here to show only that channel's Alarm1 or Alarm2 state.
        /// </summary>
        private void TableValuesCellAfterData(object sender, EventArgs e)
        {
            if (sender is TableCell)
            {
                TableCell cell = sender as TableCell;
                // Address.X is the cell's column in the template, the same index BuildReport used
                // to pick the column's role.
                ColumnTypes columnType = this.GetTableValuesColumnType(cell.Address.X);

                if ((columnType == ColumnTypes.Alarm1) || (columnType == ColumnTypes.Alarm2))
                {
                    // A channel with no sample for this timestamp holds no SampleWithAlarms, so
                    // its cell keeps its text and colors.
                    if (cell.Value is SampleWithAlarms)
                    {
                        bool alarmActive = (columnType == ColumnTypes.Alarm1) ? (cell.Value as SampleWithAlarms).Alarm1State : (cell.Value as SampleWithAlarms).Alarm2State;

                        if (alarmActive)
                        {
                            // With StateTitles, the configured active text is shown and a null
                            // title becomes empty; otherwise a symbol is shown. Active alarms are
                            // red.
                            if (this.AlarmSettings.StateTitles)
                            {
                                cell.Text = (this.AlarmSettings.ActiveTitle == null) ? String.Empty : this.AlarmSettings.ActiveTitle;
                            }
                            else
                            {
                                cell.Text = "■";
                            }
                            cell.TextColor = Color.Red;
                        }
                        else
                        {
                            // Inactive alarms follow the same choice with the inactive title or an
                            // outlined symbol, in black.
                            if (this.AlarmSettings.StateTitles)
                            {
                                cell.Text = (this.AlarmSettings.InactiveTitle == null) ? String.Empty : this.AlarmSettings.InactiveTitle;
                            }
                            else
                            {
                                cell.Text = "❒";
                            }
                            cell.TextColor = Color.Black;
                        }
                    }
                }

                // Any cell whose value is a Cell, whether a sample or not, is shaded light gray
                // when its Interrupt flag is set and white otherwise.
                if (cell.Value is Cell)
                {
                    cell.FillColor = (cell.Value as Cell).Interrupt ? Color.LightGray : Color.White;
                }
            }
        }

        /// <summary>
        /// ManualBuild handler for tableStates, bound by name to the StatesTable data source.
        /// </summary>
        private void TableStatesManualBuildEvent(object sender, EventArgs e)
        {
            this.ManualBuildTable(sender, "StatesTable");
        }

        /// <summary>
        /// Only Boolean flag cells change: true shows a red filled symbol and false a black
        /// outlined one. The date-time and Action cells keep their evaluated text.
        /// </summary>
        private void TableStatesCellAfterData(object sender, EventArgs e)
        {
            if (sender is TableCell)
            {
                TableCell cell = sender as TableCell;

                if (cell.Value is Boolean)
                {
                    if ((Boolean)cell.Value)
                    {
                        cell.Text = "■";
                        cell.TextColor = Color.Red;
                    }
                    else
                    {
                        cell.Text = "❒";
                        cell.TextColor = Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// Registers both DataTables, lets the base class create the page, then adds two growing
        /// data bands, one for the values table and one for the states table. Each table is built
        /// only when it has data, so a band without data stays on the page empty. Each table has
        /// just two template rows, header and data, which its ManualBuild handler repeats.
        /// </summary>
        protected override ReportPage BuildReport(Report report, bool exportToExcel)
        {
            // These names must match the ones used in the cell expressions below and in the two
            // ManualBuild handlers.
            string dataSourceName1 = "ValuesTable";
            string dataSourceName2 = "StatesTable";

            report.RegisterData(this.valuesTable, dataSourceName1);
            // Enabled is set explicitly so that the registered source can be used when the table
            // is printed.
            report.GetDataSource(dataSourceName1).Enabled = true;

            report.RegisterData(this.statesTable, dataSourceName2);
            report.GetDataSource(dataSourceName2).Enabled = true;

            // Called after registration; it returns the page the two bands are added to.
            ReportPage page = base.BuildReport(report, exportToExcel);

            DataBand dataBand1 = new DataBand();
            dataBand1.Name = "dataTableValues";
            dataBand1.CanGrow = true;
            dataBand1.CanShrink = true;
            dataBand1.BeforeLayout += BandBeforeLayoutEvent;
            page.Bands.Add(dataBand1);

            // A head with one title holds only the date-time column, so the values table is
            // skipped when there are no channels or no rows.
            if ((this.valuesHead.Count > 1) && (this.valuesTable.Rows.Count > 0))
            {
                #region ValuesTable

                TableObject tableValues = new TableObject();
                tableValues.Name = "tableValues";
                tableValues.ColumnCount = this.GetTableValuesColumnCount();
                // Row 0 is the header and row 1 is the data row repeated by
                // TableValuesManualBuildEvent.
                tableValues.RowCount = 2;
                // The date-time column and header row are fixed, and HorizontalFilled wraps
                // columns that don't fit the page width. RepeatHeaders, switched off for Excel
                // export, repeats the fixed parts on each wrapped part.
                tableValues.FixedColumns = 1;
                tableValues.FixedRows = 1;
                tableValues.Left = 0f * Units.Centimeters;
                tableValues.Top = 0.5f * Units.Centimeters;
                // Excel export gets thinner borders; the cell lines below follow the same rule
                // with 1 instead of 2.
                tableValues.Border.Width = (exportToExcel ? 1 : 2);
                tableValues.Border.Lines = BorderLines.All;
                tableValues.Layout = TableLayout.HorizontalFilled;
                tableValues.WrappedGap = 0.25f * Units.Centimeters;
                tableValues.RepeatHeaders = !exportToExcel;

                for (Int32 i = 0; i < tableValues.Columns.Count; i++)
                {
                    tableValues.Columns[i].AutoSize = true;
                }

                // An alarm column gets visible separating lines and header text only when it has
                // something to show: state titles, or its own alarm header.
                Boolean alarmTitles1 = this.AlarmSettings.StateTitles || (this.AlarmSettings.Alarm1Title != null);
                Boolean alarmTitles2 = this.AlarmSettings.StateTitles || (this.AlarmSettings.Alarm2Title != null);

                // Fonts are created once and shared by all cells: bold for headers, regular for
                // data, and a small font for alarm symbols.
                Font fontTextBold = new Font("Tahoma", 10, FontStyle.Bold);
                Font fontTextRegular = new Font("Tahoma", 10, FontStyle.Regular);
                Font fontTextAlarm = new Font("Source Sans Pro", 6, FontStyle.Regular);

                for (Int32 r = 0; r < tableValues.Rows.Count; r++)
                {
                    TableRow row = tableValues.Rows[r];
                    row.AutoSize = true;

                    // c1 counts printed columns to pick each cell's role. c2 indexes valuesHead
                    // and valuesTable columns, and with alarms on it advances only after the
                    // Alarm2 column. So c1 = 1, 2 and 3 all use c2 = 1, and a channel's three
                    // cells share one data column.
                    Int32 c1 = 0;
                    Int32 c2 = 0;

                    foreach (Base b in row.ChildObjects)
                    {
                        if (b is TableCell)
                        {
                            TableCell cell = b as TableCell;
                            ColumnTypes columnType = this.GetTableValuesColumnType(c1);

                            // Header cells and the date-time column get width 2 lines and other
                            // cells width 1; everything is 1 for Excel export. The left width is
                            // also applied to the right line, and the top width to the bottom
                            // line.
                            float leftLineWidth = ((r == 0) || (columnType == ColumnTypes.DateTime)) && !exportToExcel ? 2.0f : 1.0f;
                            float topLineWidth = ((r == 0) && !exportToExcel) ? 2.0f : 1.0f;

                            System.Windows.Forms.Padding padding = cell.Padding;
                            LineStyle lineStyleLeft = LineStyle.Solid;
                            LineStyle lineStyleRight = LineStyle.Solid;
                            BorderLines borderLines = BorderLines.All;

                            // With alarms on, the lines between a channel's Value, Alarm1 and
                            // Alarm2 cells are dotted when the alarm column has text, or removed
                            // when it doesn't. Either way, the three cells read as one group.
                            if (this.AlarmSettings.Enabled)
                            {
                                if (columnType == ColumnTypes.Value)
                                {
                                    if (alarmTitles1)
                                    {
                                        lineStyleRight = LineStyle.Dot;
                                    }
                                    else
                                    {
                                        borderLines &= ~BorderLines.Right;
                                    }
                                }
                                if (columnType == ColumnTypes.Alarm1)
                                {
                                    if (alarmTitles1)
                                    {
                                        lineStyleLeft = LineStyle.Dot;
                                    }
                                    else
                                    {
                                        borderLines &= ~BorderLines.Left;
                                    }
                                    if (alarmTitles2)
                                    {
                                        lineStyleRight = LineStyle.Dot;
                                    }
                                    else
                                    {
                                        // When Alarm2 has no titles, the facing paddings of Alarm1
                                        // and Alarm2 are zeroed along with the line between them,
                                        // so their two symbols sit close together.
                                        padding.Right = 0;
                                        borderLines &= ~BorderLines.Right;
                                    }
                                }
                                if (columnType == ColumnTypes.Alarm2)
                                {
                                    if (alarmTitles2)
                                    {
                                        lineStyleLeft = LineStyle.Dot;
                                    }
                                    else
                                    {
                                        padding.Left = 0;
                                        borderLines &= ~BorderLines.Left;
                                    }
                                }
                            }

                            Font fontText;

                            if (r == 0)
                            {
                                fontText = fontTextBold;
                            }
                            else
                            {
                                // Alarm cells that show symbols instead of state titles use the
                                // small font.
                                if ((!this.AlarmSettings.StateTitles) && ((columnType == ColumnTypes.Alarm1) || (columnType == ColumnTypes.Alarm2)))
                                {
                                    fontText = fontTextAlarm;
                                }
                                else
                                {
                                    fontText = fontTextRegular;
                                }
                            }

                            // Padding is a struct copied out above, so the changed copy has to be
                            // written back to take effect.
                            cell.Padding = padding;

                            cell.Border.LeftLine.Width = leftLineWidth;
                            cell.Border.TopLine.Width = topLineWidth;
                            cell.Border.RightLine.Width = leftLineWidth;
                            cell.Border.BottomLine.Width = topLineWidth;

                            cell.Border.LeftLine.Style = lineStyleLeft;
                            cell.Border.RightLine.Style = lineStyleRight;

                            // Lines decides which of the four borders are drawn at all; widths and
                            // styles set above only apply to the drawn ones.
                            cell.Border.Lines = borderLines;

                            cell.Font = fontText;
                            cell.HorzAlign = HorzAlign.Center;
                            cell.VertAlign = VertAlign.Center;

                            if (r == 0)
                            {
                                // Header cells hold literal titles, so expression parsing is
                                // turned off and bracketed text in a title is not evaluated.
                                cell.AllowExpressions = false;

                                if (columnType == ColumnTypes.Alarm1)
                                {
                                    cell.Text = (this.AlarmSettings.Alarm1Title == null) ? String.Empty : this.AlarmSettings.Alarm1Title;
                                }
                                else
                                {
                                    if (columnType == ColumnTypes.Alarm2)
                                    {
                                        cell.Text = (this.AlarmSettings.Alarm2Title == null) ? String.Empty : this.AlarmSettings.Alarm2Title;
                                    }
                                    else
                                    {
                                        cell.Text = this.valuesHead[c2];
                                    }
                                }
                            }
                            else
                            {
                                // Data cells bind by expression, for example
                                // [ValuesTable.DateTimes] for column 0. The AfterData handler then
                                // formats the alarm columns and shading.
                                cell.Text = String.Format("[{0}.{1}]", dataSourceName1, this.valuesTable.Columns[c2].ColumnName);
                                cell.AfterData += this.TableValuesCellAfterData;
                            }

                            c1++;

                            // The date-time column stands alone and Alarm2 always closes a channel
                            // group, so both move c2 to the next data column.
                            switch (columnType)
                            {
                                case ColumnTypes.DateTime:
                                case ColumnTypes.Alarm2:
                                {
                                    c2++;
                                    break;
                                }
                                default:
                                {
                                    if (!this.AlarmSettings.Enabled)
                                    {
                                        c2++;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }

                // The handler replaces the plain printing of the two template rows with one header
                // plus one data row per source row.
                tableValues.ManualBuild += this.TableValuesManualBuildEvent;

                if (exportToExcel)
                {
                    // Attached only for Excel export.
                    tableValues.BeforePrint += this.TableBeforePrintEventForExcel;
                }

                dataBand1.Objects.Add(tableValues);
                // The band height is recomputed after the table is added so that the band fits its
                // content.
                dataBand1.Height = dataBand1.CalcHeight();

                #endregion ValuesTable
            }

            DataBand dataBand2 = new DataBand();
            dataBand2.Name = "dataTableStates";
            dataBand2.CanGrow = true;
            dataBand2.CanShrink = true;
            dataBand2.BeforeLayout += BandBeforeLayoutEvent;
            page.Bands.Add(dataBand2);

            // Built only when at least one data row carried an AlarmSample.
            if (this.statesTable.Rows.Count > 0)
            {
                #region StatesTable

                TableObject tableStates = new TableObject();
                tableStates.Name = "tableStates";
                // Eleven columns, one per statesTable column and per entry of STATES_TITLES and
                // STATES_COLUMN_WIDTHS.
                tableStates.ColumnCount = 11;
                tableStates.RowCount = 2;
                tableStates.FixedColumns = 1;
                tableStates.FixedRows = 1;
                tableStates.Left = 0f * Units.Centimeters;
                tableStates.Top = 0.5f * Units.Centimeters;
                tableStates.Border.Width = (exportToExcel ? 1 : 2);
                tableStates.Border.Lines = BorderLines.All;
                tableStates.Layout = TableLayout.HorizontalFilled;
                tableStates.WrappedGap = 0.25f * Units.Centimeters;
                tableStates.RepeatHeaders = !exportToExcel;

                // Each column gets its fixed width, and the date-time and Action columns also
                // auto-size.
                for (Int32 c = 0; c < tableStates.Columns.Count; c++)
                {
                    TableColumn column = tableStates.Columns[c];

                    ColumnTypes columnType = this.GetTableStatesColumnType(c);
                    column.Width = STATES_COLUMN_WIDTHS[c];

                    switch (columnType)
                    {
                        case ColumnTypes.DateTime:
                        case ColumnTypes.Value:
                        {
                            column.AutoSize = true;
                            break;
                        }
                    }
                }

                Font fontTextBold = new Font("Tahoma", 10, FontStyle.Bold);
                Font fontTextRegular = new Font("Tahoma", 10, FontStyle.Regular);
                Font fontTextState = new Font("Source Sans Pro", 6, FontStyle.Regular);

                for (Int32 r = 0; r < tableStates.Rows.Count; r++)
                {
                    TableRow row = tableStates.Rows[r];
                    row.AutoSize = true;

                    Int32 c = 0;

                    foreach (Base b in row.ChildObjects)
                    {
                        if (b is TableCell)
                        {
                            TableCell cell = b as TableCell;
                            ColumnTypes columnType = this.GetTableStatesColumnType(c);

                            // Same line width rule as in the values table: headers and the
                            // date-time column are thicker except for Excel export.
                            float leftLineWidth = ((r == 0) || (columnType == ColumnTypes.DateTime)) && !exportToExcel ? 2.0f : 1.0f;
                            float topLineWidth = ((r == 0) && !exportToExcel) ? 2.0f : 1.0f;

                            Font fontText;

                            if (r == 0)
                            {
                                fontText = fontTextBold;
                            }
                            else
                            {
                                // Flag cells show symbols and use the small font; the date-time
                                // and Action cells use the regular font.
                                if (columnType == ColumnTypes.State)
                                {
                                    fontText = fontTextState;
                                }
                                else
                                {
                                    fontText = fontTextRegular;
                                }
                            }

                            cell.Border.LeftLine.Width = leftLineWidth;
                            cell.Border.TopLine.Width = topLineWidth;
                            cell.Border.RightLine.Width = leftLineWidth;
                            cell.Border.BottomLine.Width = topLineWidth;

                            cell.Border.Lines = BorderLines.All;

                            cell.Font = fontText;
                            cell.HorzAlign = HorzAlign.Center;
                            cell.VertAlign = VertAlign.Center;

                            if (r == 0)
                            {
                                cell.AllowExpressions = false;
                                // Header text comes from STATES_TITLES at the same position.
                                cell.Text = STATES_TITLES[c];
                            }
                            else
                            {
                                // Data cells bind to the states column at the same position, for
                                // example [StatesTable.RTCError] for column 8.
                                cell.Text = String.Format("[{0}.{1}]", dataSourceName2, this.statesTable.Columns[c].ColumnName);
                                cell.AfterData += this.TableStatesCellAfterData;
                            }

                            c++;
                        }
                    }
                }

                tableStates.ManualBuild += this.TableStatesManualBuildEvent;

                if (exportToExcel)
                {
                    tableStates.BeforePrint += this.TableBeforePrintEventForExcel;
                }

                dataBand2.Objects.Add(tableStates);
                dataBand2.Height = dataBand2.CalcHeight();

                #endregion StatesTable
            }

            return page;
        }

        /// <summary>
        /// Starts with empty tables and a fixed set of alarm settings. Import must be called before
        /// the report is built, because BuildReport reads the tables it fills.
        /// </summary>
        public ReportValues() : base(true, true, 5, 3.91f * FastReport.Utils.Units.Centimeters)
        {
            this.valuesHead = new List<string>();

            this.valuesTable = new DataTable("ValuesTable");
            this.statesTable = new DataTable("StatesTable");

            this.AlarmSettings = new ReportAlarmsSettings(true, false, null, null, null, null);
        }

        /// <summary>
        /// Loads one record and replaces all earlier data. It fills the info rows, then rebuilds
        /// the columns of both tables and picks the device's date-time and channel columns. It then
        /// walks the data rows once, adding a values row and a states row per timestamp whenever
        /// they have content.
        /// </summary>
        public void Import(string headerTitle, string deviceName, string serialNumber, string fileName, string recordDescription, DateTime startDateTime, DateTime endDateTime, CommonModel virtualizationChannels)
        {
            this.headerTitle = headerTitle;

            // A null argument leaves both the label and the value of its info row null, while the
            // record interval row is always filled.
            this.infoTable[0, 0] = (deviceName == null) ? null : StrLocal.FixReportsCommonDeviceName;
            this.infoTable[0, 1] = deviceName;
            this.infoTable[1, 0] = (serialNumber == null) ? null : StrLocal.FixReportsCommonSerialNumber;
            this.infoTable[1, 1] = serialNumber;
            this.infoTable[2, 0] = (fileName == null) ? null : StrLocal.FixReportsCommonFileName;
            this.infoTable[2, 1] = fileName;
            this.infoTable[3, 0] = (recordDescription == null) ? null : StrLocal.FixReportsCommonRecordDescription;
            this.infoTable[3, 1] = recordDescription;

            this.infoTable[4, 0] = StrLocal.FixReportsCommonRecordInterval;
            this.infoTable[4, 1] = String.Format(StrLocal.FmtReportsCommonRecordFromTo, startDateTime, endDateTime);

            // Both rows and columns are cleared, so a new record's channels replace the old set
            // instead of being added to it.
            this.valuesHead.Clear();
            this.valuesTable.Clear();
            this.valuesTable.Columns.Clear();
            this.statesTable.Clear();
            this.statesTable.Columns.Clear();

            Int32 i = 0;
            // Positions within each data row: the date-time column's position comes first, then
            // the channel columns in the same order as valuesTable's channel columns.
            List<Int32> indexes = new List<Int32>();

            this.valuesTable.Columns.Add("DateTimes", typeof(DateTimeCell));

            if (virtualizationChannels != null)
            {
                for (; i < virtualizationChannels.Header.Device.Columns.Count; i++)
                {
                    Melvitia.Record.RecordDataTypes.DataGridModels.Columns.ColumnDataGrid column = virtualizationChannels.Header.Device.Columns[i];

                    // The date-time column is moved to the front of indexes and valuesHead but not
                    // added to valuesTable, which already has DateTimes. For example, columns
                    // [Analog, DateTime, Binary] give indexes [1, 0, 2].
                    if (column is Melvitia.Record.RecordDataTypes.DataGridModels.Columns.DateTimeColumn)
                    {
                        indexes.Insert(0, i);
                        this.valuesHead.Insert(0, column.ToString());
                    }
                    else
                    {
                        // Only binary and analog channels are reported, and other column kinds are
                        // skipped. PropertyNameColumn names the data column that each row later
                        // finds through the sample's own ChannelSettings.
                        if ((column is Melvitia.Record.RecordDataTypes.DataGridModels.Columns.BinaryChannel) || (column is Melvitia.Record.RecordDataTypes.DataGridModels.Columns.AnalogChannel))
                        {
                            indexes.Add(i);
                            this.valuesHead.Add(column.ToString());
                            this.valuesTable.Columns.Add(column.PropertyNameColumn, typeof(SampleWithAlarms));
                        }
                    }
                }
            }

            // The states columns are fixed, and their positions are the ones STATES_TITLES,
            // STATES_COLUMN_WIDTHS and GetTableStatesColumnType rely on.
            this.statesTable.Columns.Add("DateTimes", typeof(DateTimeCell));
            this.statesTable.Columns.Add("AudioAlarmActive", typeof(Boolean));
            this.statesTable.Columns.Add("AlarmOutputActive", typeof(Boolean));
            this.statesTable.Columns.Add("ExternalPowerLost", typeof(Boolean));
            this.statesTable.Columns.Add("MeasurementError", typeof(Boolean));
            this.statesTable.Columns.Add("ConfigurationError", typeof(Boolean));
            this.statesTable.Columns.Add("SelfTestError", typeof(Boolean));
            this.statesTable.Columns.Add("MemoryLimitReached", typeof(Boolean));
            this.statesTable.Columns.Add("RTCError", typeof(Boolean));
            this.statesTable.Columns.Add("EnableSignalActive", typeof(Boolean));
            this.statesTable.Columns.Add("Action", typeof(String));

            // With no selected columns nothing is read, which also keeps a null
            // virtualizationChannels out of the loop.
            if (indexes.Count > 0)
            {
                foreach (Object[] values in virtualizationChannels.Data)
                {
                    // indexes[0] is taken as the date-time position, and rows without a
                    // DateTimeCell there are skipped entirely.
                    Object value = values.ElementAt(indexes[0]);

                    if (value is DateTimeCell)
                    {
                        DateTimeCell sampleDateTime = value as DateTimeCell;
                        // Created only when the first sample is found, so a timestamp with no
                        // SampleWithAlarms adds no values row.
                        DataRow rowValues = null;

                        // Starts at 1 to skip the date-time entry.
                        for (i = 1; i < indexes.Count; i++)
                        {
                            value = values.ElementAt(indexes[i]);

                            if (value is SampleWithAlarms)
                            {
                                SampleWithAlarms samplelValue = value as SampleWithAlarms;

                                if (rowValues == null)
                                {
                                    rowValues = this.valuesTable.NewRow();
                                    rowValues["DateTimes"] = sampleDateTime;
                                }

                                // The target column is found by the sample's channel name, not by
                                // its position in indexes.
                                String columnName = samplelValue.ChannelSettings.PropertyNameColumn;

                                rowValues[columnName] = samplelValue;
                            }
                        }

                        // The states row comes from the first AlarmSample anywhere in the data
                        // row, not from a selected column; a row without one adds nothing to
                        // statesTable.
                        value = values.FirstOrDefault(c => c is AlarmSample);

                        if (value is AlarmSample)
                        {
                            AlarmSample alarmSample = value as AlarmSample;

                            DataRow rowStates = this.statesTable.NewRow();

                            rowStates["DateTimes"] = sampleDateTime;
                            rowStates["AudioAlarmActive"] = alarmSample.AudioAlarmActive;
                            rowStates["AlarmOutputActive"] = alarmSample.AlarmOutputActive;
                            rowStates["ExternalPowerLost"] = alarmSample.ExternalPowerLost;
                            rowStates["MeasurementError"] = alarmSample.MeasurementError;
                            rowStates["ConfigurationError"] = alarmSample.ConfigurationError;
                            rowStates["SelfTestError"] = alarmSample.SelfTestError;
                            rowStates["MemoryLimitReached"] = alarmSample.MemoryLimitReached;
                            rowStates["RTCError"] = alarmSample.RTCError;
                            rowStates["EnableSignalActive"] = alarmSample.EnableSignalActive;
                            rowStates["Action"] = alarmSample.ActionText;

                            this.statesTable.Rows.Add(rowStates);
                        }

                        // Added only when at least one channel sample was found for this
                        // timestamp.
                        if (rowValues != null)
                        {
                            this.valuesTable.Rows.Add(rowValues);
                        }
                    }
                }
            }
        }
    }
#pragma warning restore 1591
}
