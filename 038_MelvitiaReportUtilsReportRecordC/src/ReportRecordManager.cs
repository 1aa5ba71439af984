/*
 * Turns a logger's data grid model into one info record and two DataTables, one of channel values
 * and one of device alarm states, then feeds them to a FastReport template for preview or PDF
 * export. Import must run first: it clears earlier data and builds the value columns from the
 * device's binary and analog channels. Show and ExportToPDF load the template and resize its
 * "tableValues" table to match ChannelNames. They then register the data and prepare the report.
 * During preparation, the ManualBuild handler prints a header row and one row per ValuesTable
 * record, and the AfterData handler colours each value cell from its flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FastReport;
using FastReport.Data;
using FastReport.Table;
using FastReport.Utils;
using FastReport.Export.Pdf;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.ReportUtils.ReportRecordData.Multilogger;

namespace Melvitia.ReportUtils.ReportRecordCode.Multilogger
{
    public class ReportRecordManager
    {
        #region Properties

        /// <summary>
        /// After Import this list holds exactly one record, because Import clears it before adding;
        /// it is registered in the report as "Info".
        /// </summary>
        public List<ReportRecordInfo> Info { get; private set; }
        /// <summary>
        /// Kept in the same order as the channel columns of ValuesTable, so ChannelNames[k] labels
        /// ValuesTable.Columns[k + 1], with column 0 being DateTimes.
        /// </summary>
        public List<string> ChannelNames { get; private set; }
        /// <summary>
        /// Column 0 is DateTimes; every further column holds a ReportRecordValue and is named by
        /// the channel's PropertyNameColumn.
        /// </summary>
        public DataTable ValuesTable { get; private set; }
        /// <summary>
        /// Gets one row per data-grid row that contains an AlarmSample, stamped with that row's
        /// time.
        /// </summary>
        public DataTable StatesTable { get; private set; }

        #endregion

        #region Constructor

        public ReportRecordManager()
        {
            Info = new List<ReportRecordInfo>();
            ChannelNames = new List<string>();
            ValuesTable = new DataTable("ValuesTable");
            StatesTable = new DataTable("StatesTable");
        }

        #endregion

        #region Import

        /// <summary>
        /// Removes columns as well as rows, so the next Import can add "DateTimes" and the channel
        /// columns again without DataTable rejecting duplicate column names.
        /// </summary>
        public void Clear()
        {
            Info.Clear();
            ChannelNames.Clear();
            ValuesTable.Clear();
            ValuesTable.Columns.Clear();
            StatesTable.Clear();
            StatesTable.Columns.Clear();
        }

        public void Import(ReportRecordInfo info, CommonModel virtualizationChannels)
        {
            // Running Clear first makes a second Import replace the previous data instead of
            // appending to it.
            Clear();
            Info.Add(info);

            /* Создаём колонки */
            ValuesTable.Columns.Add("DateTimes", typeof(DateTime));
            // Only binary and analog channel columns become value columns; any other header column
            // gets neither a name nor a column.
            foreach (ColumnDataGrid col in virtualizationChannels.Header.Device.Columns)
                if ((col is BinaryChannel) || (col is AnalogChannel))
                {
                    ChannelNames.Add(col.ToString());
                    ValuesTable.Columns.Add(col.PropertyNameColumn, typeof(ReportRecordValue));
                }

            StatesTable.Columns.Add("DateTimes", typeof(DateTime));
            StatesTable.Columns.Add("AudioAlarmActive", typeof(bool));
            StatesTable.Columns.Add("AlarmOutputActive", typeof(bool));
            StatesTable.Columns.Add("ExternalPowerLost", typeof(bool));
            StatesTable.Columns.Add("MeasurementError", typeof(bool));
            StatesTable.Columns.Add("ConfigurationError", typeof(bool));
            StatesTable.Columns.Add("SelfTestError", typeof(bool));
            StatesTable.Columns.Add("MemoryLimitReached", typeof(bool));
            StatesTable.Columns.Add("RTCError", typeof(bool));
            StatesTable.Columns.Add("EnableSignalActive", typeof(bool));
            StatesTable.Columns.Add("Action", typeof(string));

            /* Заполняем */
            foreach (object[] row in virtualizationChannels.Data)
            {
                DataRow valueRow = null;
                DataRow stateRow = null;
                foreach (object col in row)
                    if ((col is BinarySample) || (col is AnalogSample) || (col is AnalogAverageSample))
                    {
                        // The flags start as Interrupt or none, and the alarm bits are OR-ed in;
                        // for example, an interrupted sample with alarm 2 on gives Interrupt |
                        // Alarm2Active.
                        ReportRecordValueFlags value = (col as Sample).Interrupt ? ReportRecordValueFlags.Interrupt : ReportRecordValueFlags.ZeroAllFlags;
                        if ((col as SampleWithAlarms).Alarm1State)
                            value |= ReportRecordValueFlags.Alarm1Active;
                        if ((col as SampleWithAlarms).Alarm2State)
                            value |= ReportRecordValueFlags.Alarm2Active;
                        ReportRecordValue cellValue = new ReportRecordValue((col as Sample).ToString(), value);

                        // The values row is created lazily at the first sample cell, so a grid row
                        // without samples adds nothing to ValuesTable; its time comes from the
                        // row's first cell.
                        if (valueRow == null)
                        {
                            valueRow = ValuesTable.NewRow();
                            valueRow["DateTimes"] = (row.First() as DateTimeCell).DateTime;
                        }
                        // The cell is found by the channel's PropertyNameColumn, the same name
                        // used when the columns were added above.
                        valueRow[(col as Sample).ChannelSettings.PropertyNameColumn] = cellValue;
                    }
                    else if (col is AlarmSample)
                    {
                        // Each AlarmSample starts a new row, so if one grid row held several, only
                        // the last would reach StatesTable.
                        stateRow = StatesTable.NewRow();
                        stateRow["DateTimes"] = (row.First() as DateTimeCell).DateTime;
                        stateRow["AudioAlarmActive"] = (col as AlarmSample).AudioAlarmActive;
                        stateRow["AlarmOutputActive"] = (col as AlarmSample).AlarmOutputActive;
                        stateRow["ExternalPowerLost"] = (col as AlarmSample).ExternalPowerLost;
                        stateRow["MeasurementError"] = (col as AlarmSample).MeasurementError;
                        stateRow["ConfigurationError"] = (col as AlarmSample).ConfigurationError;
                        stateRow["SelfTestError"] = (col as AlarmSample).SelfTestError;
                        stateRow["MemoryLimitReached"] = (col as AlarmSample).MemoryLimitReached;
                        stateRow["RTCError"] = (col as AlarmSample).RTCError;
                        stateRow["EnableSignalActive"] = (col as AlarmSample).EnableSignalActive;
                        stateRow["Action"] = (col as AlarmSample).ActionText;
                    }

                // Rows are added only after every cell has been scanned, giving at most one values
                // row and one states row per grid row.
                if (valueRow != null)
                    ValuesTable.Rows.Add(valueRow);
                if (stateRow != null)
                    StatesTable.Rows.Add(stateRow);
            }
        }

        #endregion

        #region Show

        /* Обработчики сценария шаблона: строка заголовка и строка на каждую запись ValuesTable */
        private void tableValues_ManualBuild(object sender, EventArgs e)
        {
            // Template row 0 is the header and row 1 the data template; Init moves to the first
            // record, and each Next moves on after row 1 is printed for the current one, so an
            // empty ValuesTable prints only the header.
            TableObject table = sender as TableObject;
            DataSourceBase rowData = table.Report.GetDataSource("ValuesTable");
            rowData.Init();
            table.PrintRow(0);
            table.PrintColumns();
            while (rowData.HasMoreRows)
            {
                table.PrintRow(1);
                table.PrintColumns();
                rowData.Next();
            }
        }

        /* Прерывание - серый фон, активная тревога 1/2 - красный квадрат */
        private void valueCell_AfterData(object sender, EventArgs e)
        {
            // Cells whose value is not a ReportRecordValue, such as the date column, are left
            // unchanged.
            TableCell cell = sender as TableCell;
            ReportRecordValue value = cell.Value as ReportRecordValue;
            if (value == null)
                return;
            cell.FillColor = (value.Flags & ReportRecordValueFlags.Interrupt) != 0 ? Color.LightGray : Color.White;
            // The two shapes come back in the order RecreateReportTable added them: index 0 is the
            // left square (alarm 1) and index 1 the right one (alarm 2).
            List<ShapeObject> shapes = cell.ChildObjects.OfType<ShapeObject>().ToList();
            shapes[0].FillColor = (value.Flags & ReportRecordValueFlags.Alarm1Active) != 0 ? Color.Red : Color.Transparent;
            shapes[1].FillColor = (value.Flags & ReportRecordValueFlags.Alarm2Active) != 0 ? Color.Red : Color.Transparent;
        }

        private void RecreateReportTable(Report report, string tableName)
        {
            // The template table is reshaped to one date column plus one column per channel (3
            // channels give 4 columns), with one header row and one data row that ManualBuild
            // repeats.
            TableObject tableValues = report.FindObject(tableName) as TableObject;
            tableValues.ColumnCount = ChannelNames.Count + 1;
            tableValues.RowCount = 2;
            tableValues.FixedColumns = 1;
            tableValues.FixedRows = 1;
            tableValues.ManualBuild += tableValues_ManualBuild;

            // i walks the data-row cells and indexes ValuesTable.Columns; j starts at -1 so the
            // first header cell gets "Date and time" and the next ones get ChannelNames[0], [1],
            // and so on.
            int i = 0;
            int j = -1;
            // The first TableRow met is styled as the header and every later row as the data row.
            bool isHeader = false;
            foreach (Base child in tableValues.ChildObjects)
                if (child is TableColumn)
                {
                    TableColumn column = child as TableColumn;
                    column.AutoSize = true;
                }
                else if (child is TableRow)
                {
                    TableRow row = child as TableRow;
                    row.AutoSize = true;
                    row.Height = 0.54F * Units.Centimeters;
                    if (!isHeader)
                    {
                        foreach (Base cellChild in row.ChildObjects)
                            if (cellChild is TableCell)
                            {
                                TableCell cell = cellChild as TableCell;
                                cell.Padding = new Padding(2, 1, 2, 1);
                                cell.Border.Width = 2;
                                cell.Border.Lines = BorderLines.All;
                                cell.Font = new Font("Tahoma", 9.75F, FontStyle.Bold);
                                cell.HorzAlign = HorzAlign.Center;
                                cell.VertAlign = VertAlign.Center;
                                cell.Text = j < 0 ? "Date and time" : ChannelNames[j];
                                j++;
                            }
                        isHeader = true;
                    }
                    else
                    {
                        row.MinHeight = 0.54F * Units.Centimeters;
                        foreach (Base cellChild in row.ChildObjects)
                            if (cellChild is TableCell)
                            {
                                TableCell cell = cellChild as TableCell;
                                // The date column gets thicker left and right borders, centred
                                // text and no alarm squares.
                                if (i == 0)
                                {
                                    cell.Padding = new Padding(2, 1, 2, 1);
                                    cell.Border.LeftLine.Width = 2;
                                    cell.Border.TopLine.Width = 1;
                                    cell.Border.RightLine.Width = 2;
                                    cell.Border.BottomLine.Width = 1;
                                    cell.HorzAlign = HorzAlign.Center;
                                }
                                else
                                {
                                    // The 20-unit right padding keeps the value text clear of the
                                    // two alarm squares.
                                    cell.Padding = new Padding(2, 1, 20, 1);
                                    cell.Border.Width = 1;

                                    ShapeObject shape1 = new ShapeObject();
                                    // The names stay unique across columns: i = 1 gives Shape1 and
                                    // Shape2, and i = 2 gives Shape3 and Shape4.
                                    shape1.Name = string.Format("Shape{0}", 2 * i - 1);
                                    // Top-right anchoring keeps the squares at the right edge when
                                    // AutoSize changes the cell width.
                                    shape1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                                    shape1.Height = 0.18F * Units.Centimeters;
                                    // The squares are 0.18 cm wide and sit at Width − 0.47 cm and
                                    // Width − 0.25 cm, leaving a 0.04 cm gap between them and 0.07
                                    // cm from the edge.
                                    shape1.Left = cell.Width - 0.47F * Units.Centimeters;
                                    shape1.Top = 0.18F * Units.Centimeters;
                                    shape1.Width = 0.18F * Units.Centimeters;
                                    cell.AddChild(shape1);

                                    ShapeObject shape2 = new ShapeObject();
                                    shape2.Name = string.Format("Shape{0}", 2 * i);
                                    shape2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                                    shape2.Height = 0.18F * Units.Centimeters;
                                    shape2.Left = cell.Width - 0.25F * Units.Centimeters;
                                    shape2.Top = 0.18F * Units.Centimeters;
                                    shape2.Width = 0.18F * Units.Centimeters;
                                    cell.AddChild(shape2);

                                    // The cell gets both the script event name and the .NET
                                    // handler for AfterData.
                                    cell.AfterDataEvent = "valueCell_AfterData";
                                    cell.AfterData += valueCell_AfterData;
                                }
                                cell.Border.Lines = BorderLines.All;
                                cell.Font = new Font("Tahoma", 9.75F, FontStyle.Regular);
                                cell.VertAlign = VertAlign.Center;
                                // This expression binds the cell to ValuesTable column i; for
                                // example, i = 0 gives [ValuesTable.DateTimes].
                                cell.Text = string.Format("[ValuesTable.{0}]", ValuesTable.Columns[i].ColumnName);
                                i++;
                            }
                    }
                }
        }

        /// <summary>
        /// The template is loaded by a relative file name, so it is looked up from the current
        /// working directory; the table is rebuilt before the data is registered, and nothing is
        /// shown if Prepare returns false.
        /// </summary>
        public void Show()
        {
            using (Report report = new Report())
            {
                report.Load("ReportRecordMultilogger.frx");

                RecreateReportTable(report, "tableValues");

                report.RegisterData(Info, "Info");
                report.RegisterData(ValuesTable, "ValuesTable");
                report.RegisterData(StatesTable, "StatesTable");
                if (report.Prepare())
                    report.ShowPrepared();
            }
        }

        /// <summary>
        /// Follows the same steps as Show, but writes the prepared report as PDF to fileName; if
        /// Prepare fails, no file is written.
        /// </summary>
        public void ExportToPDF(string fileName)
        {
            using (Report report = new Report())
            {
                report.Load("ReportRecordMultilogger.frx");

                RecreateReportTable(report, "tableValues");

                report.RegisterData(Info, "Info");
                report.RegisterData(ValuesTable, "ValuesTable");
                report.RegisterData(StatesTable, "StatesTable");
                if (report.Prepare())
                {
                    PDFExport export = new PDFExport();
                    report.Export(export, fileName);
                }
            }
        }

        #endregion
    }
}
