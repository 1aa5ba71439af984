/*
 * Builds a statistics report page from the page that ReportBase produces, adding one table for
 * analog channels and one for binary channels. Import runs first: it fills the inherited header
 * title and five-row info table and keeps the two channel lists. BuildReport then adds two
 * growable data bands, each with a bold heading and a table whose cell text is fixed at build time
 * by GetAnalogText or GetBinaryText. Both tables print row by row through TableManualBuildEvent,
 * and Excel export uses thinner borders, no repeated headers and an extra print handler.
 */
namespace Melvitia.Reports.Multilogger
{
    using Melvitia.Reports.Resources;
    using FastReport;
    using FastReport.Table;
    using FastReport.Utils;
    using Common;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Melvitia.Record.RecordDataTypes;

    public sealed class ReportStats : ReportBase
    {
        /// <summary>
        /// Header texts for the seven analog columns: name, count, then the five values that
        /// GetAnalogText picks for columns 2 to 6; the array length matches the ColumnCount of 7
        /// set in BuildReport.
        /// </summary>
        private static readonly string[] ANALOG_TITLES = {
            StrLocal.FixReportsStatsAnalogTitleCol01,
            StrLocal.FixReportsStatsAnalogTitleCol02,
            StrLocal.FixReportsStatsAnalogTitleCol03,
            StrLocal.FixReportsStatsAnalogTitleCol04,
            StrLocal.FixReportsStatsAnalogTitleCol05,
            StrLocal.FixReportsStatsAnalogTitleCol06,
            StrLocal.FixReportsStatsAnalogTitleCol07
        };

        /// <summary>
        /// Widths in FastReport units, converted from centimetres: a 5.5 cm name column plus six
        /// 3.7 cm columns, 27.7 cm in total, indexed by the column counter in BuildReport.
        /// </summary>
        private static readonly float[] ANALOG_COLUMN_WIDTHS = {
            5.5f * Units.Centimeters,
            3.7f * Units.Centimeters,
            3.7f * Units.Centimeters,
            3.7f * Units.Centimeters,
            3.7f * Units.Centimeters,
            3.7f * Units.Centimeters,
            3.7f * Units.Centimeters
        };

        /// <summary>
        /// Header texts for the four binary columns, which GetBinaryText fills with name, state
        /// description, duration and change count.
        /// </summary>
        private static readonly string[] BINARY_TITLES = {
            StrLocal.FixReportsStatsBinaryTitleCol01,
            StrLocal.FixReportsStatsBinaryTitleCol02,
            StrLocal.FixReportsStatsBinaryTitleCol03,
            StrLocal.FixReportsStatsBinaryTitleCol04
        };

        /// <summary>
        /// Binary column widths: 5.5 + 5.5 + 4 + 4 = 19 cm, again indexed in order of the table's
        /// column objects.
        /// </summary>
        private static readonly float[] BINARY_COLUMN_WIDTHS =
        {
            5.5f * Units.Centimeters,
            5.5f * Units.Centimeters,
            4f * Units.Centimeters,
            4f * Units.Centimeters
        };

        /// <summary>
        /// Null until Import runs; BuildReport counts a null list as zero channels and then leaves
        /// the heading text empty.
        /// </summary>
        private List<AnalogStatisticsChannel> analogChannels;
        private List<BinaryStatisticsChannel> binaryChannels;

        /// <summary>
        /// ManualBuild handler shared by both tables: it prints each row on its own with all its
        /// columns, top to bottom, so the table is laid out through this handler rather than the
        /// default build.
        /// </summary>
        private void TableManualBuildEvent(object sender, EventArgs e)
        {
            TableObject table = sender as TableObject;

            for (int i = 0; i < table.RowCount; i++)
            {
                table.PrintRow(i);
                table.PrintColumns();
            }
        }

        /// <summary>
        /// Returns the text for one analog cell, where channel is the list index and column is 0 to
        /// 6, matching ANALOG_TITLES.
        /// </summary>
        private string GetAnalogText(int channel, int column)
        {
            // Name and sample count are shown even for a channel whose values are all errors.
            if (column == 0)
            {
                return analogChannels[channel].Name;
            }
            else if (column == 1)
            {
                return analogChannels[channel].Count.ToString();
            }
            else if (analogChannels[channel].IsOnlyError)
            {
                // When a channel has only errors, every value column from 2 upward shows the same
                // error text instead of a number.
                return StrLocal.FixReportsStatsAnalogValuesError;
            }
            else
            {
                double value;

                if (column == 2)
                {
                    value = analogChannels[channel].MinValue;
                }
                else if (column == 3)
                {
                    value = analogChannels[channel].MaxValue;
                }
                else if (column == 4)
                {
                    value = analogChannels[channel].AvgValue;
                }
                else if (column == 5)
                {
                    value = analogChannels[channel].MKTValue;
                }
                else if (column == 6)
                {
                    value = analogChannels[channel].StdValue;
                }
                else
                {
                    value = 0;
                }

                // Only average, MKT and standard deviation (columns 4 to 6) get a "! " mark when
                // the channel had some errors or a time error; minimum and maximum are never
                // marked. Example: average 21.4567 with IsTimeError gives "! 21.457".
                string error = ((analogChannels[channel].IsAnyError || analogChannels[channel].IsTimeError) &&
                    column >= 4 && column <= 6) ? "! " : "";

                // N3 gives three decimals with group separators in the current culture, for
                // example 1234.5 becomes "1,234.500" under an English culture.
                return error + value.ToString("N3");
            }
        }

        /// <summary>
        /// Returns the text for one binary cell: each channel takes three table rows, row 0 for the
        /// on state, row 1 for the off state and row 2 for interrupts, and column is 0 to 3 as in
        /// BINARY_TITLES.
        /// </summary>
        private string GetBinaryText(int channel, int column, int row)
        {
            // The name appears only in row 0, whose cell BuildReport spans over all three rows of
            // the channel.
            if (column == 0 && row == 0)
            {
                return binaryChannels[channel].Name;
            }
            else if (column == 1)
            {
                if (row == 0)
                {
                    return binaryChannels[channel].OnDescription;
                }
                else if (row == 1)
                {
                    return binaryChannels[channel].OffDescription;
                }
                else if (row == 2)
                {
                    return StrLocal.FixReportsStatsBinaryInterrupt;
                }
            }
            else if (column == 2)
            {
                if (row == 0)
                {
                    // Durations use TimeSpan.ToString, for example 1 hour 2 minutes 3 seconds
                    // shows as "01:02:03".
                    TimeSpan value = binaryChannels[channel].OnDuring;

                    return value.ToString();
                }
                else if (row == 1)
                {
                    TimeSpan value = binaryChannels[channel].OffDuring;

                    return value.ToString();
                }
                else if (row == 2)
                {
                    return binaryChannels[channel].InteruptDuring.ToString();
                }
            }
            else if (column == 3)
            {
                if (row == 0)
                {
                    UInt16 value = binaryChannels[channel].CountChangesToOn;

                    return value.ToString();
                }
                else if (row == 1)
                {
                    UInt16 value = binaryChannels[channel].CountChangesToOff;

                    return value.ToString();
                }
                else if (row == 2)
                {
                    return binaryChannels[channel].CountOfInterupt.ToString();
                }
            }

            // Any column or row outside the cases above, including column 0 in rows 1 and 2, gets
            // an empty string.
            return "";
        }

        /// <summary>
        /// Extends the base page with the analog band and then the binary band, in that order, and
        /// returns the same page object.
        /// </summary>
        protected override ReportPage BuildReport(Report report, bool exportToExcel)
        {
            // The base call supplies the page; the bands below are added after whatever bands it
            // already holds.
            ReportPage result = base.BuildReport(report, exportToExcel);
            // Null channel lists count as zero, so this method never dereferences them itself.
            int analogChannelCount = analogChannels == null ? 0 : analogChannels.Count;
            int binaryChannelCount = binaryChannels == null ? 0 : binaryChannels.Count;
            //Analog data
            DataBand analogDataBand = new DataBand()
            {
                Name = "dataAnalog",
                CanGrow = true,
                CanShrink = true
            };

            // BandBeforeLayoutEvent comes from ReportBase and runs for each band before layout.
            analogDataBand.BeforeLayout += BandBeforeLayoutEvent;

            result.Bands.Add(analogDataBand);
            TextObject textAnalog = new TextObject()
            {
                Name = "textAnalog",
                AllowExpressions = false,
                CanGrow = true,
                CanShrink = true,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Left = 0 * Units.Centimeters,
                Top = 0.5f * Units.Centimeters,
                Width = analogDataBand.Width,
                Height = 0.54f * Units.Centimeters,
                VertAlign = VertAlign.Center,
                Font = new Font("Tahoma", 11f, FontStyle.Bold),
                Text = analogChannelCount > 0 ? StrLocal.FixReportsStatsAnalogChannels : ""
            };

            analogDataBand.Objects.Add(textAnalog);
            // The band height here covers only the heading, and the table is placed below it.
            analogDataBand.Height = analogDataBand.CalcHeight();

            // Rows and columns are only set when there are channels; with none, the table keeps
            // FastReport's default size and the loop below works on whatever children that gives.
            TableObject tableAnalog = new TableObject { Name = "tableAnalog" };

            if (analogChannelCount > 0)
            {
                tableAnalog.ColumnCount = 7;
                tableAnalog.RowCount = analogChannelCount + 1;
                tableAnalog.FixedColumns = 1;
                tableAnalog.FixedRows = 1;
            }

            tableAnalog.Left = 0 * Units.Centimeters;
            // 0.25 cm gap under the heading text.
            tableAnalog.Top = analogDataBand.Height + 0.25f * Units.Centimeters;
            // Excel export uses 1-wide borders, print and preview use 2.
            tableAnalog.Border.Width = exportToExcel ? 1 : 2;
            tableAnalog.Border.Lines = BorderLines.All;
            // SplitChildToPages lets a table wider or longer than the page continue on further
            // pages, with WrappedGap as the spacing between the pieces.
            tableAnalog.Layout = TableLayout.SplitChildToPages;
            tableAnalog.WrappedGap = 0.25f * Units.Centimeters;
            // Header rows repeat on each page piece only when not exporting to Excel.
            tableAnalog.RepeatHeaders = !exportToExcel;

            {
                // row starts at -1 so that the first TableRow is treated as the header and data
                // rows then count from 0, equal to the channel index. Example: 2 channels give
                // RowCount 3, visited as rows -1, 0 and 1.
                int row = -1;
                int column = 0;

                // column counts TableColumn children to index ANALOG_COLUMN_WIDTHS, and is reset
                // at each TableRow to count that row's cells instead.
                foreach (FastReport.Base child1 in tableAnalog.ChildObjects)
                {
                    if (child1 is TableColumn)
                    {
                        (child1 as TableColumn).Width = ANALOG_COLUMN_WIDTHS[column++];
                    }
                    else if (child1 is TableRow)
                    {
                        (child1 as TableRow).AutoSize = true;
                        column = 0;

                        foreach (FastReport.Base child2 in (child1 as TableRow).ChildObjects)
                        {
                            if (child2 is TableCell)
                            {
                                var tableCell = child2 as TableCell;

                                // Header row: bold text, full-width borders and the column title.
                                if (row < 0)
                                {
                                    tableCell.AllowExpressions = false;
                                    tableCell.Padding = new Padding(2, 1, 2, 1);
                                    tableCell.Border.Width = exportToExcel ? 1 : 2;
                                    tableCell.Border.Lines = BorderLines.All;
                                    tableCell.Font = new Font("Tahoma", 10f, FontStyle.Bold);
                                    tableCell.HorzAlign = HorzAlign.Center;
                                    tableCell.VertAlign = VertAlign.Center;

                                    if (column >= 0 && column < ANALOG_TITLES.Length)
                                    {
                                        tableCell.Text = ANALOG_TITLES[column];
                                    }
                                }
                                else
                                {
                                    // In data rows the name column keeps thick left and right
                                    // lines outside Excel, setting it off from the value columns,
                                    // while its top and bottom lines stay thin.
                                    if (column == 0)
                                    {
                                        tableCell.Border.LeftLine.Width = exportToExcel ? 1 : 2;
                                        tableCell.Border.TopLine.Width = 1;
                                        tableCell.Border.RightLine.Width = exportToExcel ? 1 : 2;
                                        tableCell.Border.BottomLine.Width = 1;
                                    }
                                    else
                                    {
                                        tableCell.Border.Width = 1;
                                    }

                                    tableCell.AllowExpressions = false;
                                    tableCell.Padding = new Padding(2, 1, 2, 1);
                                    tableCell.Border.Lines = BorderLines.All;
                                    tableCell.Font = new Font("Tahoma", 10f, FontStyle.Regular);
                                    tableCell.HorzAlign = HorzAlign.Center;
                                    tableCell.VertAlign = VertAlign.Center;
                                    // Text is fixed now, and AllowExpressions is off, so bracketed
                                    // text in channel names or values is printed as is.
                                    tableCell.Text = GetAnalogText(row, column);
                                }

                                column++;
                            }
                        }

                        // Advanced only after a whole row's cells, so every cell in a row shares
                        // one channel index.
                        row++;
                    }
                }
            }

            // Without this handler the per-row printing in TableManualBuildEvent would not be used
            // for this table.
            tableAnalog.ManualBuild += TableManualBuildEvent;

            if (exportToExcel)
            {
                // TableBeforePrintEventForExcel is a ReportBase handler attached only for Excel
                // export.
                tableAnalog.BeforePrint += TableBeforePrintEventForExcel;
            }

            analogDataBand.Objects.Add(tableAnalog);
            // Recomputed so the band grows to hold both heading and table.
            analogDataBand.Height = analogDataBand.CalcHeight();

            //Binary data
            {
                // The binary band is built the same way as the analog band, added after it on the
                // same page.
                DataBand binaryDataBand = new DataBand()
                {
                    Name = "dataBinary",
                    CanGrow = true,
                    CanShrink = true
                };

                binaryDataBand.BeforeLayout += BandBeforeLayoutEvent;

                result.Bands.Add(binaryDataBand);
                {
                    TextObject textBinary = new TextObject()
                    {
                        Name = "textBinary",
                        AllowExpressions = false,
                        CanGrow = true,
                        CanShrink = true,
                        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                        Left = 0 * Units.Centimeters,
                        Top = 0.5f * Units.Centimeters,
                        Width = binaryDataBand.Width,
                        Height = 0.54f * Units.Centimeters,
                        VertAlign = VertAlign.Center,
                        Font = new Font("Tahoma", 11f, FontStyle.Bold),
                        Text = binaryChannelCount > 0 ? StrLocal.FixReportsStatsBinaryChannels : ""
                    };

                    binaryDataBand.Objects.Add(textBinary);
                    binaryDataBand.Height = binaryDataBand.CalcHeight();
                    {
                        // Unlike the analog table, each binary channel takes three rows.
                        TableObject tableBinary = new TableObject { Name = "tableBinary" };

                        if (binaryChannelCount > 0)
                        {
                            tableBinary.ColumnCount = 4;
                            // One header row plus three rows per channel. Example: 2 channels give
                            // 7 rows.
                            tableBinary.RowCount = (3 * binaryChannelCount) + 1;
                            tableBinary.FixedColumns = 1;
                            tableBinary.FixedRows = 1;
                        }

                        tableBinary.Left = 0 * Units.Centimeters;
                        tableBinary.Top = binaryDataBand.Height + 0.25f * Units.Centimeters;
                        tableBinary.Border.Width = exportToExcel ? 1 : 2;
                        tableBinary.Border.Lines = BorderLines.All;
                        tableBinary.Layout = TableLayout.SplitChildToPages;
                        tableBinary.WrappedGap = 0.25f * Units.Centimeters;
                        tableBinary.RepeatHeaders = !exportToExcel;

                        {
                            // channel is -1 for the header row; row is the sub-row 0 to 2 within
                            // the current channel. Rows 1 to 3 of a 2-channel table map to channel
                            // 0 sub-rows 0, 1, 2, and rows 4 to 6 to channel 1.
                            int channel = -1, column = 0, row = 0;

                            foreach (FastReport.Base child1 in tableBinary.ChildObjects)
                            {
                                if (child1 is TableColumn)
                                {
                                    (child1 as TableColumn).Width = BINARY_COLUMN_WIDTHS[column++];
                                }
                                else if (child1 is TableRow)
                                {
                                    (child1 as TableRow).AutoSize = true;
                                    column = 0;

                                    foreach (FastReport.Base child2 in (child1 as TableRow).ChildObjects)
                                    {
                                        if (child2 is TableCell)
                                        {
                                            var tableCell = child2 as TableCell;

                                            // The header row gets the same styling as the analog
                                            // header, with titles from BINARY_TITLES.
                                            if (channel < 0)
                                            {
                                                tableCell.AllowExpressions = false;
                                                tableCell.Padding = new Padding(2, 1, 2, 1);
                                                tableCell.Border.Width = exportToExcel ? 1 : 2;
                                                tableCell.Border.Lines = BorderLines.All;
                                                tableCell.Font = new Font("Tahoma", 10f, FontStyle.Bold);
                                                tableCell.HorzAlign = HorzAlign.Center;
                                                tableCell.VertAlign = VertAlign.Center;

                                                if (column >= 0 && column < BINARY_TITLES.Length)
                                                {
                                                    tableCell.Text = BINARY_TITLES[column];
                                                }
                                            }
                                            else
                                            {
                                                // The name column keeps thick left and right lines
                                                // outside Excel, like the analog table.
                                                if (column == 0)
                                                {
                                                    tableCell.Border.LeftLine.Width = exportToExcel ? 1 : 2;
                                                    tableCell.Border.TopLine.Width = 1;
                                                    tableCell.Border.RightLine.Width = exportToExcel ? 1 : 2;
                                                    tableCell.Border.BottomLine.Width = 1;

                                                    // The name cell on sub-row 0 spans the channel's
                                                    // three rows; the column 0 cells of sub-rows 1 and 2
                                                    // still get styled and receive empty text from
                                                    // GetBinaryText.
                                                    if (row == 0)
                                                    {
                                                        tableCell.RowSpan = 3;
                                                    }
                                                }
                                                else
                                                {
                                                    tableCell.Border.Width = 1;
                                                }

                                                tableCell.AllowExpressions = false;
                                                tableCell.Padding = new Padding(2, 1, 2, 1);
                                                tableCell.Border.Lines = BorderLines.All;
                                                tableCell.Font = new Font("Tahoma", 10f, FontStyle.Regular);
                                                tableCell.HorzAlign = HorzAlign.Center;
                                                tableCell.VertAlign = VertAlign.Center;
                                                // channel, column and row together pick the field in
                                                // GetBinaryText, for example column 2, row 1 gives
                                                // the off duration.
                                                tableCell.Text = GetBinaryText(channel, column, row);
                                            }

                                            column++;
                                        }
                                    }

                                    // Runs after all cells of a row: the header moves channel to
                                    // 0, each data row advances the sub-row, and the third sub-row
                                    // moves on to the next channel.
                                    if (channel < 0)
                                    {
                                        channel = 0;
                                    }
                                    else
                                    {
                                        row++;

                                        if (row == 3)
                                        {
                                            channel++;
                                            row = 0;
                                        }
                                    }
                                }
                            }
                        }

                        // Same row-by-row printing handler as the analog table.
                        tableBinary.ManualBuild += TableManualBuildEvent;

                        if (exportToExcel)
                        {
                            tableBinary.BeforePrint += TableBeforePrintEventForExcel;
                        }

                        binaryDataBand.Objects.Add(tableBinary);
                        binaryDataBand.Height = binaryDataBand.CalcHeight();

                        // The page now ends with the analog band followed by the binary band.
                        return result;
                    }
                }
            }
        }

        public ReportStats() : base(true, true, 5, 3.91f * Units.Centimeters)
        {
        }

        /// <summary>
        /// Stores the report inputs for a later BuildReport; the channel lists are kept as
        /// references, so changes made to them before building show up in the report.
        /// </summary>
        public void Import(
            string headerTitle,
            string deviceName,
            string serialNumber,
            string fileName,
            string recordDescription,
            DateTime startDateTime,
            DateTime endDateTime,
            List<AnalogStatisticsChannel> analogChannels,
            List<BinaryStatisticsChannel> binaryChannels)
        {
            // headerTitle and infoTable are inherited from ReportBase; infoTable rows 0 to 4 each
            // hold a label in column 0 and a value in column 1.
            this.headerTitle = headerTitle;

            // A null value leaves both the label and the value null for that row, so the label is
            // set only when its value exists.
            infoTable[0, 0] = deviceName == null ? null : StrLocal.FixReportsCommonDeviceName;
            infoTable[0, 1] = deviceName;

            infoTable[1, 0] = serialNumber == null ? null : StrLocal.FixReportsCommonSerialNumber;
            infoTable[1, 1] = serialNumber;

            infoTable[2, 0] = fileName == null ? null : StrLocal.FixReportsCommonFileName;
            infoTable[2, 1] = fileName;

            infoTable[3, 0] = recordDescription == null ? null : StrLocal.FixReportsCommonRecordDescription;
            infoTable[3, 1] = recordDescription;

            // The record interval row is always filled: the label plus start and end formatted
            // with FmtReportsCommonRecordFromTo.
            infoTable[4, 0] = StrLocal.FixReportsCommonRecordInterval;
            infoTable[4, 1] = string.Format(StrLocal.FmtReportsCommonRecordFromTo, startDateTime, endDateTime);

            // These lists feed the counts and cell texts in BuildReport and the lookups in
            // GetAnalogText and GetBinaryText.
            this.analogChannels = analogChannels;
            this.binaryChannels = binaryChannels;
        }
    }
}
